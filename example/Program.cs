// The start: does the engine's part for the scripts, on the stand-in engine in stubs/. It builds each
// level in code with blank placeholder art, runs frames of 0.02 s and takes pad input from typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Hosts the game scripts. Run owns the input loop, Engine.Load calls back into Build to create
/// each level's objects, and Show prints what the scripts left in the scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each Engine.Frame moves Time.time on by this much, so "wait 1.5" runs Math.Round(1.5 / 0.02)
    /// = 75 frames, and a wait under 0.01 s runs none.
    /// </summary>
    const float Step = 0.02f;
    /// <summary>
    /// One colour per pad index, used as the paint target and the swatter colour. Pad One gets (1,
    /// 0, 0, 1), which the swatter test expects on its marks.
    /// </summary>
    static readonly Color[] colours = { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1) };

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Starts at level 0 with four pads connected and reads lines until input ends: a pad line
    /// such as "One A Start 0.5 -1", "wait 1.5", "load 8" or "show".
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // With the invariant culture, float.Parse reads "0.5" and Show prints "0.75" with a dot on
        // every machine, and the tests match those exact strings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset must come first because it empties the world and sets the clock. The builder
        // prints "level N" before it builds, and the tests split and count the output on that
        // line.
        Engine.Reset(Step, level => { output.WriteLine("level " + level); Build(level); }, output);
        // All four pads start connected with nothing held, before level 0's scripts first read
        // them.
        for (int i = 0; i < 4; i++)
            GamePad.SetState((PlayerIndex)i, new GamePadState { IsConnected = true });
        // Load builds level 0 and sends OnLevelWasLoaded, but Start is sent only on the first
        // Engine.Frame, which comes from the first wait line.
        Engine.Load(0);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, so a blank line has zero words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            PlayerIndex pad;
            if (words.Length == 0)
                continue;
            // Only "wait" advances time. The other lines act between frames.
            if (words[0] == "wait")
                for (int i = (int)Math.Round(float.Parse(words[1]) / Step); i > 0; i--) Engine.Frame();
            else if (words[0] == "load")
                Engine.Load(int.Parse(words[1]));
            else if (words[0] == "show")
                Show(output);
            else if (Enum.TryParse(words[0], out pad))
                GamePad.SetState(pad, Pad(words));
            else
                output.WriteLine("unknown line: " + line);
        }
    }

    // The named buttons are held, and the first two numbers are the left stick's x and y.
    static GamePadState Pad(string[] words)
    {
        // The state starts empty on each line, so every button not named is Released and the stick
        // sits at 0 0.
        GamePadState state = new GamePadState { IsConnected = true };
        int stick = 0;
        // The range skips the pad name in words[0].
        foreach (string word in words[1..])
        {
            float value;
            switch (word)
            {
                case "A": state.Buttons.A = ButtonState.Pressed; break;
                case "B": state.Buttons.B = ButtonState.Pressed; break;
                case "X": state.Buttons.X = ButtonState.Pressed; break;
                case "Y": state.Buttons.Y = ButtonState.Pressed; break;
                case "Start": state.Buttons.Start = ButtonState.Pressed; break;
                case "Left": state.DPad.Left = ButtonState.Pressed; break;
                case "Right": state.DPad.Right = ButtonState.Pressed; break;
                default:
                    // Any word that is not a button name must be a number, or float.Parse throws
                    // and ends Run. "One A 1 0" holds A and sets X to 1 and Y to 0. A third number
                    // overwrites Y, because stick is already past 0.
                    value = float.Parse(word);
                    if (stick++ == 0) state.ThumbSticks.Left.X = value;
                    else state.ThumbSticks.Left.Y = value;
                    break;
            }
        }
        return state;
    }

    /// <summary>
    /// Prints the level, then one line per active object with its optional parts in a fixed order.
    /// The tests match whole lines such as "FadeScreen at 0 0 0 inset 1024x768 alpha 0".
    /// </summary>
    static void Show(TextWriter output)
    {
        output.WriteLine("level " + Application.loadedLevel);
        foreach (GameObject o in Engine.Objects)
        {
            // Inactive objects are left out, such as the hidden Mark template of level 7.
            if (!o.activeInHierarchy)
                continue;
            Vector3 p = o.transform.position;
            string s = o.name + " at " + p.x + " " + p.y + " " + p.z;
            GUIText text = o.GetComponent<GUIText>();
            GUITexture gt = o.GetComponent<GUITexture>();
            AudioSource audio = o.GetComponent<AudioSource>();
            Renderer r = o.GetComponent<Renderer>();
            // These checks use the engine's bool conversion, so a missing component adds nothing
            // to the line.
            if (text) s += " text " + text.text;
            if (gt) s += " inset " + gt.pixelInset.width + "x" + gt.pixelInset.height + " alpha " + gt.color.a;
            if (audio && audio.isPlaying) s += " sound playing";
            if (r && r.material.mainTexture is MovieTexture movie && movie.isPlaying) s += " movie playing";
            if (r) s += " colour " + r.material.color.r + " " + r.material.color.g + " " + r.material.color.b;
            output.WriteLine(s);
        }
        // Level 0 builds the only GameManager, and no later level builds another, so this line
        // needs that object to outlive the level loads.
        foreach (PlayerInfo player in GameObject.Find("GameManager").GetComponent<GameManager>().getPlayers())
            output.WriteLine("player " + player.Index + " score " + player.Score);
    }

    /// <summary>
    /// Makes a named object at (x, y, z) and attaches one T, which gets Awake on attach. The
    /// component is returned, so callers set its fields or reach its gameObject to add more.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Engine.Load calls this after the old objects are destroyed. Levels without a case, such as
    /// 1, build nothing and keep only the surviving objects.
    /// </summary>
    static void Build(int level)
    {
        // One list is shared by the case that runs. A manager may receive it before the loop fills
        // it, as in case 6, and still sees every object added later.
        List<GameObject> players = new List<GameObject>();
        switch (level)
        {
            case 0: // splash
                // The minigame pool holds the level numbers of paint (4) and top-down (6).
                Add<GameManager>("GameManager")._games = new List<int> { 4, 6 };
                Add<ThemePlayer>("Theme").gameObject.AddComponent<AudioSource>();
                GUITexture fade = Add<GUITexture>("FadeScreen");
                // The fade covers the full 1024-pixel width with opaque black, and the splash test
                // expects it at alpha 0 after 1.5 s.
                fade.pixelInset = new Rect(0, 0, Screen.width, 768);
                fade.color = new Color(0, 0, 0, 1);
                fade.gameObject.AddComponent<Fade_Animation>();
                Add<SplashScreenBehaviour>("Splash").SplashScreenTimer = 2;
                // The Movie object's renderer gets a MovieTexture, and the splash test checks that
                // it is playing after the first frames.
                Add<Renderer>("Movie").gameObject.AddComponent<MovieTexturePlayer>().texture = new MovieTexture();
                Add<GUITexture>("Background").gameObject.AddComponent<ResolutionAdapter>();
                break;
            case 2: // player selection
                GUIText prompt = Add<GUIText>("Press Start");
                prompt.text = "Press Start";
                for (int i = 0; i < 4; i++)
                {
                    // Slots are spaced 3 units apart on x, so Slot1 is at 0 and Slot4 at 9.
                    PlayerSelection slot = Add<PlayerSelection>("Slot" + (i + 1), 3 * i);
                    slot.index = (PlayerIndex)i;
                    // Three blank 1x1 frames for the slot's AnimationSprite, which needs the
                    // renderer added below.
                    slot.gameObject.AddComponent<AnimationSprite>().frames = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
                    slot.gameObject.AddComponent<Renderer>();
                    slot.gameObject.AddComponent<AudioSource>();
                    players.Add(slot.gameObject);
                }
                SelectionPlayerManager selection = Add<SelectionPlayerManager>("SelectionPlayerManager");
                selection.start = prompt.gameObject;
                selection._players = players;
                Add<SelectionPlayerScene>("SelectionPlayerScene");
                break;
            case 3: // vote
                for (int i = 0; i < 4; i++)
                {
                    PlayerModeselection vote = Add<PlayerModeselection>("Vote" + (i + 1), 3 * i);
                    vote.index = (PlayerIndex)i;
                    vote.nbGame = vote.gameObject.AddComponent<GUIText>();
                }
                break;
            case 4: // paint
                Add<MiniGameDoor>("Door");
                // With a scale of 8 x 8 x 1 at z 5, the canvas box spans -4 to 4 on x and y and
                // 4.5 to 5.5 on z, behind the painters at z -1.
                Renderer canvas = Add<Renderer>("Canvas", 0, 0, 5);
                canvas.transform.localScale = new Vector3(8, 8, 1);
                canvas.material.mainTexture = new Texture2D(128, 128);
                canvas.gameObject.AddComponent<Collider>();
                for (int i = 0; i < 4; i++)
                {
                    // Painters stand on the corners at z -1: i = 1 gives (2, -2, -1), the position
                    // the paint test matches.
                    PaintController painter = Add<PaintController>("Painter" + (i + 1), i % 2 == 0 ? -2 : 2, i < 2 ? -2 : 2, -1);
                    painter.index = (PlayerIndex)i;
                    painter.target = colours[i];
                    painter.gameObject.AddComponent<AudioSource>();
                    players.Add(painter.gameObject);
                }
                Add<PaintManager>("PaintManager")._players = players;
                break;
            case 5: // scores
                ScoreManager scores = Add<ScoreManager>("ScoreManager");
                scores.b1 = new GameObject("b1");
                scores.b2 = new GameObject("b2");
                scores.b3 = new GameObject("b3");
                scores.b4 = new GameObject("b4");
                scores.J1Score = Add<GUIText>("J1Score");
                scores.J2Score = Add<GUIText>("J2Score");
                scores.J3Score = Add<GUIText>("J3Score");
                scores.J4Score = Add<GUIText>("J4Score");
                // Bar heights by rank. The scores test expects b1 to b4 at 1.00, 0.75, 0.75, 0.25
                // when two players tie for second.
                scores.first = 1.0f;
                scores.second = 0.75f;
                scores.third = 0.5f;
                scores.last = 0.25f;
                break;
            case 6: // top-down
                MiniGameDoor door = Add<MiniGameDoor>("Door");
                TopDownManager fight = Add<TopDownManager>("TopDownManager");
                fight.gameObject.AddComponent<AudioSource>();
                fight.door = door.gameObject;
                // The list is assigned while still empty, and the loop below fills the same list
                // object.
                fight._players = players;
                fight.speed = 5;
                fight.cooldownAttack = 0.5f;
                for (int i = 0; i < 4; i++)
                {
                    // i = 0 stands at (-3, 0, -3), i = 1 at (3, 0, -3), i = 2 at (-3, 0, 3) and i
                    // = 3 at (3, 0, 3).
                    TopDownController fighter = Add<TopDownController>("Fighter" + (i + 1), i % 2 == 0 ? -3 : 3, 0, i < 2 ? -3 : 3);
                    fighter.index = (PlayerIndex)i;
                    fighter.gameObject.tag = "Player";
                    fighter.gameObject.AddComponent<Collider>();
                    players.Add(fighter.gameObject);
                }
                // The soldier's unit box at (-3, 0, 6) lies on pad One's path when it walks along
                // +z from (-3, 0, -3).
                Add<SoldierScript>("Soldier", -3, 0, 6).gameObject.AddComponent<Collider>();
                break;
            case 7: // fly swatter
                Renderer mark = Add<Renderer>("Mark");
                // The mark is kept inactive as a template, so Show and Find skip it, while
                // Instantiate's copies start active.
                mark.gameObject.SetActive(false);
                for (int i = 0; i < 4; i++)
                {
                    // Swatters line up on z at 0, 3 and 6, and the flies below line up on x at 0,
                    // 3 and 6, all with unit boxes.
                    MoveTapette swatter = Add<MoveTapette>("Swatter" + (i + 1), 0, 0, 3 * i);
                    swatter.index = (PlayerIndex)i;
                    swatter.speed = 5;
                    swatter.trace = mark.gameObject;
                    swatter.gameObject.AddComponent<Renderer>().material.color = colours[i];
                    swatter.gameObject.AddComponent<Collider>();
                    swatter.gameObject.AddComponent<AudioSource>();
                }
                for (int i = 0; i < 3; i++)
                    Add<Collider>("Fly" + (i + 1), 3 * i).gameObject.tag = "Mouche";
                break;
            case 8: // options
                Add<OptionManager>("OptionManager");
                break;
        }
    }
}
