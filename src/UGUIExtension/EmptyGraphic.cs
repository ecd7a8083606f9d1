/*
 * A Graphic whose mesh is always emptied, so it renders nothing while still being a Graphic
 * component.
 */
using UnityEngine.UI;

namespace UGUIExtension
{
	public class EmptyGraphic : Graphic 
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
            vh.Clear();
		}
	}
}
