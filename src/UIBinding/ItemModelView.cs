using System.Runtime.CompilerServices;
using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// The view of one collection item. A new context gets its own cache prefix, and the bindings
    /// under this view (not under a nested view) bind to it again.
    /// </summary>
    public class ItemModelView : ModelView
    {
        public void SetContext(ItemContext context, int index)
        {
            Context = context;
            CachePathPrefix = index + ":" + (context == null ? 0 : RuntimeHelpers.GetHashCode(context)) + "/";
            NotifyBindings(transform);
        }

        private void NotifyBindings(Transform node)
        {
            foreach (var binding in node.GetComponents<BaseBinding>())
            {
                binding.ModelView = this;
                binding.OnContextChange();
            }
            for (var i = 0; i < node.childCount; i++)
            {
                var child = node.GetChild(i);
                if (child.GetComponent<ModelView>() == null)
                {
                    NotifyBindings(child);
                }
            }
        }
    }
}
