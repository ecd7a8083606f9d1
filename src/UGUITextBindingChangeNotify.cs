/*
 * Text binding that sends targetMethod as a message to targetObject whenever the bound text
 * changes to a new non-empty value, optionally skipping the first change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;


public class UGUITextBindingChangeNotify : UIBinding.TextBinding
{
    public bool ignoreFirst =false;
    bool isChanged =false;
    string cacheValue =null;

    public UnityEngine.GameObject  targetObject;
    public string targetMethod;
    protected override void ApplyNewValue (string newValue)
    {
        bool value = false;
        // Null, empty or unchanged values never notify.
        if (!String.IsNullOrEmpty(newValue) && cacheValue != newValue)
        {
            value = true;
        }
        if(value)
        {
            // Only the first qualifying change is skipped; isChanged then lets later ones through.
            if(!isChanged && ignoreFirst)
            {

            }
            else
            {
                DoNotify();
            }
            isChanged = true;
            
        }

        // Cached even when empty, so going from "a" to empty to "a" notifies again.
        cacheValue=newValue;
    }

    void DoNotify()
    {
        targetObject.SendMessage(targetMethod,SendMessageOptions.DontRequireReceiver);
    }

  

}
