/*
 * Runs the painting mini-game. Start shows only the joined players' brushes, keeps them disabled
 * and sets brush size from difficulty. Once the door stops playing, Update enables the brushes and
 * counts down 30 seconds. EndGame then awards 10 points per canvas pixel matching a player's
 * colour and asks GameManager for the next game.
 */
using UnityEngine;
using System.Collections.Generic;
using XInputDotNetPure;

public class PaintManager : MonoBehaviour
{
    private GameManager manager;
    public List<GameObject> _players;
    private float timer;
   
    void Start () {

        GameObject objManager = GameObject.Find("GameManager");
        if(objManager) {
            manager = objManager.GetComponent<GameManager>();
        }

        foreach(var _player in _players) {
            _player.SetActive(false);
        }

        // A player's pad index picks the brush, so _players must be ordered pad One to Four.
        foreach(PlayerInfo player in manager.getPlayers()){
            int idxCol = (int) player.Index;
            _players[idxCol].SetActive(true);
            _players[idxCol].GetComponent<PaintController>().enabled = false;
        }

        // Brush half-width by difficulty: Easy 20 gives a 40 by 40 pixel square, Hard 5 a 10 by 10
        // one.
        int size = 5;
        switch(manager.difficulty) {
                case GameOptions.Difficulty.Easy:
                    size = 20;
                break;
                case GameOptions.Difficulty.Medium:
                    size = 10;
                break;
                case GameOptions.Difficulty.Hard:
                    size = 5;
                break;
        }

        foreach(var _player in _players) {
            _player.GetComponent<PaintController>().range = size;
        }

        timer  = 30.0f;
    }
    
    void Update ()
    {
        GameObject door = GameObject.Find("Door");
        if(door.GetComponent<MiniGameDoor>().isPlaying) {
            return;
        }

        // This runs every frame after the door finishes, and so keeps the brushes on.
        foreach(var _player in _players) {
            _player.GetComponent<PaintController>().enabled = true;
        }

        timer -= Time.deltaTime;

        if(timer <= 0.0f) {
            EndGame();
        }
    }

    private void EndGame() {

        Texture2D texture = PaintController.Paint;
        for (int i=0;i<texture.width;++i)
            for (int j=0;j<texture.height;++j)
            {
                Color color = texture.GetPixel(i,j);
                int k = 0;
                foreach(var _player in _players) {
                    // Only an exact colour match counts; k is the brush's position in _players,
                    // cast back to a pad index, which assumes the One to Four order.
                    if(_player.activeInHierarchy && _player.GetComponent<PaintController>().target == color) {
                        manager.SetPlayerScore((PlayerIndex)k, 10);
                    }
                    k++;
                }
            }
        


        manager.NextGame();
    }
}
