/*
 * Drives the create-or-edit team form on top of EditTeamModel. OnCreate wires the input fields and
 * seeds the model from the stored team profile or from defaults. OnBringIn refreshes affordability
 * and edit mode, and picks up any avatar passed back. Name uniqueness is checked when editing
 * ends, first against a static cache of names known to be taken, otherwise through a server
 * request. The server reply arrives through the "UpdateCheckTeamNameState" message. The
 * NameAreadyExist and NameContainFilterWord flags it keeps are read by the model's ClickConfirm.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;

public class Social_CreatTeamPage : AbstractPage<EditTeamModel>
{
    public InputField NameInputField;
    public InputField DescInputField;

    private void OnEnable()
    {
        // Subscribed only while enabled, so replies to the name check are handled only while the
        // page is active.
        Messenger<string>.AddListener("UpdateCheckTeamNameState", UpdateCheckTeamNameState);
    }

    private void OnDisable()
    {
        Messenger<string>.RemoveListener("UpdateCheckTeamNameState", UpdateCheckTeamNameState);
    }

    public override void OnBringIn()
    {
        StandardModel.IsEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(CostType.JB,
            CfgDataCollection.GetMiscCfgData(true).CreateTeamCost);
        StandardModel.IsEdit = UserProfile.Inst.InTeam;
        var page = ParentPage as Main_SocialPage;
        if (page != null)
        {
            // The return button is shown only when editing an existing team.
            page.ReturnVisible = StandardModel.IsEdit;
        }

        if (Param.ContainsKey("TeamAvatar"))
        {
            StandardModel.TeamAvatar = (string) Param["TeamAvatar"];
        }
    }

    public override void OnCreate()
    {
        // The value-changed handler runs the filter on every keystroke, and end of edit starts the
        // uniqueness check.
        NameInputField.onValueChanged.AddListener(ProcessNameInput);
        NameInputField.onEndEdit.AddListener(CheckTeamName);
        NameInputField.characterLimit = CfgDataCollection.GetMiscCfgData(true).MaxTeamNameLength;
        DescInputField.characterLimit = CfgDataCollection.GetMiscCfgData(true).MaxTeamDescLength;
        DescInputField.onValueChanged.AddListener(text => { DescInputField.text = InputFilter.Filter(text, CfgDataCollection.GetMiscCfgData(true).MaxTeamDescLength); });
        
        if (UserProfile.Inst.InTeam)
        {
            //初始化编辑战队
            StandardModel.IsEdit = true;
            StandardModel.TeamAvatar = ProfileMgr.TeamProfile.TeamAvatar;
            StandardModel.TeamDesc = ProfileMgr.TeamProfile.TeamDesc;
            StandardModel.TeamName = ProfileMgr.TeamProfile.TeamName;
            StandardModel.TeamTypeIndex = (int) ProfileMgr.TeamProfile.TeamType;
            // The requirement index is found by looking up the stored requirement value in
            // TeamRequireList.
            StandardModel.TeamRequireIndex =
                StandardModel.TeamRequireList.IndexOf(ProfileMgr.TeamProfile.TeamRequire);
        }
        else
        {
            //初始化创建战队
            StandardModel.IsEdit = false;
            StandardModel.TeamAvatar = "0101";
            StandardModel.TeamTypeIndex = 0;
            StandardModel.TeamRequireIndex = 0;
            StandardModel.TeamDesc = string.Empty;
            StandardModel.TeamName = string.Empty;
        }

        // This runs after the indices are set, so TeamType and TeamRequire show the seeded
        // selection.
        StandardModel.UpdateTeamRequireValue();
        StandardModel.UpdateTeamTypeValue();
    }

    public bool NameAreadyExist = false;
    /// <summary>
    /// Static, so it is shared by every instance and survives re-creation of the page; entries are
    /// only added, never removed.
    /// </summary>
    private static readonly HashSet<string> CheckedNames = new HashSet<string>();

    private void CheckTeamName(string teamName)
    {
        bool local = CheckedNames.Contains(teamName);

        if (!local)
        {
            // Clears the flag before asking the server, so an earlier duplicate result does not
            // block confirmation while the reply is pending.
            NameAreadyExist = false;
            MonoSingleton<Server>.Inst.HandRequest("CheckTeamName", new object[] {teamName});
        }
        else
        {
            NameExist();
        }
    }

    public void NameExist()
    {
        NameAreadyExist = true;
        MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("TeamNameIsDuplicated"), Color.red);
    }

    private void UpdateCheckTeamNameState(string teamName)
    {
        // An empty or null reply means the name is free. A non-empty reply is cached, so editing
        // the same name again skips the server.
        if (!string.IsNullOrEmpty(teamName))
        {
            CheckedNames.Add(teamName);
            NameExist();
        }
        else
        {
            NameAreadyExist = false;
        }
    }

    public bool NameContainFilterWord = false;

    private void ProcessNameInput(string text)
    {
        text = InputFilter.RemoveNewline(text);
        // Only the out flag is kept; the field's text is left as typed.
        InputFilter.Filter(text, out NameContainFilterWord, CfgDataCollection.GetMiscCfgData(true).MaxTeamNameLength);
    }
}
