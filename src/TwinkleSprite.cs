/*
 * Pulses the alpha of the Image on the same GameObject between 0.2 and 1 while twinkling. After
 * StopTwinkle, and once minSustain seconds have passed since the last StartTwinkle, it fades to
 * transparent and goes idle. Awake caches the Image and its colour. In the none state Update
 * leaves the colour alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwinkleSprite : MonoBehaviour {

    private enum State
    {
        none,
        fadein,     //return to denseness
        fadeout     //fade to transparency
    }

    private Image sprite;
    private Color co;
    private State curState;
    private float fadeinSpeed;
    private float fadeoutSpeed;
    private float minSustain;

    private float twinkleStartTime;

    private bool isTwinkle;

    private float alpha = 0.8f, MAX_ALPHA=1f, MIN_ALPHA=0.2f;
	
    void Awake()
    {
        sprite = GetComponent<Image>();
        co = sprite.color;
        curState = State.none;
    }

	void Update ()
    {
        if (curState == State.fadein)
        {

            if (alpha < MAX_ALPHA)
            {
                alpha += Time.deltaTime * fadeinSpeed;
            }
            else
            {
                alpha = MAX_ALPHA;
                curState = State.fadeout;
            }
            ApplyColor();
        }
        else if (curState == State.fadeout)
        {

            // Stopping is only checked in the fade-out phase, so a stop during fade-in first
            // finishes rising to full alpha. For example, with StartTwinkle at t=10 and minSustain
            // 3, a StopTwinkle at t=11 keeps pulsing until after t=13.
            bool needFadeout = false;
            if (!isTwinkle)
            {
                float twinkleDuration = Time.time - twinkleStartTime;
                if (twinkleDuration > minSustain)
                {
                    needFadeout = true;
                }
            }

        
            if (needFadeout)
            {
                // Alpha can end slightly below zero, and it is kept as it is for the next
                // StartTwinkle.
                if (alpha > 0)
                {
                    alpha -= Time.deltaTime * fadeoutSpeed;
                }
                else
                {
                    curState = State.none;
                }

            }
            else
            {
                if (alpha > MIN_ALPHA)
                {
                    alpha -= Time.deltaTime * fadeoutSpeed;
                }
                else
                {
                    alpha = MIN_ALPHA;
                    curState = State.fadein;
                }
                
            }
            ApplyColor();
        }
      
	}

    void ApplyColor()
    {
        co.a = alpha;
        sprite.color = co;
    }

    public void StartTwinkle(float fadeinDuration,float fadeoutDuration,float minSustain)
    {
        // The speeds are alpha per second over the full 0–1 range: a duration of 0.5 gives 2/s, so
        // rising from 0.2 to 1 takes 0.4s. A duration of zero gives an infinite speed.
        fadeinSpeed = 1.0f / fadeinDuration;
        fadeoutSpeed = 1.0f / fadeoutDuration;
        
        this.minSustain = minSustain;
        // Calling this while a twinkle is already running keeps the current phase and only
        // restarts the sustain timer.
        if (curState == State.none)
        {
            curState = State.fadeout;
        }
        twinkleStartTime = Time.time;
        isTwinkle = true;
    }

    public void StopTwinkle()
    {
        isTwinkle = false;
    }

    public static TwinkleSprite GetOrAddTwinkleSprite(GameObject obj)
    {
        if (obj == null) { return null; }
        TwinkleSprite twinkle = obj.GetComponent<TwinkleSprite>();
        if (twinkle == null)
        {
            twinkle = obj.AddComponent<TwinkleSprite>();
        }
        return twinkle;
    }
}
