using System.Collections.Generic;
using XInputDotNetPure;
using UnityEngine;

public class GameManager : MonoBehaviour {
    private enum GameState
    {
        Menu, InGame
    };
    public List<int> _games;    // Game available
    private List<PlayerInfo> _players;
    private GameOptions _options;
    private GameState _mode = GameState.Menu;
    
    private List<int> _gameList;

    private int _currentGame;
    private int _nbGame;  // number of game played
       
    public int MaxGame { get { return _games.Count; } }

    public GameOptions.Difficulty difficulty { get { return _options.level; } }


    void Awake() {
        // Keeps this manager alive across LoadLevel calls, so players, scores and the session
        // state survive each minigame scene.
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        // Only scenes loaded during a session count. With nbGame 3, the third load sets _nbGame to
        // 3, and the next NextGame call ends the session.
        if (_mode == GameState.InGame)
        {
            _currentGame = level;
            _nbGame++;
        }
            
    }

    // Use this for initialization
    void Start () {
        _players = new List<PlayerInfo>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// S'occupe de changer les scores des joueurs en fonction de ce qui s'est passé.
    /// </summary>
    /// <param name="index">Index du joueur</param>
    /// <param name="score">score</param>
    public void SetPlayerScore(PlayerIndex index, int score)
    {
        foreach (var item in _players)
        {
            if (item.Index == index)
                item.Score += score;
        }
    }

    public void AddPlayer(PlayerIndex index)
    {
        _players.Add(new PlayerInfo(0, index));
    }

    public void RemovePlayer(PlayerIndex index)
    {
        foreach (PlayerInfo item in _players)
        {
            if (item.Index == index)
            {
                _players.Remove(item);
                // Returns right after Remove so the loop never continues over the changed list.
                return;
            }
        }
    }

    private void ChooseGame()
    {
        // The upper bound is exclusive, so the index stays within the list.
        int value = _gameList[Random.Range(0, _gameList.Count)];
        _gameList.Remove(value);
        Application.LoadLevel(value);
    }

    public void NextGame()
    {
        if (_gameList.Count == 0 || _nbGame == _options.nbGame)
        {
            EndGame();
            return;
        }

        int randomGame = _gameList[Random.Range(0, _gameList.Count)];
        // Removing the drawn level stops it from being picked again this session.
        _gameList.Remove(randomGame);
        Application.LoadLevel(randomGame);
    }

    public void Reset()
    {
        _players = new List<PlayerInfo>();
        // Copies _games so that drawing minigames never shrinks the configured list or MaxGame.
        _gameList = new List<int>(_games);
    }

    /// <summary>
    /// Retourne la liste des joueurs actuellement dans le jeu.
    /// </summary>
    public List<PlayerInfo> getPlayers()
    {
        return _players;
    }

    /// <summary>
    /// Vote sur la difficulté de jeu.
    /// </summary>
    /// <param name="index">Joueur</param>
    /// <param name="option">Difficulté voté</param>
    public void PlayerVote(PlayerIndex index, GameOptions option)
    {
        foreach (PlayerInfo item in _players)
        {
            if (item.Index == index)
            {
                item.options = option;
                // The last vote launches the game.
                if (_players.TrueForAll(p => p.options != null))
                    LaunchGame();
                return;
            }         
        }
    }

    /// <summary>
    /// Demarre le jeu.
    /// </summary>
    public void LaunchGame()
    {
        // On tire au hasard un vote parmi ceux des joueurs.
        _options = _players[Random.Range(0, _players.Count)].options;
        // The mode must be InGame before ChooseGame loads a scene, so OnLevelWasLoaded counts the
        // first minigame too.
        _mode = GameState.InGame;
        _nbGame = 0;
        ChooseGame();
    }

    /// <summary>
    /// Met fin à la session de jeu.
    /// </summary>
    public void EndGame()
    {
        Application.LoadLevel(5);
    }
}
