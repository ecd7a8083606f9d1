/*
 * Base callback component whose user ID lookup returns an empty string unless overridden.
 */
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {	   
        public virtual string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
