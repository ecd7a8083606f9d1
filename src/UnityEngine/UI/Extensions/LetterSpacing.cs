/*
 * Mesh effect that widens or narrows the gaps between the letters of a sibling Text. It reads the
 * triangle stream and treats each character as six vertices. Each letter on a line moves right by
 * the letter spacing times its index. A per-line offset, chosen from the text alignment, is
 * subtracted so that left, centred and right text keeps its edge or centre. The spacing setter
 * marks the graphic's vertices dirty so the mesh is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions {

	[AddComponentMenu("UI/Effects/Extensions/Letter Spacing")]
	public class LetterSpacing : BaseMeshEffect {
		
		// float for spacing modifier, can be negative or positive
		[SerializeField]
		private float m_spacing;
		
		protected LetterSpacing() {}

		public float spacing 
		{
			get
			{
				return m_spacing;
			}
			set
			{
				if (m_spacing == value)
				{
					return;
				}
				m_spacing = value;
				if (graphic != null)
				{
					graphic.SetVerticesDirty();
				}
			}
		}

		/// <summary>
		/// Offsets the vertices of each letter by the spacing
		/// </summary>
		public override void ModifyMesh(VertexHelper vh) {		
			if (!IsActive())
				return;

			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);

			Text text = GetComponent<Text>();
			if (text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
		
			// Lines are split on newlines to match the per-line vertex walk below.
			string[] strs = text.text.Split("\n"[0]);			
			Vector3 letterOffset;
			// Spacing is a percentage of the font size: spacing 10 at size 30 gives 3 units per
			// letter.
			float letterSpacing = (spacing / 100) * text.fontSize;

            float avg;
           
			switch(text.alignment)
			{
				case TextAnchor.LowerLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.UpperLeft:
					// Fraction of the line's added width to pull back: 0 keeps the left edge
					// fixed, 0.5 keeps the centre and 1 keeps the right edge.
					avg = 0f;
					break;
				case TextAnchor.LowerCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.UpperCenter:
					avg = 0.5f;
					break;
				case TextAnchor.LowerRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.UpperRight:
					avg = 1f;
					break;
				default:
					avg = 0f;
					break;
			}

			int current_vertex = 0;
			for (int i = 0; i < strs.Length; i++)
			{
				var str = strs[i];

				// For a 5-letter centred line at 3 units, the offset is 4 × 3 × 0.5 = 6, so the
				// letters move -6, -3, 0, 3 and 6.
				var offset = ((str.Length - 1f)* letterSpacing*avg);

				for (int j = 0; j < str.Length; j++)
				{
					int vertex_1 = current_vertex * 6 + 0;
					int vertex_2 = current_vertex * 6 + 1;
					int vertex_3 = current_vertex * 6 + 2;
					int vertex_4 = current_vertex * 6 + 3;
					int vertex_5 = current_vertex * 6 + 4;
					int vertex_6 = current_vertex * 6 + 5;

					// If the stream has fewer quads than characters, the pass stops before
					// vh.Clear, leaving the mesh as it was.
					if (vertex_6 > verts.Count - 1)
					{
						return;
					}

					UIVertex vert_0 = verts[vertex_1];
					UIVertex vert_1 = verts[vertex_2];
					UIVertex vert_2 = verts[vertex_3];
					UIVertex vert_3 = verts[vertex_4];
					UIVertex vert_4 = verts[vertex_5];
					UIVertex vert_5 = verts[vertex_6];

					letterOffset = Vector3.right*(letterSpacing* j - offset);
					vert_0.position += letterOffset;
					vert_1.position += letterOffset;
					vert_2.position += letterOffset;
					vert_3.position += letterOffset;
					vert_4.position += letterOffset;
					vert_5.position += letterOffset;

					verts[vertex_1] = vert_0;
					verts[vertex_2] = vert_1;
					verts[vertex_3] = vert_2;
					verts[vertex_4] = vert_3;
					verts[vertex_5] = vert_4;
					verts[vertex_6] = vert_5;
					current_vertex++;
				}

                // Skips one extra quad per line, counting the newline character as having six
                // vertices of its own.
                current_vertex++;
			}
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
