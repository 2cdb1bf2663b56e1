/*
 * Lets one pad vote on match settings. The D-pad picks a game count from 1 to GameManager.MaxGame,
 * shown in nbGame, and A, X or Y sends a vote of Easy, Medium or Hard with that count. After a
 * vote, isVoted stops all further input from this pad. The release flags let a held button act
 * only once per press.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerModeselection : MonoBehaviour
{
    public PlayerIndex index;
    private int maxGame;
    public GUIText nbGame;
    private bool isButtonARelease;
    private bool isButtonXRelease;   
    private bool isButtonYRelease;   
    private bool isButtonRightRelease;
    private bool isButtonLeftRelease;
    private int nbGameChoice;
    private GameManager manager;
    private bool isVoted;
    // Use this for initialization
    void Start()
    {
        isButtonARelease = true;
        isButtonXRelease = true;
        isButtonYRelease = true;
        isButtonRightRelease = true;
        isButtonLeftRelease = true;
        // Cleared only here, so each pad gets one vote per scene load.
        isVoted = false;

        GameObject objManager = GameObject.Find("GameManager");
        if(objManager) {
            manager = objManager.GetComponent<GameManager>();
        }

        // MaxGame is read once, so the upper bound is fixed for this scene.
        maxGame = manager.MaxGame;
        nbGameChoice = 1;
    }

    // Update is called once per frame
    void Update()
    {
        GamePadState state = GamePad.GetState(index);
        // A disconnected pad, or one that already voted, is ignored entirely.
        if(state.IsConnected && !isVoted) {

            // isVoted is tested only above, so pressing A, X and Y in the same frame sends one
            // vote per button that frame.
            if(state.Buttons.A == ButtonState.Pressed && isButtonARelease) {
                manager.PlayerVote(index, new GameOptions(nbGameChoice, GameOptions.Difficulty.Easy));
                isVoted = true;
            }

            if(state.Buttons.X == ButtonState.Pressed && isButtonXRelease) {
                manager.PlayerVote(index, new GameOptions(nbGameChoice, GameOptions.Difficulty.Medium));
                isVoted = true;
            }

            if(state.Buttons.Y == ButtonState.Pressed && isButtonYRelease) {
                manager.PlayerVote(index, new GameOptions(nbGameChoice, GameOptions.Difficulty.Hard));
                isVoted = true;
            }

            // The flag is cleared on the step and set again only when Right is released, so
            // holding the D-pad moves one step.
            if(state.DPad.Right == ButtonState.Pressed && isButtonRightRelease) {
                IncGame();
                isButtonRightRelease = false;
            }
            if(state.DPad.Left == ButtonState.Pressed && isButtonLeftRelease) {
                DecGame();
                isButtonLeftRelease = false;
            }

            if(state.Buttons.A == ButtonState.Released) {
                isButtonARelease = true;
            }
            if(state.Buttons.X == ButtonState.Released) {
                isButtonXRelease = true;
            }
            if(state.Buttons.Y == ButtonState.Released) {
                isButtonYRelease = true;
            }            
            if(state.DPad.Right == ButtonState.Released) {
                isButtonRightRelease = true;
            }
            if(state.DPad.Left == ButtonState.Released) {
                isButtonLeftRelease = true;
            }
        }
    }

    void OnGUI() {
        // Refreshed every GUI pass, so the label always shows the current choice.
        nbGame.text = nbGameChoice.ToString();
    }

    /// <summary>
    /// Capped at maxGame: with maxGame 3, a press at 3 leaves it at 3.
    /// </summary>
    private void IncGame() {

        if(nbGameChoice < maxGame) {
            nbGameChoice ++;
        }
    }

    /// <summary>
    /// Floored at 1, so the count never reaches zero.
    /// </summary>
    private void DecGame() {

        if(nbGameChoice > 1) {
            nbGameChoice --;
        }
    }
}
