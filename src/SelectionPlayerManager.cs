using UnityEngine;
using XInputDotNetPure;
using System.Collections.Generic;

public class SelectionPlayerManager : MonoBehaviour
{
    // on prend la manette principal pour le retour a l'accueil
    private bool isButtonBRelease;
    private GameManager manager;
    public GameObject start;
    public List<GameObject> _players;
    // Use this for initialization
    void Start()
    {
        isButtonBRelease = true;
        GameObject objManager = GameObject.Find("GameManager");
        if(objManager) {
            manager = objManager.GetComponent<GameManager>();
        }
        // Called on entering this scene, before any pad can join.
        manager.Reset();
        start.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);
        // Only the first pad can go back to scene 1.
        if(state.Buttons.B == ButtonState.Pressed && isButtonBRelease) {
            Application.LoadLevel(1);
        }
        if(state.Buttons.B == ButtonState.Released) {
            isButtonBRelease = true;
        }
        // While the first pad is joined, its B only unjoins it; going back waits for a fresh press.
        if(manager.getPlayers().Exists(player => player.Index == PlayerIndex.One)) {
            isButtonBRelease = false;
        }

        // The start prompt is shown only while starting is possible and is toggled only when that
        // changes.
        if(isStartAvailable() && !start.activeInHierarchy) {
            start.SetActive(true);
        }
        if(!isStartAvailable() && start.activeInHierarchy) {
            start.SetActive(false);
        }
        if(isStartAvailable()) {
            // Only Start on the first pad launches scene 3.
            if(state.Buttons.Start == ButtonState.Pressed) {
                Application.LoadLevel(3);                   
            }
        }
    }
    //permet de voir si on peux lancer le jeux on peux le lancer a partir de 2 join
    private bool isStartAvailable() {
        int i = 0;
        foreach(var _player in _players) {
            if(_player.GetComponent<PlayerSelection>().isConnect) {
                i++;
            }
        }
        // At least two joined pads are needed to start.
        if(i>1) {
            return true;
        }
        return false;
        
    }
}
