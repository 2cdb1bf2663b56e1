/*
 * Moves a brush with a pad's stick and paints a square of its target colour onto whatever the
 * forward ray hits. All brushes share one static texture. The first hit of a round copies the hit
 * object's texture into that texture and swaps it in, so later strokes from every player land on
 * the same canvas. PaintManager reads the result through Paint.
 */
using UnityEngine;
using XInputDotNetPure;

public class PaintController : MonoBehaviour
{
    public PlayerIndex index;
    public Color target;
    public int range = 1;
    public float speed = 0.5f;

    /// <summary>
    /// Shared by every PaintController; null means no canvas has been built yet this round.
    /// </summary>
    private static Texture2D paint;
    public static Texture2D Paint
    {
        get { return paint; }
    }


    void Start () {
        // Resetting here makes the first raycast of a new scene build a fresh canvas.
        paint = null;        
    }
    
    void Update ()
    {
        GamePadState state = GamePad.GetState(index);
        if(!state.IsConnected) {
            return;
        }

        GameObject door = GameObject.Find("Door");
        if(door.GetComponent<MiniGameDoor>().isPlaying) {
            return;
        }

        Vector3 position = new Vector3(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y, 0);
        transform.Translate(position * speed * Time.deltaTime);

        if(!GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().Play();
        }

        RaycastHit colliderInfo;        
        if(Physics.Raycast(transform.position, transform.forward + new Vector3(0, 0 ,1), out colliderInfo)) {
            Texture2D originalTexture = (Texture2D)colliderInfo.collider.renderer.material.mainTexture;            
            Vector2 coord = colliderInfo.textureCoord;
     
            // The canvas is made only once; it copies the original pixel by pixel and then
            // replaces the hit material's texture.
            if (paint == null)
            {                
                paint = new Texture2D(originalTexture.width, originalTexture.height);
                for (int i=0;i<originalTexture.width;++i)
                    for (int j=0;j<originalTexture.height;++j)
                        paint.SetPixel(i,j,originalTexture.GetPixel(i,j));
                colliderInfo.collider.renderer.material.mainTexture = paint;
            }
     
            // textureCoord is in 0..1, so scaling by the size gives a pixel; u = 0.5 on a 256-wide
            // texture gives x = 128.
            coord.x *= originalTexture.width;
            coord.y *= originalTexture.height;
     
            // Paints a 2*range square around the hit pixel: range 5 covers offsets -5 to 4 on each
            // axis, 10 by 10 pixels.
            for (int i=-range;i<range;i++) {
                for (int j=-range;j<range;j++) {
                        paint.SetPixel((int)coord.x + i,(int)coord.y + j,target);
                }
            }
            paint.Apply();
        }
    }
}
