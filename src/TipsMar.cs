/*
 * Forwards plain text tips and delayed reward tips to the TextTip UI instance and returns without
 * doing anything when that instance is null. Reward tips also honor the CanCreate switch and are
 * shown from a coroutine after the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsMar : MonoSingletonAC<TipsMar>, ITipsMar
{


    public bool CanCreate = true;


    protected override void Release()
    {
    }

    protected override void Construct()
    {
    }

    #region Text Tip

    public void Create(string txt, Color color)
    {
        if(UIComponent.TextTip.Inst == null)
        {
            return;
        }

        UIComponent.TextTip.Inst.Create(txt);
    }
    #endregion Text Tip

    #region Reward Tip
    public void CreateRewardTip(string txt, Vector3 startPos, float delay = 0)
    {
        if(UIComponent.TextTip.Inst == null)
        {
            return;
        }

        if(!CanCreate)
        {
            return;
        }

        if(delay < 0)
        {
            delay = 0;
        }

        // A negative delay has been clamped to zero. These checks run when the tip is requested;
        // after the wait the coroutine reads TextTip.Inst again without repeating them.
        StartCoroutine(DoCreate(txt, startPos, delay));
    }

    private IEnumerator DoCreate(string txt, Vector3 startPos, float delay)
    {
        yield return Yielders.GetWaitForSeconds(delay);

        UIComponent.TextTip.Inst.CreateRewardTip(txt, startPos);
    }
    #endregion Reward Tip
}
