/*
 * Lists three ownership modes for a networked object: fixed, takeover, or by request.
 */
using UnityEngine;


public enum OwnershipOption
{
    Fixed, Takeover, Request
}
