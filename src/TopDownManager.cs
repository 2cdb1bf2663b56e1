/*
 * Runs the top-down fight mini-game. Start shows the joined players' characters, kept disabled,
 * and sets lives from difficulty. Once the door stops playing, Update arms every controller once
 * with lives and speed. Attack hits the nearest-listed opponent in range. isDead scores each
 * player by elimination order and, when one remains, ends the game.
 */
using UnityEngine;
using XInputDotNetPure;
using System.Collections.Generic;

public class TopDownManager : MonoBehaviour
{
    private int lifePerPlayer;
    public float cooldownAttack;
    public float speed;
    public Material[] mat;
    public GameObject door;
    public List<GameObject> _players;
    private bool isStart;
    private int playerAlive;
    private Transform[] spawns;
    private List<int> classement;
    private GameManager manager;
    private AudioSource audio;

    private Vector3 save;

    void Start()
    {
        classement = new List<int>();
        manager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Easy 3, Medium 5, Hard 7 lives; any other value leaves lifePerPlayer at 0.
        if (manager.difficulty == GameOptions.Difficulty.Easy)
        {
            lifePerPlayer = 3;
        }
        if (manager.difficulty == GameOptions.Difficulty.Medium)
        {
            lifePerPlayer = 5;
        }
        if (manager.difficulty == GameOptions.Difficulty.Hard)
        {
            lifePerPlayer = 7;
        }

        foreach(var _player in _players) {
            _player.SetActive(false);
        }
        playerAlive = 0;
        // playerAlive starts as the joined count, and the pad index picks the character, so
        // _players must be ordered One to Four.
        foreach(PlayerInfo player in manager.getPlayers()){
            int idxCol = (int) player.Index;
            _players[idxCol].SetActive(true);
            _players[idxCol].GetComponent<TopDownController>().enabled = false;
            playerAlive++;
        }

        isStart = false;
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // isStart makes the arming run only once, on the first frame after the door finishes.
        if (!door.GetComponent<MiniGameDoor>().isPlaying && !isStart)
        {
            foreach(PlayerInfo player in manager.getPlayers()){
                int idxCol = (int) player.Index;
                _players[idxCol].SetActive(true);
                _players[idxCol].GetComponent<TopDownController>().enabled = true;
                _players[idxCol].GetComponent<TopDownController>().live = lifePerPlayer;
                _players[idxCol].GetComponent<TopDownController>().speed = speed;
            }
            isStart = true;
        }
    }

    public void Attack(int index)
    {
        foreach (var _player in _players)
        {
            // Only the first active opponent in list order within 15 units loses a life, even if
            // several are in range.
            if (Vector3.Distance(_player.transform.position, _players[index].transform.position) < 15 && _players[index] != _player && _player.activeInHierarchy)
            {               
               audio.Play();
               _player.GetComponent<TopDownController>().looseLife();
               return;
            }
        }


    }

    public void isDead(PlayerIndex index) {
        // Records the pad order of elimination.
        classement.Add((int)index);

        foreach (var _player in _players)
        {
            if (_player.activeInHierarchy)
            {
                TopDownController ctrl = _player.GetComponent<TopDownController>();
                if (ctrl.index == index){
                    // Score comes from the count before the decrement: with four players the first
                    // out gets 0, the second 100 and the third 200; the survivor gets 300 below.
                    manager.SetPlayerScore(ctrl.index, ((manager.getPlayers().Count - playerAlive) * 100));
                    _player.SetActive(false);
                    playerAlive--;
                    break;
                }
            }
        }

        // When one player is left, that player scores next in the order and triggers NextGame.
        if(playerAlive == 1) {
            foreach (var _player in _players)
            {
                if (_player.activeInHierarchy)
                {
                    manager.SetPlayerScore(_player.GetComponent<TopDownController>().index, (manager.getPlayers().Count - 1) * 100);
                    manager.NextGame();
                }
            }
        }
    }
}
