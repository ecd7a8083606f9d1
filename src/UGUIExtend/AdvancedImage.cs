using UnityEngine.UI;

namespace UGUIExtend
{
    /// <summary>
    /// Image that can be hidden without turning off its GameObject: while not visible it draws
    /// nothing.
    /// </summary>
    public class AdvancedImage : Image
    {
        private bool _visible = true;

        public bool visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                {
                    return;
                }
                _visible = value;
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (!_visible)
            {
                vh.Clear();
                return;
            }
            base.OnPopulateMesh(vh);
        }
    }
}
