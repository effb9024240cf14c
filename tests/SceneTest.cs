using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's scene and the game's singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in the example's scene on a new save folder.
/// </summary>
public abstract class SceneTest
{
    protected const string Bag = "HUD/itemRoot/root/Viewport/root";
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "escape-room-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Start();
    }

    // A new scene on the same save folder; seed writes the saved prefs before anything wakes.
    protected void Start(Action seed = null, int level = 1)
    {
        Host.UnloadScene();
        GameManager.cur_level = level;
        if (seed != null)
        {
            seed();
        }
        ExampleScene.Build(dataPath, level);
        ExampleScene.Run(0.1f);
    }

    protected static Transform Find(string path)
    {
        return ExampleScene.root.Find(path);
    }

    protected static bool Active(string path)
    {
        return Find(path).gameObject.activeSelf;
    }

    protected static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static object[] BagItems()
    {
        return uiManager.instance.itemListName.ToArray();
    }

    protected static string Saved(string puzzleIndex)
    {
        return SQLManager.GetInstance().GetPutItemState_canGet(puzzleIndex, 1, "room1", "nothing saved");
    }

    protected static void Tap(string path, float seconds = 1.2f)
    {
        Assert.True(ExampleScene.Tap(path), "tap refused: " + path);
        ExampleScene.Run(seconds);
    }

    // Opens the bag bar when it is closed and taps the item's slot.
    protected static void Select(string item)
    {
        if (!Active("HUD/itemRoot"))
        {
            Tap("HUD/beibao");
        }
        Tap(Bag + "/" + item);
    }
}
