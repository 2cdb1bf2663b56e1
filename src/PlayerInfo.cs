/*
 * Holds one joined player's running score and pad index; the constructor leaves options unset.
 */
using System;
using XInputDotNetPure;

public class PlayerInfo
{
    public int Score;
    public PlayerIndex Index;
    public GameOptions options;

    public PlayerInfo(int score, PlayerIndex index)
    {
        Score = score;
        Index = index;
    }
}
