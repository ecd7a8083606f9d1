using UnityEngine;
using System.Collections.Generic;

namespace UIBinding
{
	/// <summary>
	/// This class contains current model (data) and bindings
	/// </summary>
	[DefaultExecutionOrder(int.MinValue)]
	public class RootModelView : ModelView
    {

        /// <summary>
        /// Applied in Awake only when no context has been set before.
        /// </summary>
        public MonoBehaviourContext DefaultContext;

        private void Awake()
        {
	        if (DefaultContext != null)
	        {
		        SetContext(DefaultContext);
	        }
        }

	    /// <summary>
	    /// Unless rewrite is true, the first context set is kept and later calls are ignored. A
	    /// rewrite drops the paths found for the old context and binds the bindings again.
	    /// </summary>
	    public void SetContext(IContext context, bool rewrite = false)
        {
	        if(rewrite)
	        {
                Context = context;
                ClearCaches();
                foreach (var binding in GetBindings(gameObject))
                {
                    binding.OnContextChange();
                }
	        }
			else if (Context == null)
                Context = context;
        }
	    [InspectorButton(InspectorDiplayMode.Always, "")]
	    public void SetValueInEditor()
	    {
	        // Disabled bindings are detached by setting their ModelView to null, so the view
	        // points only at enabled bindings.
	        foreach (var binding in GetBindings(gameObject))
	        {
	            binding.ModelView = binding.enabled ? this : null;
            }
	    }

	    private static IEnumerable<BaseBinding> GetBindings(GameObject go)
	    {
	        var list = new List<BaseBinding>();
	        list.AddRange(go.GetComponents<BaseBinding>());
	        for (var i = 0; i < go.transform.childCount; i++)
	        {
	            // Stops at a child that has its own ModelView, so bindings under a nested view
	            // stay with that view. The root object itself is always searched.
	            if (go.transform.GetChild(i).GetComponent<ModelView>() == null)
                {
                    list.AddRange(GetBindings(go.transform.GetChild(i).gameObject));
                }
	        }
	        return list;
	    }

	    private void OnValidate()
	    {
	        SetValueInEditor();
	    }
        private void Reset()
        {
            OnValidate();
        }
    }  
}
