/*
 * Holds an Animation reference and a playing flag that OnStop clears.
 */
using UnityEngine;


public class SimpleAnimPlay: MonoBehaviour
{
    public Animation anim;
    private bool isPlaying=false;
    private float lastPlayTime = 0f;
	
    void OnStop()
    {
        isPlaying = false;
    }	
}
