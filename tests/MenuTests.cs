/*
 * Checks the HUD's buttons: help pages and tips, the store and other panels, going home, the rate
 * and more-games links, the paid ad removal and the view of bought pages. Count tallies panels by
 * exact name among the active direct children of HUD. Each opened clone therefore counts once, and
 * inactive or nested ones don't count.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    static int Count(string panel)
    {
        int count = 0;
        Transform hud = Find("HUD");
        for (int i = 0; i < hud.childCount; i++)
        {
            if (hud.GetChild(i).name == panel && hud.GetChild(i).gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }

    [Fact]
    public void HelpOpensAtTheCurrentPageAndANewPageCostsOneTip()
    {
        Tap("HUD/Button_help");
        // The first help opens at page 1 and spends a tip (3 to 2), so one page is now bought.
        Assert.Equal("1", TextOf("HUD/helpPanel(Clone)"));
        Assert.Equal("2", TextOf("HUD/Button_help/tips"));
        Assert.Equal("1", TextOf("HUD/Button_buyhelp/count"));
        Tap("HUD/Button_help");
        // A second tap opens another panel for the same page, and costs no further tip.
        Assert.Equal(2, Count("helpPanel(Clone)"));
        Assert.Equal("2", TextOf("HUD/Button_help/tips"));
    }

    [Fact]
    public void WithNoTipsHelpOpensTheStoreAndPagesBeforeTheCurrentOneAreOwned()
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("tips", 0);
            helpPanel.changeCurPage(4);
        });
        // With the current page at 4, pages 1 to 3 count as bought, so the count shows 3.
        Assert.Equal("3", TextOf("HUD/Button_buyhelp/count"));
        Tap("HUD/Button_help");
        Assert.Equal(1, Count("storePanel(Clone)"));
        Assert.Equal(0, Count("helpPanel(Clone)"));
    }

    [Fact]
    public void HomeGoesToTheOfficeThroughTheLoadingScene()
    {
        foreach (string home in new[] { "HUD/mask/root/Button_home", "HUD/go_homeBtn" })
        {
            // The scene is restarted each time, so both home buttons are checked from the same
            // state. Each sets level 122 and office as the target, and goes there through the
            // loading scene.
            Start();
            Tap(home);
            Assert.Equal(122, GameManager.cur_level);
            Assert.Equal("office", GameManager.wantGoToSceneName);
            Assert.Equal("loading", Application.loadedLevelName);
        }
    }

    [Fact]
    public void RateAndMoreGamesOpenTheStorePagesAndRateKeepsTheMenuOpen()
    {
        Tap("HUD/mask/root/Button_dianzan");
        Assert.Equal("market://details?id=com.example.escaperoom", Application.openedURL);
        ExampleScene.Run(0.5f);
        // Half a second after rate, the menu is still out at x 0.
        Assert.Equal(0, Find("HUD/mask/root").localPosition.x);
        Tap("HUD/mask/root2/more_game");
        Assert.Equal("market://search?q=pub:ExampleStudio", Application.openedURL);
    }

    [Fact]
    public void StoreButtonsOpenTheStore()
    {
        foreach (string button in new[] { "HUD/mask/root/Button_removeAD", "HUD/btn_store", "HUD/mask/root/Button_Gold" })
        {
            Tap(button);
        }
        // Each of the three taps opens its own store panel.
        Assert.Equal(3, Count("storePanel(Clone)"));
    }

    [Fact]
    public void RemoveAdChangesNothingUnpaidAndHidesItsButtonOncePaid()
    {
        Tap("HUD/Button_removeAD");
        Assert.True(Active("HUD/Button_removeAD"));
        Assert.Equal(0, PlayerPrefs.GetInt("removeAD", 0));
        // The paid answer is reset in finally, so a failing tap can't carry it into later tests.
        Billing.AnswerPaidInTests(true);
        try
        {
            Tap("HUD/Button_removeAD");
        }
        finally
        {
            Billing.AnswerPaidInTests(false);
        }
        Assert.False(Active("HUD/Button_removeAD"));
        Assert.Equal(1, PlayerPrefs.GetInt("removeAD", 0));
    }

    [Fact]
    public void PanelButtonsOpenTheirPanelsAndTaskSwapsItsBadge()
    {
        ExampleScene.Run(1f);
        foreach (string button in new[] { "HUD/mask/root2/Button_voice", "HUD/Button_setting", "HUD/Button_vedio/Button", "HUD/mask/root2/chenjiu", "HUD/Button_task" })
        {
            Tap(button);
        }
        foreach (string panel in new[] { "voicePanel", "setingPanel", "ADPanel", "CJPanel", "taskPanel" })
        {
            Assert.Equal(1, Count(panel + "(Clone)"));
        }
        // After the task panel opens, badge 1 shows and badge 2 is hidden.
        Assert.True(Active("HUD/Button_task/1"));
        Assert.False(Active("HUD/Button_task/2"));
    }

    [Fact]
    public void OwnedPagesButtonShowsAMessageWhenNoneAreOwnedElseTheBoughtPages()
    {
        // With no pages bought, a message panel shows info texts 26 and 335.
        Tap("HUD/Button_buyhelp");
        Transform message = Find("HUD/messagePanel(Clone)");
        Assert.Equal(otherInfo.getInfo(26), message.Find("title").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(otherInfo.getInfo(335), message.Find("text").GetComponent<UnityEngine.UI.Text>().text);
        Tap("HUD/messagePanel(Clone)/ok");
        // Ok destroys the panel, and a destroyed object tests as false.
        Assert.False(message);
        Tap("HUD/Button_help");
        // Once the help tap has bought a page, the button opens helpPanel_buy instead.
        Tap("HUD/Button_buyhelp");
        Assert.Equal(1, Count("helpPanel_buy(Clone)"));
    }

    [Fact]
    public void HudCountsFollowChangesUntilTheHudIsDestroyed()
    {
        helpPanel.changeCurPage(3);
        GameManager.GetInstance().setHaveOverPage();
        GameManager.GetInstance().SetbuyPageCount();
        // With the current page at 3, the count shows 2.
        Assert.Equal("2", TextOf("HUD/Button_buyhelp/count"));
        UnityEngine.UI.Text count = Find("HUD/Button_buyhelp/count").GetComponent<UnityEngine.UI.Text>();
        GameObject.DestroyImmediate(Find("HUD").gameObject);
        helpPanel.changeCurPage(6);
        GameManager.GetInstance().setHaveOverPage();
        GameManager.GetInstance().SetbuyPageCount();
        // Once the HUD is destroyed, later changes (page 6) no longer reach its old count text.
        Assert.Equal("2", count.text);
    }
}
