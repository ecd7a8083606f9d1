/*
 * Decides whether the store, events and social features are open by comparing the profile level
 * with unlock thresholds from the misc config. LevelUp tracks the last level it was given and,
 * when a new level crosses a threshold, sends a command that puts a green mark on that feature.
 * The crossing check compares newlv with UserProfile.Inst.Level, so it can only fire while the
 * profile still holds the previous level. Reset returns the tracker to its initial state.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameFuncMgr
{
    /// <summary>
    /// Zero means no level has been recorded yet; Reset sets it back to zero.
    /// </summary>
    public static int level = 0;

    public static int StoreLimit { get { return CfgDataCollection.GetMiscCfgData().UnlockStoreLimit; } }

    public static int EventsLimit { get { return CfgDataCollection.GetMiscCfgData().UnlockEventsLimit; } }

    public static int SocialLimit { get { return CfgDataCollection.GetMiscCfgData().UnlockSocialLimit; } }

    public static bool IsStoreOpened()
    {
        // When Review is 1 the store is open regardless of level or training camp.
        if (UserProfile.Inst.Review ==1)
        {
            return true;
        }
        return UserProfile.Inst.Level >= StoreLimit && !TutorialMgr.Inst.IsInTrainingCamp();
    }

    public static bool IsEventsOpened()
    {
        return UserProfile.Inst.Level >= EventsLimit;
    }

    public static bool IsSocialOpened()
    {
        return UserProfile.Inst.Level >= SocialLimit;
    }

    public static void LevelUp(int newlv)
    {
        // The first call after start or Reset only records newlv, so no popup or broadcast happens
        // for the starting level; repeating the same level also does nothing.
        if (level != 0 && level != newlv)
        {
            PageMgr.ShowPopPage("Poppage_LevelUp", PageParam.Hash("oldLevel", level+1));
            Messenger.Broadcast("LevelUp");
        }
        // Example: StoreLimit 5, profile level 4, newlv 5 marks Store; a profile level of 0 skips
        // the mark.
        if (newlv >= StoreLimit && UserProfile.Inst.Level < StoreLimit && UserProfile.Inst.Level != 0)
        {
            CommandProcessor.Execute(
                  CommandStream.CreateParam("Store",
                      new object[] { "Load", true, "Image", "Mark_Green", "Text", 1, "Size", new Vector2(54, 54) }));
        }
        if (newlv >= EventsLimit && UserProfile.Inst.Level < EventsLimit && UserProfile.Inst.Level != 0)
        {
            CommandProcessor.Execute(
                  CommandStream.CreateParam("Events",
                      new object[] { "Load", true, "Image", "Mark_Green", "Text", 1, "Size", new Vector2(54, 54) }));
        }
        if (newlv >= SocialLimit && UserProfile.Inst.Level < SocialLimit && UserProfile.Inst.Level != 0)
        {
            CommandProcessor.Execute(
                  CommandStream.CreateParam("Social",
                      new object[] { "Load", true, "Image", "Mark_Green", "Text", 1, "Size", new Vector2(54, 54) }));
        }
        level = newlv;
    }

    public static void Reset()
    {
        level = 0;
    }
	
}
