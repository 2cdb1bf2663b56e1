/*
 * Holds the splash screen for SplashScreenTimer seconds, then loads level 1 once the fade has
 * finished. Start finds FadeScreen and starts a fade-out, and Update waits on both the timer and
 * the fade.
 */
using UnityEngine;

public class SplashScreenBehaviour : MonoBehaviour
{

    public float SplashScreenTimer;

    private float localTime;
    private Fade_Animation anim;
    private bool endSplash;
    // Use this for initialization
    void Start()
    {
        GameObject obj = GameObject.Find("FadeScreen");
        anim = null;
        endSplash = false;
        if (obj)
        {
            anim = obj.GetComponent<Fade_Animation>();
            if (anim)
            {
                anim.StartAnimation(Fade_Animation.FadeMode.Out);
            }
        }
        localTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Ends only when a Fade_Animation was found; without one, endSplash stays false and the
        // level never loads.
        if (Time.time - localTime > SplashScreenTimer && anim && !endSplash)
        {
            endSplash = true;
        }
        // Waits for the fade to report FadeMode.None before switching scenes.
        if (endSplash && anim.CurrentMode == Fade_Animation.FadeMode.None)
        {
            Application.LoadLevel(1);
        }
    }
}
