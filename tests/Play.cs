using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does: level 0, then the play button for level 1.</summary>
static class Play
{
    public static void Run(int seed = 1)
    {
        Levels.Start(seed);
        Levels.Tap("play");
        Levels.Frame();
    }

    /// <summary>Puts a piece of the level's own kind ahead of Eltevel, as the spawner would.</summary>
    public static GameObject Ahead(GameObject prefab, float z = 3f) =>
        Object.Instantiate(prefab, new Vector3(0, 0, Levels.Lui.transform.position.z + z), Quaternion.identity);

    public static string Text(string name) => Levels.Texts.Find(t => t.gameObject.name == name).text;
    public static bool Shown(string name) => Levels.Shown[name].activeInHierarchy;
}
