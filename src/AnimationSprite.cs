using UnityEngine;

/// <summary>
/// Plays frames once on this object's renderer at framesPerSecond and holds the last one.
/// </summary>
public class AnimationSprite : MonoBehaviour
{
    public Texture[] frames;
    public float framesPerSecond = 10.0f;
    private bool isPlaying;
    private float startTime;

    public void PlayAnimation()
    {
        isPlaying = true;
        startTime = Time.time;
    }

    /// <summary>
    /// Stops and shows the first frame again.
    /// </summary>
    public void Rewind()
    {
        isPlaying = false;
        renderer.material.mainTexture = frames[0];
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlaying) {
            return;
        }
        int frame = (int)((Time.time - startTime) * framesPerSecond);
        if (frame >= frames.Length - 1) {
            frame = frames.Length - 1;
            isPlaying = false;
        }
        renderer.material.mainTexture = frames[frame];
    }
}
