/*
 * Shows final scores as four rising bars. Start writes each joined player's score into its label
 * and ranks the scores. Each bar gets a target height: first, second, third or last. Update raises
 * the bars until all reach their targets, then records the time. After that, A on pad One loads
 * level 2.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

public class ScoreManager : MonoBehaviour {

	public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject b4;


    public GUIText J1Score;
    public GUIText J2Score;
    public GUIText J3Score;
    public GUIText J4Score;


    /// <summary>
    /// Target y heights for each rank; a bar whose player is not joined keeps last.
    /// </summary>
    public float first;
    public float second;
    public float third;
    public float last;

    private float b1target;
    private float b2target;
    private float b3target;
    private float b4target;

    private bool start;
    
    private float localTime;

    GameManager manager;

	// Use this for initialization
	void Start () {
        GameObject objManager = GameObject.Find("GameManager");
        if (objManager)
        {
            manager = objManager.GetComponent<GameManager>();
        }
        localTime = 0;
        b1target = last;
        b2target = last;
        b3target = last;
        b4target = last;
        // Fills the targets and sets start, so the bars begin rising on the next Update.
        BuildScore();
	}

	// Update is called once per frame
	void Update () {

        GamePadState state = GamePad.GetState(PlayerIndex.One);
        // Each bar climbs 0.1 units per second until its y reaches its target, which may end
        // slightly above it.
        if (start)
        {
            if (b1.transform.position.y < b1target)
            {
                b1.transform.Translate(new Vector3(0, 0.1f, 0) * Time.deltaTime);
            }
            if (b2.transform.position.y < b2target)
            {
                b2.transform.Translate(new Vector3(0, 0.1f, 0) * Time.deltaTime);
            }
            if (b3.transform.position.y < b3target)
            {
                b3.transform.Translate(new Vector3(0, 0.1f, 0) * Time.deltaTime);
            }            
            if (b4.transform.position.y < b4target)
            {
                b4.transform.Translate(new Vector3(0, 0.1f, 0) * Time.deltaTime);
            }
            // Only when all four bars have arrived does the animation stop and localTime get set.
            if (b1.transform.position.y >= b1target)
            {
                if (b2.transform.position.y >= b2target)
                {
                    if (b3.transform.position.y >= b3target)
                    {
                        if (b4.transform.position.y >= b4target)
                        {
                            start = false;
                            localTime = Time.time;
                        }
                    }
                }
            }
        }
        // localTime stays 0 until the bars finish, so A is ignored while they rise.
        if(localTime != 0)
        {
            if(state.Buttons.A == ButtonState.Pressed)
            {
                Application.LoadLevel(2);
            }
        }
	}

    private void BuildScore()
    {
        // Four slots filled with zeros, so pads that did not join count as score 0 in the ranking.
        List<int> tabScore = new List<int>();
        tabScore.Add(0);
        tabScore.Add(0);
        tabScore.Add(0);
        tabScore.Add(0);
        int i = 0;
        foreach (PlayerInfo player in manager.getPlayers())
        {
            if (player.Index == PlayerIndex.One)
            {
                J1Score.text =""+player.Score;
            }
            else if (player.Index == PlayerIndex.Two)
            {
                J2Score.text = ""+player.Score;
            }
            else if (player.Index == PlayerIndex.Three)
            {
                J3Score.text = ""+player.Score;
            }
            else if (player.Index == PlayerIndex.Four)
            {
                J4Score.text = ""+player.Score;
            }
            tabScore[i] = player.Score;
            i++;
        }

        // Sorted ascending, so scores[3] is the best: two players with 300 and 100 give [0, 0,
        // 100, 300].
        tabScore.Sort();

        // Each checkPlayer acts only for its own pad, so calling all four per player sets just
        // that player's bar.
        foreach (PlayerInfo p in manager.getPlayers()) {
            checkPlayer1(p,tabScore);
            checkPlayer2(p, tabScore);
            checkPlayer3(p, tabScore);
            checkPlayer4(p, tabScore);
        }

		start = true;

        
    }

    /// <summary>
    /// Ranks are matched from highest down, so ties share the better rank: in [0, 0, 0, 300], a
    /// player with 0 matches scores[2] and gets second.
    /// </summary>
    private void checkPlayer1(PlayerInfo player, List<int> scores)
    {
        if (player.Index == PlayerIndex.One && player.Score == scores[3])
        {
            b1target = first;
        }
        else if (player.Index == PlayerIndex.One && player.Score == scores[2])
        {
            b1target = second;
        }
        else if (player.Index == PlayerIndex.One && player.Score == scores[1])
        {
            b1target = third;
        }
        else if (player.Index == PlayerIndex.One && player.Score == scores[0])
        {
            b1target = last;
        }
    }

    private void checkPlayer2(PlayerInfo player, List<int> scores)
    {
        if (player.Index == PlayerIndex.Two && player.Score == scores[3])
        {
            b2target = first;
        }
        else if (player.Index == PlayerIndex.Two && player.Score == scores[2])
        {
            b2target = second;
        }
        else if (player.Index == PlayerIndex.Two && player.Score == scores[1])
        {
            b2target = third;
        }
        else if (player.Index == PlayerIndex.Two && player.Score == scores[0])
        {
            b2target = last;
        }
    }

    private void checkPlayer3(PlayerInfo player, List<int> scores)
    {
        if (player.Index == PlayerIndex.Three && player.Score == scores[3])
        {
            b3target = first;
        }
        else if (player.Index == PlayerIndex.Three && player.Score == scores[2])
        {
            b3target = second;
        }
        else if (player.Index == PlayerIndex.Three && player.Score == scores[1])
        {
            b3target = third;
        }
        else if (player.Index == PlayerIndex.Three && player.Score == scores[0])
        {
            b3target = last;
        }
    }

    private void checkPlayer4(PlayerInfo player, List<int> scores)
    {
        if (player.Index == PlayerIndex.Four && player.Score == scores[3])
        {
            b4target = first;
        }
        else if (player.Index == PlayerIndex.Four && player.Score == scores[2])
        {
            b4target = second;
        }
        else if (player.Index == PlayerIndex.Four && player.Score == scores[1])
        {
            b4target = third;
        }
        else if (player.Index == PlayerIndex.Four && player.Score == scores[0])
        {
            b4target = last;
        }
    }
}
