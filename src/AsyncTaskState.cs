/*
 * Enum of task states; None is zero, so it is the default value.
 */
using UnityEngine;

public enum AsyncTaskState
{
    None = 0,
    Prepare,
    DownLoading,
    Failed,
    Complete
}
