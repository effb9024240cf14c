/*
 * Checks the game's HUD in the example scene: the counters shown at start, the side menu and the
 * bag bar sliding in and out, received items flying into the bag, and slots growing, shrinking and
 * being selected. It also checks the close-up panels that the look button opens. The tests drive
 * the scene through the SceneTest helpers and read the results back by hierarchy path and object
 * name. Each bag slot is one child of the bar, so a child's index is its slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
    static Transform bag
    {
        get { return Find(Bag); }
    }

    /// <summary>
    /// A slot with no daoju child makes this throw instead of returning null.
    /// </summary>
    static string Icon(int slot)
    {
        return bag.GetChild(slot).Find("daoju").GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// The first argument is null, so no scene object is named as the source. There is one call per
    /// name, in order, so a repeated name is given twice.
    /// </summary>
    static void Receive(params string[] items)
    {
        foreach (string item in items)
        {
            uiManager.instance.GetItem(null, item);
        }
    }

    [Fact]
    public void StartShowsGoldTipsAndOwnedPagesAndHidesTheMenuOnLevel0()
    {
        Start(() => PlayerPrefs.SetInt("gold", 12));
        // Gold 12 is shown with an X in front. With no tips saved the help button shows 3, and
        // with no pages bought it shows 0.
        Assert.Equal("X12", TextOf("HUD/mask/root/Button_Gold/Text"));
        Assert.Equal("3", TextOf("HUD/Button_help/tips"));
        Assert.Equal("0", TextOf("HUD/Button_buyhelp/count"));
        Assert.False(Active("HUD/time"));
        // Only after a nonzero g1_showDJS value is saved does the time display show.
        Start(() => PlayerPrefs.SetInt("g1_showDJS", 120));
        Assert.True(Active("HUD/time"));
        // The second argument 0 restarts the scene on level 0, where the test expects none of the
        // menu buttons to show.
        Start(null, 0);
        foreach (string path in new[] { "HUD/Button_setting", "HUD/mask/root", "HUD/mask/root2", "HUD/Button_help", "HUD/Button_vedio" })
        {
            Assert.False(Active(path), path);
        }
    }

    [Fact]
    public void SideMenuFoldsAwayAfterAboutOneAndAHalfSecondsOrAtOnceWithShouqi()
    {
        // At 1.2 s the menu is still out at x 0. After another second (2.2 s in all) it has folded
        // to x -550, with root2 at y 388 and the setting button shown.
        ExampleScene.Run(1.2f);
        Assert.Equal(0, Find("HUD/mask/root").localPosition.x);
        Assert.False(Active("HUD/Button_setting"));
        ExampleScene.Run(1f);
        Assert.Equal(-550, Find("HUD/mask/root").localPosition.x);
        Assert.Equal(388, Find("HUD/mask/root2").localPosition.y);
        Assert.True(Active("HUD/Button_setting"));
        Start();
        // The shouqi button folds the menu at once, so 0.6 s is enough.
        Tap("HUD/mask/root/shouqi", 0.6f);
        Assert.Equal(-550, Find("HUD/mask/root").localPosition.x);
        Assert.True(Active("HUD/Button_setting"));
    }

    [Fact]
    public void BagButtonsSlideTheBarInAndOutAndTheLookButtonComesBackWithIt()
    {
        Tap("HUD/beibao");
        Assert.True(Active("HUD/itemRoot"));
        // The bar slides in to x 487.77 and back out to x 641, where it is hidden.
        Assert.Equal(487.77f, Find("HUD/itemRoot").localPosition.x);
        Tap("HUD/itemRoot/huiqu");
        Assert.False(Active("HUD/itemRoot"));
        Assert.Equal(641f, Find("HUD/itemRoot").localPosition.x);
        Tap("puzzle3/btn/1");
        Select("g1_钥匙");
        Tap("HUD/itemRoot/huiqu");
        Assert.False(Active("HUD/look"));
        // The key stays selected while the bar is shut, so reopening the bar brings the look
        // button back as well.
        Tap("HUD/openBeibao");
        Assert.True(Active("HUD/itemRoot"));
        Assert.True(Active("HUD/look"));
    }

    [Fact]
    public void AReceivedItemFliesIntoTheBagWithItsIcon()
    {
        // While the item flies, its clone sits under HUD and the bag is still empty. After another
        // second the clone is gone and the item is in the bag.
        Tap("puzzle1/btn/1", 0.3f);
        Assert.True(Active("HUD/g1录音笔关(Clone)"));
        Assert.Empty(BagItems());
        ExampleScene.Run(1f);
        Assert.Null(Find("HUD/g1录音笔关(Clone)"));
        Assert.Equal(new object[] { "g1录音笔关" }, BagItems());
        Tap("puzzle1/btn/2");
        Tap("puzzle3/btn/1");
        Assert.Equal(new[] { "item1/g1录音笔关", "wpl/g1敲击棍", "default" }, new[] { Icon(0), Icon(1), Icon(2) });
        Assert.Equal("g1_钥匙", bag.GetChild(2).name);
        // The key that was shown in slot 2 is also held by SQLManager, since UseItem finds it.
        Assert.True(SQLManager.GetInstance().UseItem("g1_钥匙"));
    }

    [Fact]
    public void PastSixItemsASlotIsClonedAndTheBarGrows78ARow()
    {
        Receive("a", "b", "c", "d", "e", "f");
        // Six slots of 78 make the bar 468 high. A seventh item clones a slot, giving 7 children
        // and a height of 546.
        Assert.Equal(6 * 78, bag.GetComponent<RectTransform>().sizeDelta.y);
        Receive("g");
        Assert.Equal(7, bag.childCount);
        Assert.Equal("g", bag.GetChild(6).name);
        Assert.Equal(7 * 78, bag.GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void AUsedUpItemLeavesAndTheBarClosesTheGapAndTheLookButtonHides()
    {
        Receive("a", "b", "c");
        // Given with a count of 2, this item needs two deleItem calls to leave the bag.
        uiManager.instance.GetItem(null, "twice", 2);
        Select("b");
        Assert.True(Active("HUD/look"));
        uiManager.instance.deleItem("b");
        Assert.Equal(new object[] { "a", "c", "twice" }, BagItems());
        // The freed slot moves to the end and is named item again, so six slots stay.
        Assert.Equal(new[] { "a", "c", "twice", "item" }, new[] { bag.GetChild(0).name, bag.GetChild(1).name, bag.GetChild(2).name, bag.GetChild(3).name });
        Assert.False(Active("HUD/look"));
        // An unknown name changes nothing. The first call for twice only lowers its count, so it
        // stays listed.
        uiManager.instance.deleItem("unknown");
        uiManager.instance.deleItem("twice");
        Assert.Equal(new object[] { "a", "c", "twice" }, BagItems());
        uiManager.instance.deleItem("twice");
        Assert.Equal(new object[] { "a", "c" }, BagItems());
    }

    [Fact]
    public void PastSixAUsedUpItemTakesItsSlotAway()
    {
        Receive("a", "b", "c", "d", "e", "f", "g");
        uiManager.instance.deleItem("c");
        // Past six, the slot itself goes: 6 children remain and the height falls back to 6 × 78 =
        // 468.
        Assert.Equal(6, bag.childCount);
        Assert.Null(bag.Find("c"));
        Assert.Equal(6 * 78, bag.GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void SelectingAnItemHighlightsItAndShowsItsNameAndAnEmptySlotSelectsNothing()
    {
        Tap("puzzle3/btn/1");
        Select("g1_钥匙");
        Assert.True(Active(Bag + "/g1_钥匙/Image_jihuo"));
        Assert.True(Active("HUD/look"));
        Assert.Equal("g1_钥匙", TextOf("ShowText"));
        Assert.Equal("g1_钥匙", gameSceneManager.instance.GetSelectOBJ().name);
        // Slot 1 is empty, so selecting it clears the selection, the look button and the key's
        // highlight, and lights nothing.
        uiManager.instance.selectItem(bag.GetChild(1));
        Assert.Null(gameSceneManager.instance.GetSelectOBJ());
        Assert.False(Active("HUD/look"));
        Assert.False(Active(Bag + "/g1_钥匙/Image_jihuo"));
        Assert.False(bag.GetChild(1).Find("Image_jihuo").gameObject.activeSelf);
    }

    [Fact]
    public void TheLookButtonOpensOneCloseUpAtATime()
    {
        Tap("puzzle1/btn/2");
        Tap("puzzle3/btn/1");
        Select("g1敲击棍");
        Tap("HUD/look");
        // Each item opens its own close-up clone. The key's close-up is Event_zhi, which shows the
        // item's name.
        Transform closeUp = Find("HUD/Event_g1_敲击棒(Clone)");
        Assert.True(closeUp.gameObject.activeSelf);
        Assert.Equal("g1敲击棍", closeUp.Find("itemName").GetComponent<Text>().text);
        Select("g1_钥匙");
        Tap("HUD/look");
        Assert.True(Active("HUD/Event_zhi(Clone)"));
        Assert.Equal("g1_钥匙", TextOf("HUD/Event_zhi(Clone)"));
        Assert.False(closeUp.gameObject.activeSelf);
        Select("g1敲击棍");
        Tap("HUD/look");
        Assert.True(closeUp.gameObject.activeSelf);
        Assert.False(Active("HUD/Event_zhi(Clone)"));
        // Reopening the stick shows the same clone and adds nothing to it, so it still has one
        // child.
        Assert.Equal(1, closeUp.childCount);
    }

    [Fact]
    public void InitItemRootGivesTheBarThatManyEmptySlots()
    {
        // Eight slots give a height of 8 × 78 = 624, and the added slots are named item(Clone)
        // with their icons hidden.
        uiManager.instance.initItemRoot(8);
        ExampleScene.Run(0.05f);
        Assert.Equal(8, bag.childCount);
        Assert.Equal("item(Clone)", bag.GetChild(7).name);
        Assert.False(bag.GetChild(7).Find("daoju").gameObject.activeSelf);
        Assert.Equal(8 * 78, bag.GetComponent<RectTransform>().sizeDelta.y);
        uiManager.instance.initItemRoot(3);
        ExampleScene.Run(0.05f);
        Assert.Equal(3, bag.childCount);
        // Three slots still leave the bar 6 × 78 high, so the bar never shrinks below six rows.
        Assert.Equal(6 * 78, bag.GetComponent<RectTransform>().sizeDelta.y);
    }
}
