/*
 * Checks the item-slot puzzles: taking items from slots into the bag, putting selected items back
 * and solving, and the events for an empty or wrong item. It also checks the lock and door objects
 * switched on a solve, and options such as animPut, OverCanOP and 不销毁道具. Saved returns a puzzle's
 * layout as item names per slot joined by commas, with null for an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : SceneTest
{
    putItem_op_canGet1 puzzle1
    {
        get { return Find("puzzle1").GetComponent<putItem_op_canGet1>(); }
    }

    // Takes both items out of puzzle 1 and puts them back the right way round; the last tap runs seconds.
    void SolvePuzzle1(float seconds)
    {
        Tap("puzzle1/btn/1");
        Tap("puzzle1/btn/2");
        Assert.Equal(new object[] { "g1录音笔关", "g1敲击棍" }, BagItems());
        // Puzzle 1 starts with the recorder in slot 1 and the stick in slot 2. The solution swaps
        // them, and the door stays shut after only the first put.
        Select("g1敲击棍");
        Tap("puzzle1/btn/1");
        Assert.False(Active("puzzle1/door"));
        Select("g1录音笔关");
        Tap("puzzle1/btn/2", seconds);
    }

    [Fact]
    public void Puzzle1IsSolvedByTheRightItemsInTheRightSlotsAndOpensItsObjects()
    {
        SolvePuzzle1(1.2f);
        Assert.True(Active("puzzle1/door"));
        Assert.False(Active("puzzle1/lock"));
        Assert.True(Active("puzzle1/itemRoot/1/g1敲击棍"));
        Assert.Empty(BagItems());
        Assert.Null(gameSceneManager.instance.GetSelectOBJ());
        // The solve empties the bag, clears the selection and saves the swapped layout.
        Assert.Equal("g1敲击棍,g1录音笔关", Saved("1"));
    }

    [Fact]
    public void StartRestoresTheSavedLayoutElseDefValue()
    {
        Assert.True(Active("puzzle1/itemRoot/1/g1录音笔关"));
        Assert.True(Active("puzzle1/itemRoot/2/g1敲击棍"));
        Tap("puzzle1/btn/1");
        // After slot 1 is taken the saved layout is "null,g1敲击棍", and a restart restores that
        // rather than the starting layout.
        Assert.Equal("null,g1敲击棍", Saved("1"));
        Start();
        Assert.False(Active("puzzle1/itemRoot/1"));
        Assert.True(Active("puzzle1/itemRoot/2/g1敲击棍"));
    }

    [Fact]
    public void NoOrWrongItemCallsClickEventAndGetCanOpOffCallsCantOPEvent()
    {
        int clicks = 0, refusals = 0;
        puzzle1.clickEvent += () => clicks++;
        puzzle1.cantOPEvent += () => refusals++;
        Tap("puzzle1/btn/1");
        Tap("puzzle1/btn/1");
        // The first tap takes the item. The second finds an empty slot and nothing selected, so
        // clickEvent fires once.
        Assert.Equal(1, clicks);
        Tap("puzzle3/btn/1");
        Select("g1_钥匙");
        Tap("puzzle1/btn/1");
        // A wrong item (the key) fires clickEvent again, bringing it to 2.
        Assert.Equal(2, clicks);
        Select("g1录音笔关");
        puzzle1.canOP = false;
        Tap("puzzle1/btn/1");
        // With canOP off, even the right item is refused: cantOPEvent fires once and the slot
        // stays empty.
        Assert.Equal(1, refusals);
        Assert.False(Active("puzzle1/itemRoot/1"));
        // An item named in useItems that the slot holds no child for is a wrong item too.
        Find("puzzle3").GetComponent<putItem_op_canGet_反复操作>().useItems = "g1_钥匙,g1录音笔关";
        Tap("puzzle3/btn/1");
        // The recorder is still selected and puzzle 3's slot holds no child for it, so the slot
        // stays empty and both items stay in the bag.
        Assert.False(Active("puzzle3/itemRoot/1"));
        Assert.Equal(new object[] { "g1录音笔关", "g1_钥匙" }, BagItems());
    }

    [Fact]
    public void SolvedPuzzle1IgnoresTapsUnlessOverCanOP()
    {
        SolvePuzzle1(1.2f);
        // Once solved, a tap takes nothing until OverCanOP is set.
        Tap("puzzle1/btn/1");
        Assert.True(Active("puzzle1/itemRoot/1"));
        puzzle1.OverCanOP = true;
        Tap("puzzle1/btn/1");
        Assert.False(Active("puzzle1/itemRoot/1"));
        Assert.Equal("null,g1录音笔关", Saved("1"));
    }

    [Fact]
    public void AnimPutPopsTheItemInAndTheSolveWaitsAThirdOfASecond()
    {
        puzzle1.animPut = true;
        SolvePuzzle1(0.1f);
        Transform item = Find("puzzle1/itemRoot/2/g1录音笔关");
        // 0.1 s after the last put, scale and alpha are midway and the door is still shut. After
        // another 0.3 s (0.4 s in all) both are 1 and the door is open.
        Assert.InRange(item.localScale.x, 0.01f, 0.99f);
        Assert.InRange(item.GetComponent<Image>().color.a, 0.01f, 0.99f);
        Assert.False(Active("puzzle1/door"));
        ExampleScene.Run(0.3f);
        Assert.Equal(1f, item.localScale.x);
        Assert.Equal(1f, item.GetComponent<Image>().color.a);
        Assert.True(Active("puzzle1/door"));
    }

    [Fact]
    public void TapsWithinAThirdOfASecondAreIgnored()
    {
        Tap("puzzle1/btn/1", 0.1f);
        // This tap comes a tenth of a second after the first and is ignored. The next comes 0.3 s
        // later still and takes the item.
        Tap("puzzle1/btn/2", 0.3f);
        Assert.True(Active("puzzle1/itemRoot/2"));
        Tap("puzzle1/btn/2");
        Assert.False(Active("puzzle1/itemRoot/2"));
    }

    [Fact]
    public void 不销毁道具KeepsThePutItemInTheBag()
    {
        puzzle1.不销毁道具 = true;
        Tap("puzzle1/btn/1");
        Select("g1录音笔关");
        Tap("puzzle1/btn/1");
        // With 不销毁道具 set, the put item shows in the slot and also stays in the bag.
        Assert.True(Active("puzzle1/itemRoot/1/g1录音笔关"));
        Assert.Equal(new object[] { "g1录音笔关" }, BagItems());
    }

    [Fact]
    public void Puzzle2FliesTheItemsImageTurnsTheHelpToPage10AndLocksForGoodOnceSolved()
    {
        Tap("puzzle2/btn/1", 0.2f);
        // Taking from puzzle 2 flies an image clone under HUD.
        Assert.True(Active("HUD/image(Clone)"));
        ExampleScene.Run(1f);
        Tap("puzzle2/btn/2");
        Select("g1_齿轮");
        Tap("puzzle2/btn/1");
        // Putting the gear into slot 1 turns the help to page 10.
        Assert.Equal(10, helpPanel.getCurPage());
        Select("g1_铜币");
        Tap("puzzle2/btn/2");
        Assert.True(Active("puzzle2/door"));
        Assert.False(Active("puzzle2/lock"));
        Tap("puzzle2/btn/1");
        // After the solve a tap leaves the gear in place, and the saved layout is "g1_齿轮,g1_铜币".
        Assert.True(Active("puzzle2/itemRoot/1/g1_齿轮"));
        Assert.Equal("g1_齿轮,g1_铜币", Saved("2"));
    }

    [Fact]
    public void Puzzle3OpensThePutListsWhileTheItemIsInElseTheTakeLists()
    {
        Tap("puzzle3/btn/1");
        // Puzzle 3 starts holding the key. Taking it shows the lock, hides the door and saves
        // null, while putting it back does the reverse.
        Assert.True(Active("puzzle3/lock"));
        Assert.False(Active("puzzle3/door"));
        Assert.Equal("null", Saved("3"));
        Select("g1_钥匙");
        Tap("puzzle3/btn/1");
        Assert.True(Active("puzzle3/door"));
        Assert.False(Active("puzzle3/lock"));
        Assert.Equal("g1_钥匙", Saved("3"));
        Assert.Empty(BagItems());
        Tap("puzzle3/btn/1");
        // Taking the key again shows the lock once more.
        Assert.True(Active("puzzle3/lock"));
    }
}
