// Stand-in for the Unity engine: UIBehaviour, the base of the UI components (life-cycle messages as protected virtual methods).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return this == null;
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        internal void SendRectTransformDimensionsChange()
        {
            OnRectTransformDimensionsChange();
        }
    }
}
