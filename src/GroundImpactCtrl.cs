/*
 * Fades a ground-impact sprite. RecycleDelay keeps it fully opaque for sustain seconds, then
 * lowers its alpha linearly to zero over fadeout seconds, and finally returns the object to the
 * pool. Awake copies the sprite's colour so the fade keeps its RGB.
 */
using System.Collections;
using UnityEngine;

public class GroundImpactCtrl:MonoBehaviour
{
    public SpriteRenderer spr;

    public float sustain = 3f;

    public float fadeout = 2f;
    
    public Color color = Color.white;

    private void Awake()
    {
        color = spr.color;
    }

    public void RecycleDelay()
    {
        StartCoroutine("Fadeout");
    }

    private IEnumerator Fadeout()
    {
        color.a = 1f;
        spr.color = color;
        yield return Yielders.GetWaitForSeconds(sustain);
        // The fade is timed from the end of the sustain; with fadeout 2, alpha is 0.5 one second
        // in.
        var time = Time.time;
        var passTime = Time.time - time;
        while (passTime < fadeout)
        {
            var prog = passTime/fadeout;
            var alpha = 1 - prog;
            color.a = alpha;
            spr.color = color;
            passTime = Time.time - time;
            yield return null;
        }
        EffectMgr.DestroyPoolObjectDelay(gameObject);
    }
}
