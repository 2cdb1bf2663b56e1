using UnityEngine;
using XInputDotNetPure;

public class OptionManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        GamePadState p1 = GamePad.GetState(PlayerIndex.One);
        // Only the first pad can go back to scene 1 from here.
        if(p1.Buttons.B == ButtonState.Pressed) {
            Application.LoadLevel(1);
        }
    }
}
