/*
 * Shows a 0..1 progress value on an Image in one of two ways. A Filled image gets fillAmount
 * directly. Any other image type is resized from its stored full Size along the chosen Direction.
 * For non-filled images, Size is taken from sizeDelta in the editor through Reset and OnValidate,
 * so it should be recorded while the bar is at full size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUIExtend
{
	public class ProgressBar : MonoBehaviour 
	{
		public Image Image;
		public Direction Direction;

        /// <summary>
        /// Starts at 1, meaning full; subclasses read and write it directly.
        /// </summary>
        protected float ProtectedValue = 1f;

	    public Vector2 Size = Vector2.zero;

		void Reset()
		{
			OnValidate();
		}

		void OnValidate()
		{
			if (Image == null)
			{
				Image = GetComponent<Image>();
			}
		
			if (Image != null && Image.type != Image.Type.Filled)
			{
			    Size = Image.rectTransform.sizeDelta;
			}
		}
		
		void Awake()
		{
			if (Image == null)
			{
				Image = GetComponent<Image>();
			}
		}
		
	    public virtual float Value
	    {
	        set
	        {
                value = Mathf.Clamp01(value);

                // Values near the stored one return early, so setting 1 on a fresh bar changes
                // nothing on screen.
                if(Mathf.Approximately(ProtectedValue, value))
                {
                    return;
                }

                ProtectedValue = value;
	        
                if(Image != null)
                {
                    if (Image.type == Image.Type.Filled)
                    {
                        Image.fillAmount = ProtectedValue;
                    }
                    else
                    {
                        Vector2 newSize = Size;

                        if (Direction == Direction.Horizontal)
                        {
                            // With Size (200, 20) and a value of 0.25, the width becomes 50 while
                            // the height stays 20.
                            newSize.x = Size.x * ProtectedValue;
                        }
                        else
                        {
                            newSize.y = Size.y * ProtectedValue;
                        }

                        Image.rectTransform.sizeDelta = newSize;
                    }
                }
	        }
	        get
	        {
	            return ProtectedValue;
	        }
	    }
	}
}
