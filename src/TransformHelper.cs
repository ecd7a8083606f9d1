/*
 * Extension helpers for transforms: a recursive name search through descendants, a smoothed look
 * rotation, reparenting with a reset local pose, and a slash-joined path of names up to the root.
 */
using UnityEngine;

/// <summary>
/// Transform扩展类
/// </summary>
public static class TransformHelper
{
    /// <summary>
    /// 根据名字查找子物体
    /// </summary>
    /// <param name="parentTF">父物体</param>
    /// <param name="childName">要查找的子物体名字</param>
    /// <returns></returns>
    public static Transform FindChild(Transform parentTF, string childName)
    {
        // Find checks direct children (or a slash path) first. Otherwise each child's subtree is
        // searched in turn, so a deep match under an early child wins over a shallower one under a
        // later child.
        Transform matchChildTF = parentTF.Find(childName);
        if (matchChildTF != null)
        {
            return matchChildTF;
        }
        else
        {
            for (int i = 0; i < parentTF.childCount; i++)
            {
                Transform childTF = parentTF.GetChild(i);
                matchChildTF = FindChild(childTF, childName);
                if (matchChildTF != null)
                {
                    return matchChildTF;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Basicly this transform.lookat but with a speed for the rotation.
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="targetDir"></param>
    /// <param name="rotationSpeed"></param>
    public static void LookAtTarget(this Transform transform, Vector3 targetDir, float rotationSpeed)
	{
        // rotationSpeed is a Lerp fraction clamped to 0..1, not an angle per second: 0 keeps the
        // rotation and 1 snaps to targetDir. A zero direction is skipped because LookRotation
        // cannot build a rotation from it.
        if (transform != null && targetDir != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed);
        }
	}

    /// <summary>
    /// Puts trans under father at father's origin, unrotated and unscaled.
    /// </summary>
    public static void SetFather(this Transform trans, Transform father)
    {
        // Passing false keeps the old local values during reparenting; the next three lines then
        // replace them.
        trans.SetParent(father, false);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    //---------------------------------------------------------------------
    public static string GetHierarchy(this Transform trans)
    {
        if (trans == null)
            return string.Empty;

        // Walks up to the root and prefixes each parent's name, so Button under Panel under Root
        // gives Root/Panel/Button.
        string hierarchy = trans.gameObject.name;
        while (trans.parent != null)
        {
            trans = trans.parent;
            hierarchy = trans.gameObject.name + "/" + hierarchy;
        }
        return hierarchy;
    }
}
