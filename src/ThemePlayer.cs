/*
 * Keeps the theme player alive across scene loads. Each load plays the music for levels 0 to 3 and
 * 5 and stops it for every other level.
 */
using UnityEngine;

public class ThemePlayer : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        if (level <= 3 || level == 5)
        {
            // Checking isPlaying keeps the music continuous between menu scenes instead of
            // restarting it.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        if (level > 3 && level != 5)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
