/*
 * Shows a pop-up saying an exchange cannot be made and offers to recycle instead. OnBringIn copies
 * the resource list, period id and voucher id out of the shared Param dictionary, then Refresh
 * reads the message and cost from Param and fills the bound title, message, currency icon and
 * amount. OnTapRecycle sends those values in a "RecycleRes" server request before hiding.
 * OnDismiss removes every key this page reads, so a later showing cannot pick up leftover values.
 */
using System.Collections.Generic;
using LeanCloud;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using LeanCloud;
using UIBinding;
using UnityEngine;

public class PopPage_UnableExchange : AbstractPage
{

   
    #region binding    
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    private readonly Property<string> _privateCostIconProperty = new Property<string>();
    private readonly IntProperty _privateNumProperty = new IntProperty();

    public string Title
    {
        get { return  _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }
    public string Message
    {
        get { return  _privateMessageProperty.GetValue(); }
        set { _privateMessageProperty.SetValue(value); }
    }
    public string CostIcon
    {
        get { return  _privateCostIconProperty.GetValue(); }
        set { _privateCostIconProperty.SetValue(value); }
    }
    public int Num
    {
        get { return  _privateNumProperty.GetValue(); }
        set { _privateNumProperty.SetValue(value); }
    }
    #endregion
    
   
    
    public float rate = 0.2f;
    
   
    Cost cost;
    List<ActivityRes> res;
    int periodId;
    int voucherId;
    
    private void Refresh()
    {
        Title = LanguageManager.GetValue("Unable2Exchange");
        Message= Param.ContainsKey("content")?Param["content"].ToString():string.Empty;
        // A missing cost falls back to JB with value 0, which makes Num 0.
        cost = Param.ContainsKey("cost")?(Cost)Param["cost"]:new Cost(CostType.JB,0);
        CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
        // Rounds up, so any nonzero cost gives at least 1; for example, a cost of 7 at rate 0.2
        // gives 1.4, which becomes 2.
        Num = Mathf.CeilToInt(cost.Value * rate);
    }

    public override void OnCreate()
    {

    }

    public override void OnBringIn()
    {
        // res stays null when the key is absent; OnTapRecycle then skips the server request but
        // still hides the page.
        res = Param.ContainsKey("res") ? (List<ActivityRes>)Param["res"] : null;
        periodId = Param.ContainsKey("periodId") ? (int)Param["periodId"] : 0;
        voucherId = Param.ContainsKey("voucherId") ? (int)Param["voucherId"] : 0;
        Refresh();
    }


    public override void OnDismiss()
    {
        if (Param.ContainsKey("content"))
        {
            Param.Remove("content");
        }
        if (Param.ContainsKey("cost"))
        {
            Param.Remove("cost");
        }
        if (Param.ContainsKey("res"))
        { 
            Param.Remove("res");
        }
        if (Param.ContainsKey("periodId"))
        {
            Param.Remove("periodId");
        }
        if (Param.ContainsKey("voucherId"))
        {
            Param.Remove("voucherId");
        }
        base.OnDismiss();
    }


    public void OnTapClose()
    {
        Hide();
    }

    public void OnTapRecycle()
    {
        if (res != null)
        {
            // Sends the rounded Num from Refresh, not the raw cost value, along with the ids
            // captured in OnBringIn.
            Server.Inst.HandRequest("RecycleRes", cost.CostType.ToString(), Num, res, periodId, voucherId);
        }
        Hide();
    }
}
