/*
 * Drives the game's scripts through the level scene from Level.Build, stepping the engine's static
 * frame loop and reading back positions, label texts, sound flags, star sprites and saved
 * progress. Each test gets a fresh instance whose constructor clears PlayerPrefs, builds level 1
 * and runs one frame, so every Start has run before the test acts. Inputs go through Level.Move as
 * typed commands do in the example, and Play follows each with 2 s of frames. Finish plays a whole
 * level with a chosen number of wall bumps, which sets the move count that decides the stars.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's static scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's jobs on the example's level scene: red at (-1, 0) and blue at (1, 0), a wall below
/// red, a key above red and below blue, a door left of red and right of blue.
/// </summary>
public class GameTests
{
    private readonly Vector3 redStart = new Vector3(-1f, 0f);
    private readonly Vector3 blueStart = new Vector3(1f, 0f);
    private GameObject red;
    private GameObject blue;

    public GameTests()
    {
        // PlayerPrefs is a static dictionary that lives for the whole run, so without this, saves
        // from one test would carry into the next.
        PlayerPrefs.DeleteAll();
        Build(1);
    }

    private void Build(int level)
    {
        Level.Build(level);
        // One frame lets every Start run, and red and blue are looked up only after the new scene
        // replaces the old one.
        Engine.Step();
        red = GameObject.Find("Red");
        blue = GameObject.Find("Blue");
    }

    // Each input, then time to finish the step.
    private static void Play(params string[] directions)
    {
        foreach (string direction in directions)
        {
            Level.Move(direction);
            // 2 s is 120 frames of 1/60 s.
            Engine.Run(2f);
        }
    }

    // Bumps into the wall, takes the keys and goes through the doors: bumps + 3 moves. Level 1 gives
    // 3 stars up to 10 moves, 2 up to 14 and 1 up to 18.
    private static void Finish(int bumps)
    {
        // Each bump is a Down into the wall and counts as a move. For example, 11 bumps plus the 3
        // moves give 14, which is within the 2-star limit, as the first InlineData row expects.
        for (int bump = 0; bump < bumps; bump++)
        {
            Play("Down");
        }
        Play("Up", "Down", "Left");
        // With the 2 s from Play, this gives 4 s after the last input.
        // KeysOpenTheDoorsThatEndTheLevel shows the overlay is still absent at 2.5 s and present
        // by 3.5 s.
        Engine.Run(2f);
    }

    private static bool Played(string sound)
    {
        // isPlaying is set by Play and cleared only by Stop, so true means the sound started and
        // was not stopped since the scene was built.
        return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying;
    }

    private static string Shown(string label)
    {
        return GameObject.Find(label).GetComponent<Text>().text;
    }

    private static string[] Stars()
    {
        // Find skips inactive objects, so this works only once the overlay has been activated by
        // the end of a level.
        Transform starsPanel = GameObject.Find("StarsPanel").transform;
        return new[] { starsPanel.GetChild(0), starsPanel.GetChild(1), starsPanel.GetChild(2) }
            .Select(star => star.GetComponent<SpriteRenderer>().sprite.name).ToArray();
    }

    private void AssertAtStart()
    {
        Assert.Equal(redStart, red.transform.position);
        Assert.Equal(blueStart, blue.transform.position);
    }

    [Fact]
    public void UpMovesRedUpAndBlueDownAndIgnoresInputWhileWalking()
    {
        Level.Move("Up");
        Level.Move("Left");
        // Left arrives while the Up step is under way, so only Up counts: red ends one cell up,
        // blue one cell down, and the count reads 1.
        Engine.Run(1f);
        Assert.Equal(new Vector3(-1f, 0.5f), red.transform.position);
        Assert.Equal(new Vector3(1f, -0.5f), blue.transform.position);
        Assert.Equal("1", Shown("MovesNumber"));
    }

    [Fact]
    public void WallSendsBothBackWithTheBumpSound()
    {
        // Down walks red into the wall at (-1, -0.5).
        Play("Down");
        AssertAtStart();
        Assert.True(Played("Bump"));
        Assert.Equal("1", Shown("MovesNumber"));
    }

    [Fact]
    public void KeysOpenTheDoorsThatEndTheLevel()
    {
        // Both characters bump into a locked door in the same step and each returns once.
        System.IO.StringWriter printed = new System.IO.StringWriter();
        // Console output is captured so that each [sound] line that AudioSource.Play prints can be
        // counted.
        System.Console.SetOut(printed);
        Play("Left");
        AssertAtStart();
        Assert.Single(printed.ToString().Split('\n'), line => line == "[sound] Bump");
        Play("Up");
        Assert.Null(GameObject.Find("Key_Red"));
        Assert.Null(GameObject.Find("Key_Blue"));
        Assert.True(Played("KeyPickup"));
        Play("Down");
        // Level.Move and Run are used instead of Play so the overlay can be checked at 2.5 s,
        // before it appears, and again at 3.5 s.
        Level.Move("Left");
        Engine.Run(2.5f);
        Assert.Null(GameObject.Find("Canvas_Overlay"));
        Engine.Run(1f);
        Assert.True(Played("WinMusic"));
        Assert.Null(GameObject.Find("Obstacles"));
        Assert.NotNull(GameObject.Find("Canvas_Overlay"));
        Assert.Equal(new[] { "Star_Gold", "Star_Gold", "Star_Gold" }, Stars());
        Assert.Equal(3, PlayerPrefsManager.GetLevelStatus(1));
        Assert.Equal(0, PlayerPrefsManager.GetLevelStatus(2));
        // The continue level moves on to the next level, 2.
        Assert.Equal(2, PlayerPrefsManager.GetContinueStatus());
        // After the level ends, input moves nobody: both characters stay on the door cells at x =
        // -1.5 and 1.5.
        Play("Right");
        Assert.Equal(new Vector3(-1.5f, 0f), red.transform.position);
        Assert.Equal(new Vector3(1.5f, 0f), blue.transform.position);
    }

    [Fact]
    public void ZoomSwitchesBetweenTheTwoLayouts()
    {
        ZoomScript zoom = GameObject.Find("ZoomButtonPanel").GetComponent<ZoomScript>();
        Camera camera = GameObject.Find("GameCamera").GetComponent<Camera>();
        SpriteRenderer icon = GameObject.Find("ZoomIcon").GetComponent<SpriteRenderer>();
        string[] labels = { "LevelNumber", "LevelText", "MovesNumber", "MovesText" };
        // The first click switches to the zoomed-in layout and the second switches back to the
        // sizes Level.Build set.
        zoom.ZoomClicked();
        Assert.Equal(2.75f, camera.orthographicSize);
        Assert.Same(zoom.zoomOutIcon, icon.sprite);
        Assert.All(labels, label => Assert.Equal(20, GameObject.Find(label).GetComponent<Text>().fontSize));
        zoom.ZoomClicked();
        Assert.Equal(3.375f, camera.orthographicSize);
        Assert.Same(zoom.zoomInIcon, icon.sprite);
        Assert.Equal(new[] { 40, 40, 30, 30 }, labels.Select(label => GameObject.Find(label).GetComponent<Text>().fontSize));
    }

    [Fact]
    public void ProgressAndSettingsAreSavedWithDefaults()
    {
        // With nothing saved, level 1 reads 0, level 2 reads -1 and the continue level reads 1.
        Assert.Equal(1, PlayerPrefsManager.GetContinueStatus());
        Assert.Equal(0, PlayerPrefsManager.GetLevelStatus(1));
        Assert.Equal(-1, PlayerPrefsManager.GetLevelStatus(2));
        Assert.Equal("ON", PlayerPrefsManager.GetSoundStatus());
        Assert.Equal("ON", PlayerPrefsManager.GetMusicStatus());
        PlayerPrefsManager.SetContinueStatus(4);
        PlayerPrefsManager.SetLevelStatus(2, 3);
        PlayerPrefsManager.SetSoundStatus(false);
        PlayerPrefsManager.SetMusicStatus(false);
        Assert.Equal(4, PlayerPrefsManager.GetContinueStatus());
        Assert.Equal(3, PlayerPrefsManager.GetLevelStatus(2));
        Assert.Equal("OFF", PlayerPrefsManager.GetSoundStatus());
        Assert.Equal("OFF", PlayerPrefsManager.GetMusicStatus());
        PlayerPrefsManager.SetSoundStatus(true);
        PlayerPrefsManager.SetMusicStatus(true);
        Assert.Equal("ON", PlayerPrefsManager.GetSoundStatus());
        Assert.Equal("ON", PlayerPrefsManager.GetMusicStatus());
    }

    /// <summary>
    /// The bumps give 14, 18 and 19 moves: at most 14 gives 2 stars, at most 18 gives 1, and beyond
    /// that gives 0.
    /// </summary>
    [Theory]
    [InlineData(11, 2, "Star_Gold", "Star_Gold", "Star_Grey")]
    [InlineData(15, 1, "Star_Gold", "Star_Grey", "Star_Grey")]
    [InlineData(16, 0, "Star_Grey", "Star_Grey", "Star_Grey")]
    public void MoreMovesThanTheLimitGiveFewerStars(int bumps, int stars, params string[] sprites)
    {
        Finish(bumps);
        Assert.Equal(stars, PlayerPrefsManager.GetLevelStatus(1));
        Assert.Equal(sprites, Stars());
    }

    [Fact]
    public void LastLevelSavesItsStarsOnly()
    {
        // Level 10 is the last, so finishing it saves 3 stars but leaves level 11 at -1 and the
        // continue level at its default of 1.
        Build(10);
        Finish(0);
        Assert.Equal(3, PlayerPrefsManager.GetLevelStatus(10));
        Assert.Equal(-1, PlayerPrefsManager.GetLevelStatus(11));
        Assert.Equal(1, PlayerPrefsManager.GetContinueStatus());
    }

    [Fact]
    public void BestScoreIsKept()
    {
        // Finishing level 1 unlocks level 2 with status 0, which must not replace the 2 set here.
        PlayerPrefsManager.SetLevelStatus(2, 2);
        Finish(0);
        Assert.Equal(2, PlayerPrefsManager.GetLevelStatus(2));
        Build(1);
        // 8 bumps make 11 moves, worth 2 stars, yet the earlier 3 stay saved.
        Finish(8);
        Assert.Equal(3, PlayerPrefsManager.GetLevelStatus(1));
    }

    [Fact]
    public void SavesOutsideTheBoundsAreIgnored()
    {
        // Each of these calls is out of range: continue levels 0 and 11, levels 0 and 11, statuses
        // 4 and -2, and -1 on level 1. The asserts below expect the defaults to remain.
        PlayerPrefsManager.SetContinueStatus(0);
        PlayerPrefsManager.SetContinueStatus(11);
        PlayerPrefsManager.SetLevelStatus(0, 1);
        PlayerPrefsManager.SetLevelStatus(11, 1);
        PlayerPrefsManager.SetLevelStatus(2, 4);
        PlayerPrefsManager.SetLevelStatus(2, -2);
        PlayerPrefsManager.SetLevelStatus(1, -1);
        Assert.Equal(1, PlayerPrefsManager.GetContinueStatus());
        Assert.Equal(-1, PlayerPrefsManager.GetLevelStatus(0));
        Assert.Equal(-1, PlayerPrefsManager.GetLevelStatus(11));
        Assert.Equal(-1, PlayerPrefsManager.GetLevelStatus(2));
        Assert.Equal(0, PlayerPrefsManager.GetLevelStatus(1));
    }

    [Fact]
    public void SoundAndMusicOffPlayNothing()
    {
        // With both settings OFF, the bump, key and win sounds must never start.
        PlayerPrefsManager.SetSoundStatus(false);
        PlayerPrefsManager.SetMusicStatus(false);
        Play("Down");
        Assert.False(Played("Bump"));
        Finish(0);
        Assert.False(Played("KeyPickup"));
        Assert.False(Played("WinMusic"));
    }

    [Fact]
    public void UnknownDirectionMovesNobody()
    {
        // A word that is not a direction leaves both characters where they are.
        Play("Jump");
        AssertAtStart();
    }
}
