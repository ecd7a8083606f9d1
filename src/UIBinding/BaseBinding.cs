using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// A component that shows model data found through the nearest ModelView above it. It binds at
    /// Start, and again whenever that view's context changes.
    /// </summary>
    public abstract class BaseBinding : MonoBehaviour, IBinding
    {
        /// <summary>
        /// Set by RootModelView in the editor; when empty, the nearest ModelView above is used.
        /// </summary>
        public ModelView ModelView;

        private bool _started;

        public virtual void Start()
        {
            if (ModelView == null)
            {
                ModelView = GetComponentInParent<ModelView>();
            }
            _started = true;
            Bind();
            ApplyInitialValue();
        }

        public virtual void OnContextChange()
        {
            if (!_started)
            {
                return;
            }
            Unbind();
            Bind();
            ApplyInitialValue();
        }

        /// <summary>
        /// Finds the model member and subscribes to it.
        /// </summary>
        protected virtual void Bind()
        {
        }

        protected virtual void Unbind()
        {
        }

        /// <summary>
        /// Runs after Bind, so that overrides of Bind have set up the view first.
        /// </summary>
        protected virtual void ApplyInitialValue()
        {
        }

        protected virtual void OnDestroy()
        {
            Unbind();
        }
    }
}
