using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

// GameManager's statics and the engine live across scenes and tests, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player at the host example: typed commands in, the screens out, and the scene to look at.</summary>
class Session
{
    readonly Host host;

    public Session(int seed = 1, Dictionary<int, int> levelsScore = null)
    {
        GameManager.levelsScore = levelsScore ?? new Dictionary<int, int>();
        GameManager.currentPoints = GameManager.startingPoints;
        GameManager.freeSunTime = true;
        GameManager.sunTimeMode = GameManager.switchedDirections = GameManager.invincible = GameManager.startAgain = GameManager.solarVision = false;
        host = new Host(seed);
    }

    /// <summary>Runs the commands and returns every screen they printed; a script's exception, which the engine logs, fails the test.</summary>
    public string Run(params string[] commands)
    {
        var screens = string.Concat(commands.Select(host.Run));
        Assert.DoesNotContain("error:", screens);
        return screens;
    }

    public static GameObject Find(string name) => Engine.Find(name);
    public static Vector3 PlayerAt => Find("Player").transform.position;
    public static Vector3 StartAt => GameObject.FindGameObjectWithTag("StartTile").transform.position + new Vector3(0, 0.5f, 0);

    /// <summary>The hard path from the start tile to the end tile, read from the scene; it fails where the path breaks.</summary>
    public static List<Vector3> Path()
    {
        var end = GameObject.FindGameObjectWithTag("EndTile").transform.position;
        var tiles = GameObject.FindGameObjectsWithTag("HardTile").Select(g => g.transform.position).Append(end).ToList();
        var path = new List<Vector3> { GameObject.FindGameObjectWithTag("StartTile").transform.position };
        while (!path[^1].Equals(end)) path.Add(tiles.First(t => Vector3.Distance(t, path[^1]) == 1 && !path.Contains(t)));
        return path;
    }

    /// <summary>A soft tile beside the given one.</summary>
    public static GameObject SoftBeside(Vector3 tile) =>
        GameObject.FindGameObjectsWithTag("Tile").First(t => Vector3.Distance(t.transform.position, tile) == 1);

    public static string Key(Vector3 from, Vector3 to) => to.x > from.x ? "D" : to.x < from.x ? "A" : to.z > from.z ? "W" : "S";

    /// <summary>Walks the path from one of its tiles to another with the keys, a step at a time.</summary>
    public string Walk(List<Vector3> path, int from, int to) =>
        string.Concat(Enumerable.Range(from, to - from).Select(i => Run("key " + Key(path[i], path[i + 1]), "wait 1.1")));

    public string Play(int level) => Run("click Level" + level);
}
