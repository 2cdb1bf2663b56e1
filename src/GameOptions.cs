/// <summary>
/// Bundles a session's game count and difficulty; the empty constructor leaves zero and Easy.
/// </summary>
public class GameOptions
{
    public enum Difficulty { Easy, Medium, Hard};
    public int nbGame;
    public Difficulty level;

    public GameOptions()
    {

    }

    public GameOptions(int nb, Difficulty lvl)
    {
        nbGame = nb;
        level = lvl;
    }
}
