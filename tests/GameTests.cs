using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's static scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's jobs on the example's level scene: red at (-1, 0) and blue at (1, 0).
/// </summary>
public class GameTests
{
    private readonly GameObject red;
    private readonly GameObject blue;

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Level.Build(1);
        Engine.Step();
        red = GameObject.Find("Red");
        blue = GameObject.Find("Blue");
    }

    [Fact]
    public void UpMovesRedUpAndBlueDownAndIgnoresInputWhileWalking()
    {
        Level.Move("Up");
        Level.Move("Left");
        Engine.Run(1f);
        Assert.Equal(new Vector3(-1f, 0.5f), red.transform.position);
        Assert.Equal(new Vector3(1f, -0.5f), blue.transform.position);
        Assert.Equal("1", GameObject.Find("MovesNumber").GetComponent<Text>().text);
    }
}
