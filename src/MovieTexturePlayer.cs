using UnityEngine;

public class MovieTexturePlayer : MonoBehaviour
{
    public MovieTexture texture;
    // Use this for initialization
    void Start()
    {
        // The movie is put on this renderer's material before playback starts.
        renderer.material.mainTexture = texture;
        texture.Play();
       
    }
    // Update is called once per frame
    void Update()
    {

    }
}
