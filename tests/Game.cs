using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state (GameControllerScript.gcs, PlayerPrefs, ...).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game afresh as the example does: the example's scene, no saved values,
/// one frame run, then the player's typed lines.
/// </summary>
public abstract class Game
{
    protected Game()
    {
        PlayerPrefs.DeleteAll();
        GameControllerScript.gcs = null;
        GameControllerScript.carselect = 0;
        MTSReadXML.ratingpop = null;
        Program.Build();
        Engine.Frame(Program.Step);
    }

    protected static GameControllerScript gc { get { return GameControllerScript.gcs; } }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) {
            Program.Do(line);
        }
    }

    protected static GameObject O(string name)
    {
        return Program.Named(name);
    }

    protected static AudioClip LastPlayed(GameObject owner)
    {
        return owner.GetComponent<AudioSource>().played.LastOrDefault();
    }

    protected static string Playing(GameObject model)
    {
        return model.GetComponent<Animator>().playing;
    }

    protected static bool Near(GameObject moved, string point, float within)
    {
        return Vector3.Distance(moved.transform.position, O(point).transform.position) < within;
    }

    protected static void AssertCab(string name, bool owned)
    {
        Assert.Equal(name, Assert.Single(GameObject.FindGameObjectsWithTag("Cardisplay")).name);
        Assert.Equal(owned, gc.select.activeSelf);
        Assert.Equal(!owned, gc.buy.activeSelf);
    }
}
