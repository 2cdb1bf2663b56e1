/*
 * Moves a swatter with one pad's left stick and lets that player swat flies. Update polls the pad
 * into state, FixedUpdate reads the cached state to move, and OnTriggerStay reads it to score a
 * fly touching the swatter. The shared state field is why the three callbacks depend on each
 * other.
 */
using UnityEngine;
using XInputDotNetPure;

public class MoveTapette : MonoBehaviour
{
    public PlayerIndex index;
    public float speed;

    public GameObject trace;
    public GameObject mouche;

    private GamePadState state;

    private bool isButtonPressed;

    private GameManager gameManager;

    void Start() {
        
        GameObject objManager = GameObject.Find("GameManager");
        if(objManager) {
            gameManager = objManager.GetComponent<GameManager>();
        }
    }

    void Update()
    {
        state = GamePad.GetState(index);
        if(state.Buttons.A == ButtonState.Released) {
            isButtonPressed = false;
        }
    }

    void FixedUpdate()
    {
        // Stick X drives X and stick Y drives Z, so the swatter slides on the horizontal plane, in
        // local space, at speed units per second at full tilt.
        transform.Translate(new Vector3(state.ThumbSticks.Left.X, 0,state.ThumbSticks.Left.Y) * speed * Time.deltaTime);
    }

    /// <summary>
    /// isButtonPressed makes one A press swat at most one fly; Update re-arms it whenever A is
    /// released.
    /// </summary>
    void OnTriggerStay(Collider other){
        if(other.gameObject.tag == "Mouche") {
            if(state.Buttons.A == ButtonState.Pressed && !isButtonPressed) {
                GetComponent<AudioSource>().Play();
                // Adds 100 points to this pad's player; gameManager is set only if an object named
                // GameManager existed at Start.
                gameManager.SetPlayerScore(index, 100);
                // The mark is dropped 0.2 below the fly and tinted with this swatter's colour, so
                // it shows who swatted it.
                GameObject trace_o = Instantiate(trace, new Vector3(other.transform.position.x,other.transform.position.y - 0.2f,other.transform.position.z), other.transform.rotation) as GameObject;
                trace_o.renderer.material.color = renderer.material.color;
                Destroy(other.gameObject);
                isButtonPressed = true;
            }
        }
    }
}
