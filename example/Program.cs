// The start: does the host's part. It lays out one level scene, reads typed commands, one a line,
// and shows what the game did. A direction word goes to both characters, "zoom" to the zoom button.
using UnityEngine;
using UnityEngine.UI;

// The level number comes from the first argument, or is 1 without one; int.Parse throws on text
// that is not a whole number.
Level.Build(args.Length > 0 ? int.Parse(args[0]) : 1);
// One frame runs before any input, so every behaviour's Start has already run before the first
// command, for example LevelDisplay filling the LevelNumber label.
Engine.Step();
string command;
// ReadLine gives null at the end of input, which ends the loop and the program.
while ((command = System.Console.ReadLine()) != null)
{
    // Spaces around a word are dropped but case is kept, so only the exact word zoom reaches the
    // zoom button.
    command = command.Trim();
    if (command == "zoom") {
        GameObject.Find("ZoomButtonPanel").GetComponent<ZoomScript>().ZoomClicked();
    }
    else {
        // Any other line, an empty one included, is passed on unchanged as a direction.
        Level.Move(command);
    }
    // Run rounds 4 × 60 to 240 frames of 1/60 s each, and all of them play out before anything is
    // printed.
    Engine.Run(4f);
    // Vector3 prints only x and y, with two decimals, so red at the start shows as (-1.00, 0.00).
    System.Console.WriteLine("Red " + GameObject.Find("Red").transform.position + "  Blue " + GameObject.Find("Blue").transform.position
        + "  Moves " + GameObject.Find("MovesNumber").GetComponent<Text>().text);
    if (command == "zoom") {
        // Child 0 of ZoomButtonPanel is the ZoomIcon object that Level.Build puts there, so its
        // sprite name tells which icon is shown.
        System.Console.WriteLine("Camera " + GameObject.Find("GameCamera").GetComponent<Camera>().orthographicSize
            + "  zoom icon " + GameObject.Find("ZoomButtonPanel").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
    }
    // Find returns only objects that are active in the hierarchy, and Canvas_Overlay is built
    // inactive. So this is null, and the block is skipped, until something activates it.
    GameObject overlay = GameObject.Find("Canvas_Overlay");
    if (overlay) {
        int level = GameObject.Find("OverlayParent").GetComponent<LevelDisplay>().GetLevelNumber();
        System.Console.Write("Stars");
        // Children are walked depth first in the order they were made, so the three stars print in
        // their scene order.
        foreach (SpriteRenderer star in overlay.GetComponentsInChildren<SpriteRenderer>())
        {
            System.Console.Write(" " + star.sprite.name);
        }
        System.Console.WriteLine("  level " + level + ": " + PlayerPrefsManager.GetLevelStatus(level) + "  level " + (level + 1) + ": "
            + PlayerPrefsManager.GetLevelStatus(level + 1) + "  continue level " + PlayerPrefsManager.GetContinueStatus());
    }
}

/// <summary>
/// One level scene as objects, named as the scripts look them up: a cell is 0.5 units.
/// </summary>
public static class Level
{
    /// <summary>
    /// Engine.Reset first empties the previous scene. A second call, as the tests make, therefore
    /// leaves just one set of objects for Find to search.
    /// </summary>
    public static void Build(int levelNumber)
    {
        Engine.Reset();
        // The characters have side 0.4 and the other boxes 0.5. So red and the wall below it touch
        // only while closer than (0.4 + 0.5) / 2 = 0.45, and at the start they are 0.5 apart.
        GameObject red = Box("Red", -1f, 0f, 0.4f);
        red.AddComponent<RedPlayer>();
        red.AddComponent<PlayerMovement>();
        // The star sprites are named so that a star's state can be read back by name.
        PopupController popup = red.AddComponent<PopupController>();
        popup.Star_Grey = new Sprite { name = "Star_Grey" };
        popup.Star_Gold = new Sprite { name = "Star_Gold" };
        Make("RedBody", red).AddComponent<Animator>();
        GameObject blue = Box("Blue", 1f, 0f, 0.4f);
        blue.AddComponent<BluePlayer>();
        blue.AddComponent<PlayerMovement>();
        Make("BlueBody", blue).AddComponent<Animator>();

        Box("Wall", -1f, -0.5f, 0.5f, Make("Obstacles"));
        Box("Key_Red", -1f, 0.5f, 0.5f);
        Box("Key_Blue", 1f, -0.5f, 0.5f);
        Box("Door_Red", -1.5f, 0f, 0.5f);
        Box("Door_Blue", 1.5f, 0f, 0.5f);

        // The HUD, in the scene's zoomed-out layout.
        Make("GameCamera").AddComponent<Camera>().orthographicSize = 3.375f;
        GameObject zoomButtonPanel = Make("ZoomButtonPanel");
        ZoomScript zoom = zoomButtonPanel.AddComponent<ZoomScript>();
        zoom.zoomInIcon = new Sprite { name = "ZoomIn" };
        zoom.zoomOutIcon = new Sprite { name = "ZoomOut" };
        // The icon starts as zoomInIcon, matching the zoomed-out camera size set just above.
        Make("ZoomIcon", zoomButtonPanel).AddComponent<SpriteRenderer>().sprite = zoom.zoomInIcon;
        Make("BackButton", Make("BackButtonPanel"));
        Label("LevelNumber", "", 40);
        Label("LevelText", "Level", 40);
        Label("MovesNumber", "0", 30);
        Label("MovesText", "Moves", 30);

        GameObject overlayParent = Make("OverlayParent");
        GameObject canvas = Make("Canvas_Overlay", overlayParent);
        // It is inactive, so neither it nor anything under it, the stars included, is found by
        // Find or run by the engine until it is activated.
        canvas.SetActive(false);
        GameObject starsPanel = Make("StarsPanel", Make("Window", Make("Popup", canvas)));
        for (int star = 0; star < 3; star++)
        {
            Make("Star", starsPanel).AddComponent<SpriteRenderer>();
        }
        SoundController sound = overlayParent.AddComponent<SoundController>();
        // An AudioSource takes its object's name, so these print as [sound] Footsteps, Bump and
        // KeyPickup.
        sound.footstepsSound = Make("Footsteps", overlayParent).AddComponent<AudioSource>();
        sound.bumpSound = Make("Bump", overlayParent).AddComponent<AudioSource>();
        sound.keySound = Make("KeyPickup", overlayParent).AddComponent<AudioSource>();
        overlayParent.AddComponent<MusicController>().winMusic = Make("WinMusic", overlayParent).AddComponent<AudioSource>();
        overlayParent.AddComponent<DoorController>();
        overlayParent.AddComponent<GlobalControl>();
        overlayParent.AddComponent<MovesDisplay>();
        // The number is set before the first Engine.Step, so Start already sees the chosen level.
        overlayParent.AddComponent<LevelDisplay>().levelNumber = levelNumber;
    }

    /// <summary>
    /// The game's one input reaches red and then blue.
    /// </summary>
    public static void Move(string direction)
    {
        // Red gets the word before blue, and both get it in the same frame.
        GameObject.Find("Red").GetComponent<PlayerMovement>().MovePlayer(direction);
        GameObject.Find("Blue").GetComponent<PlayerMovement>().MovePlayer(direction);
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        return made;
    }

    // A square trigger box of the given side.
    private static GameObject Box(string name, float x, float y, float size, GameObject parent = null)
    {
        GameObject box = Make(name, parent);
        box.transform.position = new Vector3(x, y);
        // Engine.Step counts two boxes as touching while both their x and y distances are under
        // half the sum of their sides.
        box.AddComponent<Collider2D>().size = size;
        return box;
    }

    private static void Label(string name, string text, int fontSize)
    {
        Text label = Make(name).AddComponent<Text>();
        label.text = text;
        label.fontSize = fontSize;
    }
}
