using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game across its scenes: the level, gold, tips, the help pages the player owns, and the store.
/// Counts and owned pages are saved in PlayerPrefs.
/// </summary>
public class GameManager
{
    static GameManager instance;
    public static int cur_level;
    public static string wantGoToSceneName;
    // The tips a new player starts with.
    const int startTips = 3;
    // The help pages of this level that the player owns.
    public List<int> buyPageCount = new List<int>();
    event Action tipEvent;
    event Action buyPageEvent;

    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    public int getGoldCount()
    {
        return PlayerPrefs.GetInt("gold", 0);
    }

    public int getTipsCount()
    {
        return PlayerPrefs.GetInt("tips", startTips);
    }

    public void AddEvent_tip(Action call)
    {
        tipEvent += call;
    }

    public void DeleEvent_tip(Action call)
    {
        tipEvent -= call;
    }

    public void AddEvent_buyPage(Action call)
    {
        buyPageEvent += call;
    }

    public void DeleEvent_buyPage(Action call)
    {
        buyPageEvent -= call;
    }

    // The owned pages of a level are saved as the bits of one number: page n is bit n.
    string buyPageKey()
    {
        return "buyPage" + cur_level;
    }

    bool haveBuyPage(int page)
    {
        return (PlayerPrefs.GetInt(buyPageKey(), 0) & 1 << page) != 0;
    }

    void saveBuyPage(int page)
    {
        PlayerPrefs.SetInt(buyPageKey(), PlayerPrefs.GetInt(buyPageKey(), 0) | 1 << page);
    }

    public void SetbuyPageCount()
    {
        buyPageCount.Clear();
        for (int page = 1; page < 32; page++)
        {
            if (haveBuyPage(page))
            {
                buyPageCount.Add(page);
            }
        }
        if (buyPageEvent != null)
        {
            buyPageEvent();
        }
    }

    /// <summary>
    /// The player is past every page before the current one, so they are owned.
    /// </summary>
    public void setHaveOverPage()
    {
        for (int page = 1; page < helpPanel.getCurPage(); page++)
        {
            saveBuyPage(page);
        }
    }

    /// <summary>
    /// Opens the help at the current page; a page not owned yet costs one tip, and with no tips the
    /// store opens instead.
    /// </summary>
    public void reqHelp()
    {
        int page = helpPanel.getCurPage();
        if (!haveBuyPage(page))
        {
            if (getTipsCount() == 0)
            {
                showStore();
                return;
            }
            PlayerPrefs.SetInt("tips", getTipsCount() - 1);
            if (tipEvent != null)
            {
                tipEvent();
            }
            saveBuyPage(page);
            SetbuyPageCount();
        }
        PanelManager.GetInstance().LoadOther("help/helpPanel", uiManager.instance.transform);
    }

    public void showStore()
    {
        PanelManager.GetInstance().LoadOther("Prefabs/public/storePanel", uiManager.instance.transform);
    }

    public void goToPJ()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void moGame()
    {
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public static void BuyAD()
    {
        if (Billing.Purchase("removeAD"))
        {
            PlayerPrefs.SetInt("removeAD", 1);
            uiManager.instance.HeidADBG();
        }
    }

    public void showMessage(string title, string text, Action onOk)
    {
        GameObject panel = PanelManager.GetInstance().LoadOther("Prefabs/public/messagePanel", uiManager.instance.transform);
        panel.transform.Find("title").GetComponent<Text>().text = title;
        panel.transform.Find("text").GetComponent<Text>().text = text;
        NewEventInterface.AddOnEvent(panel.transform.Find("ok"), tr =>
        {
            GameObject.Destroy(panel);
            if (onOk != null)
            {
                onOk();
            }
        });
    }
}
