using UnityEngine;

public class ResolutionAdapter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GUITexture gt = GetComponent<GUITexture>();
        // Stretches the GUI texture to the full screen width every frame so resizes are followed;
        // the height is kept.
        gt.pixelInset = new Rect(0, 0, Screen.width, gt.pixelInset.height);
    }
}
