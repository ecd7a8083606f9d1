/*
 * Shows a popup that asks the player to confirm replacing the common task in one slot. OnBringIn
 * reads the slot key from Param and stores it in SlotKey. It then looks up that slot's task record
 * and the task's config entry to fill MissionName. Confirming passes the stored SlotKey to
 * ManualReplaceCommonTask and hides the page. OnDismiss removes the key from Param.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UIBinding;
using DG.Tweening;


public class PopPage_ChangeMission : AbstractPage
{
    public string SlotKey;
    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public string MissionName { get { return _privateMissionNameProperty.GetValue(); } set { _privateMissionNameProperty.SetValue(value); } }
    private readonly Property<string> _privateMissionNameProperty = new Property<string>();

    public void OnTapConfirm()
    {
        ProfileMgr.CommonTaskProfile.ManualReplaceCommonTask(SlotKey);
        Hide();
    }

    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("ChangeMission");
    }

    public override void OnBringIn()
    {
        if (Param.ContainsKey("slotKey"))
        {
            SlotKey = (string)Param["slotKey"];
            var taskDetail = ProfileMgr.CommonTaskProfile.GetCommonTaskRecordDetail(SlotKey);
            bool bFind = false;
            var bTaskCfgData = CfgDataCollection.GetCommonTaskCfgData(true);
            // When no config entry matches the record's taskId, bFind stays false and MissionName
            // keeps whatever value it held from an earlier opening.
            var taskCfgDetail = bTaskCfgData.GetCommonTaskCfgDetail(taskDetail.taskId, out bFind);
            if (bFind)
            {
                MissionName = LocalizeUtils.GetMissionName(taskCfgDetail.name);
            }
        }
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("slotKey"))
            Param.Remove("slotKey");
    }

    public void OnTapClose()
    {
        Hide();
    }
}
