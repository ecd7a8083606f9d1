/*
 * Checks the typed account and password against a fixed in-memory table of accounts. On a match it
 * passes that account's user id to IdentifysHelper; on a miss it shows a red localized tip.
 * OnCreate fills the table once through FillNData and OnTapLogin only reads it, so a login tap
 * before OnCreate reports every account as missing. The constructor and each method first check
 * their own static DelegateBridge, and when one is set they run it in place of the built-in body.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class PopPage_LoginPage:AbstractPage
{
    [UUM_VariableDescription("登录账号输入框")]
    public InputField account;
    [UUM_VariableDescription("登录密码输入框")]
    public InputField password;

    /// <summary>
    /// Keyed by the account string exactly as stored. Lookups use the input field text unchanged,
    /// so matching is case-sensitive and does not trim whitespace.
    /// </summary>
    public Dictionary<string, Account> accountDictionary = new Dictionary<string, Account>();



    public PopPage_LoginPage():base()
    {
        // The bridge runs after the base constructor and the field initializers, so
        // accountDictionary already exists when a hotfixed constructor uses it.
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;

    // Methods
    private void FillNData()
    {
        if (__Hotfix0_FillNData != null)
        {
            __Hotfix0_FillNData.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so a second call to
            // FillNData on the same instance fails at this first entry.
            accountDictionary.Add("10000000001", new Account(Grade.Low, "10000000001",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_1"));
            accountDictionary.Add("10000000002", new Account(Grade.Low, "10000000002",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_2"));
            accountDictionary.Add("10000000003", new Account(Grade.Low, "10000000003",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_3"));
            accountDictionary.Add("10000000004", new Account(Grade.Middle, "10000000004",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_4"));
            accountDictionary.Add("10000000005", new Account(Grade.Middle, "10000000005",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_5"));
            accountDictionary.Add("10000000006", new Account(Grade.Middle, "10000000006",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_6"));
            accountDictionary.Add("10000000007", new Account(Grade.High, "10000000007",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_7"));
            accountDictionary.Add("10000000008", new Account(Grade.High, "10000000008",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_8"));
            accountDictionary.Add("10000000009", new Account(Grade.High, "10000000009",
                "PASSWORD_PLACEHOLDER", "USER_ID_PLACEHOLDER_9"));
        }
    }

    private static DelegateBridge __Hotfix0_FillNData;

    // Methods
    public void OnTapLogin()
    {
        if (__Hotfix0_OnTapLogin != null)
        {
            __Hotfix0_OnTapLogin.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Any account text that is not a key in the table goes to the else branch, which shows
            // the AccountDoNotExist tip.
            if (accountDictionary.ContainsKey(account.text))
            {
                // String == compares ordinally, so the password must match the stored one
                // character for character.
                if (accountDictionary[account.text].password == password.text)
                {
                    Debug.Log("登陆游戏"); 
                    string userId = accountDictionary[account.text].userId;
                    // A successful login only records the user id through IdentifysHelper; this
                    // method does not hide the page.
                    IdentifysHelper.SetIdentifysUserId(userId);

                }
                else
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PasswordError"), Color.red);
                    Debug.LogFormat("密码错误:{0}", account.text);
                }
            }
            else
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("AccountDoNotExist"), Color.red);
                Debug.LogFormat("不存此账号:{0}", account.text);
            }
        }
    }

    private static DelegateBridge __Hotfix0_OnTapLogin;

    // Methods
    public override void OnCreate()
    {
        if (__Hotfix0_OnCreate != null)
        {
            __Hotfix0_OnCreate.__Gen_Delegate_Imp21(this);
        }
        else
        {
            FillNData();
        }
    }

    private static DelegateBridge __Hotfix0_OnCreate;

    public override void OnBringIn()
    {
        if (__Hotfix0_OnBringIn != null)
        {
            __Hotfix0_OnBringIn.__Gen_Delegate_Imp21(this);
        }
        else
        {

        }
    }

    private static DelegateBridge __Hotfix0_OnBringIn;
}
/// <summary>
/// Holds the data for one table entry; the account field repeats the dictionary key under which the
/// entry is stored.
/// </summary>
public class Account
{
    public Account(Grade grade, string account, string password, string userId)
    {
        this.grade = grade;
        this.account = account;
        this.password = password;
        this.userId = userId;
    }
    public Grade grade;
    public string account;
    public string password;
    public string userId;
}
