/*
 * Tracks one pad and, when a Player-tagged collider enters this trigger while A is held, destroys
 * this script component rather than the GameObject.
 */
using UnityEngine;
using XInputDotNetPure;

public class SoldierScript : MonoBehaviour
{
    public PlayerIndex index;
    private GamePadState state;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        state = GamePad.GetState(index);
    }

    void OnTriggerEnter(Collider other) {
        // Read again here, so the A check uses the pad state at the moment of contact.
        state = GamePad.GetState(index);
        Debug.Log("collision");
        if (state.Buttons.A == ButtonState.Pressed && other.gameObject.tag == "Player" )
            Destroy(this);
    }
}
