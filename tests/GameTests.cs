// One test a job: each drives the example's levels with pad lines and checks what the scripts left.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts a fresh world through Program.Run, then reads the static engine state that the
/// run left behind. Because that state is shared, the assembly turns off parallel tests.
/// </summary>
public class GameTests
{
    static string Run(IEnumerable<string> lines)
    {
        StringWriter output = new StringWriter();
        // The lines are joined with "\n", so StringReader hands them back one by one.
        Program.Run(new StringReader(string.Join("\n", lines)), output);
        return output.ToString();
    }

    static string Run(params string[] lines) { return Run((IEnumerable<string>)lines); }

    // Each show block, from its level number on.
    static List<string> Shows(string output)
    {
        // Splitting on "level " makes a block for each level load and each show. Only show blocks
        // list objects, and each starts with its level number.
        return output.Split("level ").Where(block => block.Contains("GameManager at")).ToList();
    }

    static List<int> Levels(string output)
    {
        // Counts every "level N" line. Without show lines these are exactly the level loads, in
        // order.
        return Regex.Matches(output, @"^level (\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToList();
    }

    static string[] Pads(int count, string buttons)
    {
        // Pads(2, "A") gives "One A", "Two A", "wait 0.1".
        return new[] { "One", "Two", "Three", "Four" }.Take(count).Select(pad => pad + " " + buttons).Append("wait 0.1").ToArray();
    }

    // Player selection with count pads joined.
    static string[] Join(int count)
    {
        // Each joined pad presses A for 0.1 s and then lets go.
        return new[] { "load 2" }.Concat(Pads(count, "A")).Concat(Pads(count, "")).ToArray();
    }

    // Every joined pad votes 2 rounds, Easy, which launches a minigame.
    static string[] Vote(int count)
    {
        // After the join, pad One's Start opens the vote. Each pad then presses Right once, votes
        // with A and lets go.
        return Join(count).Concat(new[] { "One Start", "wait 0.1" }).Concat(Pads(count, "Right")).Concat(Pads(count, "A")).Concat(Pads(count, "")).ToArray();
    }

    // count presses of one pad's buttons, each held 0.1 s and let go for 0.5 s.
    static string[] Presses(string press, int count)
    {
        // Presses("One A", 2) gives "One A", "wait 0.1", "One", "wait 0.5" twice. The bare pad
        // name is what releases the buttons.
        return Enumerable.Repeat(new[] { press, "wait 0.1", press.Split(' ')[0], "wait 0.5" }, count).SelectMany(l => l).ToArray();
    }

    static Dictionary<string, int> Scores()
    {
        // Keys are pad names such as "One", matching the dictionaries the tests compare against.
        return GameObject.Find("GameManager").GetComponent<GameManager>().getPlayers().ToDictionary(p => p.Index.ToString(), p => p.Score);
    }

    [Fact]
    public void SplashFadesOutThenOpensTheMenuAfterItsTimer()
    {
        // At 1.5 s the fade is past its duration, and by 2.5 s the 2-second splash timer has
        // loaded level 1.
        List<string> shows = Shows(Run("wait 1.5", "show", "wait 1"));
        Assert.StartsWith("0", shows[0]);
        Assert.Contains("FadeScreen at 0 0 0 inset 1024x768 alpha 0\n", shows[0]);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SplashPlaysItsMovieAndStretchesTheBackground()
    {
        Run("wait 0.1");
        MovieTexture movie = (MovieTexture)GameObject.Find("Movie").renderer.material.mainTexture;
        Assert.True(movie.isPlaying);
        Assert.Equal(Screen.width, GameObject.Find("Background").GetComponent<GUITexture>().pixelInset.width);
    }

    [Fact]
    public void ThemePlaysInMenusAndScoresAndStopsInAMinigame()
    {
        // The theme must be heard in the menus (0 and 3) and in scores (5), but not in the
        // fly-swatter minigame (7).
        List<string> shows = Shows(Run("wait 2.5", "show", "load 3", "show", "load 7", "show", "load 5", "show"));
        Assert.Contains("Theme at 0 0 0 sound playing", shows[0]);
        Assert.Contains("Theme at 0 0 0 sound playing", shows[1]);
        Assert.Contains("Theme at 0 0 0\n", shows[2]);
        Assert.Contains("Theme at 0 0 0 sound playing", shows[3]);
    }

    [Fact]
    public void OptionsGoBackToTheMenuOnlyWithPadOne()
    {
        // Pad Two's B must leave the options screen open, and the show proves it. Pad One's B then
        // goes back to level 1.
        string output = Run("load 8", "Two B", "wait 0.1", "show", "One B", "wait 0.1");
        Assert.StartsWith("8", Shows(output)[0]);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SelectionJoinsLeavesAndStartsWithTwoPlayers()
    {
        string output = Run("load 2", "One A", "wait 0.1", "One Start", "wait 0.1", "One", "show",
            "Two A", "wait 0.1", "Two", "wait 0.1", "show", "Two B", "wait 0.1", "show",
            "One B", "wait 0.1", "show", "One A", "Two A", "wait 0.1", "One Start", "wait 0.1");
        List<string> shows = Shows(output);
        Assert.StartsWith("2", shows[0]);
        Assert.DoesNotContain("Press Start", shows[0]);
        Assert.Contains("Press Start", shows[1]);
        Assert.Contains("player Two", shows[1]);
        Assert.DoesNotContain("Press Start", shows[2]);
        Assert.DoesNotContain("player Two", shows[2]);
        // Pad One's B unjoins it and stays on the screen.
        Assert.StartsWith("2", shows[3]);
        Assert.DoesNotContain("player One", shows[3]);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void VoteKeepsTheRoundCountInRangeAndTheLastVoteLaunches()
    {
        // Three pads join, so three vote slots count. Pad One pushes Right and then Left three
        // times each to test both ends of the round count.
        List<string> lines = Join(3).Concat(new[] { "One Start", "wait 0.1" }).ToList();
        lines.AddRange(Presses("One Right", 3));
        lines.Add("show");
        lines.AddRange(Presses("One Left", 3));
        lines.AddRange(new[] { "show", "One A", "Two X", "wait 0.1", "show", "Three Y", "wait 0.1" });
        List<string> shows = Shows(Run(lines));
        Assert.Contains("Vote1 at 0 0 0 text 2\n", shows[0]);
        Assert.Contains("Vote1 at 0 0 0 text 1\n", shows[1]);
        Assert.StartsWith("3", shows[2]);
        Assert.Contains(Application.loadedLevel, new[] { 4, 6 });
        List<PlayerInfo> players = GameObject.Find("GameManager").GetComponent<GameManager>().getPlayers();
        // Each pad's vote button sets its difficulty: A is Easy, X is Medium and Y is Hard.
        Assert.Equal(new[] { GameOptions.Difficulty.Easy, GameOptions.Difficulty.Medium, GameOptions.Difficulty.Hard }, players.Select(p => p.options.level));
    }

    [Fact]
    public void TwoRoundsPlayBothMinigamesThenTheScores()
    {
        // Each pass ends a top-down round after its door, or waits out a paint round.
        string[] pass = new[] { "wait 2.5" }.Concat(Presses("One A", 3)).Append("wait 30").ToArray();
        List<int> levels = Levels(Run(Vote(2).Concat(pass).Concat(pass)));
        // Levels after the vote screen: the two minigames in either order, then scores.
        List<int> played = levels.SkipWhile(level => level != 3).Skip(1).ToList();
        Assert.Equal(3, played.Count);
        Assert.Equal(new[] { 4, 6 }, played.Take(2).OrderBy(level => level));
        Assert.Equal(5, played[2]);
    }

    [Fact]
    public void PaintWaitsForTheDoorThenScoresEachPixelByBrushSize()
    {
        // "load 4" reloads paint directly. Stick input given while the door plays must paint
        // nothing until the door has finished.
        string output = Run(Vote(2).Concat(new[] { "load 4", "One 1 0", "wait 1.5", "One", "wait 1", "show", "wait 31" }));
        Assert.Equal(5, Application.loadedLevel);
        // An Easy brush paints a 40 x 40 square, 10 points a pixel.
        Assert.Equal(new Dictionary<string, int> { { "One", 16000 }, { "Two", 16000 } }, Scores());
        // The painters keep their depth in front of the canvas.
        Assert.Contains("Painter2 at 2 -2 -1 sound playing", output);
    }

    [Fact]
    public void TopDownHitsTheFirstFighterInRangeAndScoresByDeathOrder()
    {
        // Pad Two walks away, pad One attacks three times, then Two walks back and One attacks
        // three more times. The last survivor scores most.
        List<string> lines = Vote(3).Concat(new[] { "load 6", "wait 2.1", "Two 0 -1", "wait 4", "Two" }).ToList();
        lines.AddRange(Presses("One A", 3));
        lines.AddRange(new[] { "Two 0 1", "wait 4", "Two" });
        lines.AddRange(Presses("One A", 3));
        Run(lines);
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal(new Dictionary<string, int> { { "One", 200 }, { "Two", 100 }, { "Three", 0 } }, Scores());
    }

    [Fact]
    public void SwatterSwatsOneFlyAPressAndAFreshPressOnTheNext()
    {
        // A held from the first fly over the second and past it, let go there, then pressed afresh on
        // the way back onto the second.
        Run(Join(1).Concat(new[] { "load 7", "One A", "wait 0.1", "One A 1 0", "wait 0.9", "One", "wait 0.1",
            "One A -1 0", "wait 0.3" }));
        Assert.Equal(200, Scores()["One"]);
        Assert.Null(GameObject.Find("Fly1"));
        Assert.Null(GameObject.Find("Fly2"));
        Assert.NotNull(GameObject.Find("Fly3"));
        List<GameObject> marks = Engine.Objects.Where(o => o.name == "Mark(Clone)").ToList();
        // Both marks are clones of the hidden template, each placed at y -0.2.
        Assert.Equal(new[] { -0.2f, -0.2f }, marks.Select(o => o.transform.position.y));
        Assert.All(marks, o => Assert.Equal(new Color(1, 0, 0, 1), o.renderer.material.color));
    }

    [Fact]
    public void SoldierLosesItsScriptOnlyToAPlayerEnteringWhileItsPadHoldsA()
    {
        string output = Run(Vote(2).Concat(new[] { "load 6", "wait 2.1", "One 0 1", "wait 1.8", "One 0 -1", "wait 0.6",
            "One A 0 1", "wait 0.6", "One 0 -1", "wait 0.6", "One 0 1", "wait 0.6" }));
        // The soldier must log "collision" exactly twice: once for the entry with A held and once
        // more.
        Assert.Equal(2, Regex.Matches(output, "collision").Count);
        Assert.Null(GameObject.Find("Soldier").GetComponent<SoldierScript>());
    }

    [Fact]
    public void ScoresLabelAndRankTheBarsThenAGoesToSelection()
    {
        // One swats a fly for 100; Two and Three tie at 0 and both take second place.
        string output = Run(Join(3).Concat(new[] { "load 7", "One A", "wait 0.1", "load 5", "wait 1", "show", "One", "wait 11", "show", "One A", "wait 0.1" }));
        List<string> shows = Shows(output);
        Assert.StartsWith("5", shows[0]);
        // Takes the y coordinate after each bar's x from the second show and keeps four
        // characters, so 0.75 reads as "0.75".
        string[] heights = new[] { "b1", "b2", "b3", "b4" }.Select(bar => Regex.Match(shows[1], bar + @" at \S+ (\S+)").Groups[1].Value.Substring(0, 4)).ToArray();
        Assert.Equal(new[] { "1.00", "0.75", "0.75", "0.25" }, heights);
        Assert.Contains("J1Score at 0 0 0 text 100\n", shows[1]);
        Assert.Contains("J3Score at 0 0 0 text 0\n", shows[1]);
        Assert.Contains("J4Score at 0 0 0 text \n", shows[1]);
        Assert.Equal(2, Application.loadedLevel);
    }
}
