/*
 * Extension methods that render lists, dictionaries and engine objects as one-line text for logs,
 * and an AnimationCurve as JSON. The GameObject, Camera and Rigidbody forms start with their
 * transform's ToStringFull, so each line also carries the hierarchy path and the local position,
 * rotation and scale. The null checks use the engine's equality, so a destroyed object also prints
 * as "null".
 */
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Common.Extensions
{
    /// <summary>
    /// Full text forms of collections and engine objects for logs; a null receiver gives "null".
    /// </summary>
    public static class DebugStringExtensions
    {
        public static string ToStringFull(this IList list)
        {
            // Both collection forms hand off to ExtensionsHelper with the flag set to true.
            return ExtensionsHelper.ListToString(list, true);
        }

        public static string ToStringFull(this IDictionary dictionary)
        {
            return ExtensionsHelper.DictionaryToString(dictionary, true);
        }

        public static string ToStringFull(this Transform transform)
        {
            if (transform == null)
                return "null";
            return string.Format("{0} localPosition={1} localEulerAngles={2} localScale={3}",
                transform.GetHierarchy(), transform.localPosition, transform.localEulerAngles, transform.localScale);
        }

        public static string ToStringFull(this GameObject gameObject)
        {
            if (gameObject == null)
                return "null";
            // activeSelf is the object's own flag, so it can be true while a parent is inactive.
            return string.Format("{0} active={1} layer={2} tag={3}",
                gameObject.transform.ToStringFull(), gameObject.activeSelf, gameObject.layer, gameObject.tag);
        }

        public static string ToStringFull(this Camera camera)
        {
            if (camera == null)
                return "null";
            return string.Format("{0} fieldOfView={1} near={2} far={3} orthographic={4} depth={5} cullingMask={6}",
                camera.transform.ToStringFull(), camera.fieldOfView, camera.nearClipPlane, camera.farClipPlane,
                camera.orthographic, camera.depth, camera.cullingMask);
        }

        public static string ToStringFull(this Rigidbody rigidbody)
        {
            if (rigidbody == null)
                return "null";
            return string.Format("{0} mass={1} velocity={2} angularVelocity={3} isKinematic={4} useGravity={5}",
                rigidbody.transform.ToStringFull(), rigidbody.mass, rigidbody.velocity, rigidbody.angularVelocity,
                rigidbody.isKinematic, rigidbody.useGravity);
        }

        /// <summary>
        /// {"preWrapMode":..,"postWrapMode":..,"keys":[{"time":..,"value":..,"inTangent":..,"outTangent":..},..]}
        /// </summary>
        public static string ToJson(this AnimationCurve curve)
        {
            if (curve == null)
                return "null";
            var stringBuilder = new StringBuilder();
            // Braces are doubled so they print literally; wrap modes are written as enum names
            // such as "ClampForever".
            stringBuilder.AppendFormat("{{\"preWrapMode\":\"{0}\",\"postWrapMode\":\"{1}\",\"keys\":[", curve.preWrapMode, curve.postWrapMode);
            Keyframe[] keys = curve.keys;
            for (int i = 0; i < keys.Length; i++)
            {
                // The comma goes only before the second and later keys, so an empty curve gives
                // "keys":[].
                if (i > 0)
                    stringBuilder.Append(",");
                // Invariant culture keeps '.' as the decimal mark, so the numbers stay valid JSON
                // under any locale. A key at time 0.5 with value 1 writes "time":0.5,"value":1.
                // These field names match what AnimationCurveUtility.FromJson reads back.
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture,
                    "{{\"time\":{0},\"value\":{1},\"inTangent\":{2},\"outTangent\":{3}}}",
                    keys[i].time, keys[i].value, keys[i].inTangent, keys[i].outTangent);
            }
            stringBuilder.Append("]}");
            return stringBuilder.ToString();
        }
    }
}
