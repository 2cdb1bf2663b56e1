using UnityEngine;

/// <summary>
/// The door that opens each minigame: isPlaying is true from the start until the opening has played
/// for duration seconds, and nobody can play until then.
/// </summary>
public class MiniGameDoor : MonoBehaviour
{
    public float duration = 2.0f;
    public bool isPlaying = true;
    private float startTime;

    // Use this for initialization
    void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlaying && Time.time - startTime >= duration) {
            isPlaying = false;
        }
    }
}
