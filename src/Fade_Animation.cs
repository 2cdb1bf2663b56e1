using UnityEngine;

/// <summary>
/// Fades the full-screen GUITexture of this object; Out goes from opaque to clear over duration
/// seconds, then the mode goes back to None.
/// </summary>
public class Fade_Animation : MonoBehaviour
{
    public enum FadeMode { None, Out };
    public float duration = 1.0f;
    private FadeMode mode = FadeMode.None;
    private float startTime;

    public FadeMode CurrentMode
    {
        get { return mode; }
    }

    public void StartAnimation(FadeMode fade)
    {
        mode = fade;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (mode != FadeMode.Out) {
            return;
        }
        float alpha = 1.0f - (Time.time - startTime) / duration;
        if (alpha <= 0.0f) {
            alpha = 0.0f;
            mode = FadeMode.None;
        }
        GUITexture gt = GetComponent<GUITexture>();
        Color color = gt.color;
        color.a = alpha;
        gt.color = color;
    }
}
