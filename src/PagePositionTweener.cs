/*
 * Moves a page by writing each value tweened by the DoTweenPageTweener base into its local
 * position.
 */
using UnityEngine;

public class PagePositionTweener : DoTweenPageTweener
{
    protected override void UpdateValue(Vector3 newValue)
    {
        this.transform.localPosition = newValue;
    }

    public void Reset()
    {
        this.From = new Vector3(0.0f, 0.0f, 0.0f);
        this.To = new Vector3(0.0f, 0.0f, 0.0f);
        this.Delay = 0.0f;
        this.Duration = 0.2f;
    }
}
