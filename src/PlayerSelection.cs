/*
 * Joins or unjoins one pad on the player-select screen. A joins the pad through
 * GameManager.AddPlayer and plays the join animation and sound. B undoes it with RemovePlayer and
 * rewinds the animation. status blocks a second join or leave, and the release flags make each
 * press count once. isConnect exposes the joined state to other scripts.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerSelection : MonoBehaviour
{
    public PlayerIndex index;
    private GameManager manager;
    // bouton relaacher ?
    private bool isButtonARelease;

    enum PlayerStatus {None,Connected};

    private PlayerStatus status;
    private bool isButtonBRelease;
    // Use this for initialization
    void Start()
    {
        GameObject objManager = GameObject.Find("GameManager");
        if(objManager) {
            manager = objManager.GetComponent<GameManager>();
        }

        isButtonARelease = true;
        isButtonBRelease = true;
        status = PlayerStatus.None;
    }

    // Update is called once per frame
    void Update()
    {
        GamePadState state = GamePad.GetState(index);
        if(state.IsConnected) {
            // Only A from the unjoined state joins, so repeated presses never add the pad twice.
            if(state.Buttons.A == ButtonState.Pressed && isButtonARelease && status == PlayerStatus.None) {
                manager.AddPlayer(index);
                GetComponent<AnimationSprite>().PlayAnimation();
                isButtonARelease = false;
                status = PlayerStatus.Connected;
                GetComponent<AudioSource>().Play();
            }

            // B only acts after a join, so RemovePlayer is called only for a pad that was added.
            if(state.Buttons.B == ButtonState.Pressed && isButtonBRelease && status == PlayerStatus.Connected) {
                GetComponent<AnimationSprite>().Rewind();
                manager.RemovePlayer(index);
                isButtonBRelease = false;
                status = PlayerStatus.None;
            }

            // Re-arms A only after release, so the press that joined cannot act again while held.
            if(state.Buttons.A == ButtonState.Released) {
                isButtonARelease = true;
            }

            if(state.Buttons.B == ButtonState.Released) {
                isButtonBRelease = true;
            }
        }

    }

    /// <summary>
    /// SelectionPlayerManager counts these to decide whether Start may be offered.
    /// </summary>
    public bool isConnect {
        get {
            return status == PlayerStatus.Connected;
        }
    }
}
