/*
 * Runs the same place-or-pick slot puzzle as putItem_op_canGet1, with three differences. Once
 * isOver is set, every button is ignored. A pickup hands the player the first child of the slot
 * item's first child, rather than the item itself. Each successful placement calls
 * helpPanel.changeCurPage before the sound plays. Start restores and wires, Click maps a button to
 * a slot, useItem places or picks up, and checkIsOk saves the layout and reports whether it equals
 * useItems.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class putItem_op_canGet2 : baseGuizi
{

    Transform click_btn1;

    Transform click_btn2;
    Transform click_btn3;
    Transform click_btn4;
    Transform click_btn5;
    /// <summary>
    /// Slot parent; slots are looked up by child name in useItem but walked by child position in
    /// Start and checkIsOk, so names "1", "2"… should follow child order.
    /// </summary>
    Transform itemRoot;
    /// <summary>
    /// Expected final layout, compared exactly with the string checkIsOk builds. Its comma count
    /// also decides how many buttons get wired.
    /// </summary>
    [Tooltip("使用道具的名字")]
    public string useItems;
    [Header("如果有默认值就填写，格式(那一个空位有道具就些道具名字，没有用null来补)item1Name,null,null,item2Name,null")]
    public string defValue;
    [Tooltip("使用的道具所包含的字符串")]
    public string callUseItemMethod;
    [Tooltip("使用道具后不销毁道具")]
    public bool 不销毁道具;
    /// <summary>
    /// Once true, Click returns at once for every button, so the finished layout can no longer be
    /// changed.
    /// </summary>
    [Tooltip("使用道具后不销毁道具")]
    public bool isOver = false;

    /// <summary>
    /// Enables the 0.3-second pop-in and delays completion by the same 0.3 seconds.
    /// </summary>
    public bool animPut = false;

    public string saveCanGetPutOpIndex;
    int itemCount;
    /// <summary>
    /// Debounce flag cleared by a 0.3-second timer after each useItem call.
    /// </summary>
    bool isCanNotOP = false;

    public delegate void EventHandler();

    public event EventHandler cantOPEvent;
    // Use this for initialization
    void Start()
    {
        // A saved string with a different entry count from itemRoot's children is ignored, and the
        // slots keep their scene state.
        setLevelInGame();
        itemRoot = transform.Find("itemRoot");
        string itemName = SQLManager.GetInstance().GetPutItemState_canGet(saveCanGetPutOpIndex, LevelInGame, sceneInGame, defValue);
        print(itemName);
        string[] strs = itemName.Split(',');
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            if (strs.Length == itemRoot.childCount)
            {
                if (strs[i] != "null")
                {
                    itemRoot.GetChild(i).gameObject.SetActive(true);
                    itemRoot.GetChild(i).Find(strs[i]).gameObject.SetActive(true);
                }
            }
        }

        // "a,b,c" gives itemCount 3 and wires btn/1 to btn/3.
        string[] str = useItems.Split(',');

        itemCount = str.Length;
        switch (itemCount)
        {
            case 1:


                click_btn1 = transform.Find("btn/1");

                NewEventInterface.AddOnEvent(click_btn1, Click);
                break;
            case 2:

                click_btn1 = transform.Find("btn/1");

                NewEventInterface.AddOnEvent(click_btn1, Click);

                click_btn2 = transform.Find("btn/2");

                NewEventInterface.AddOnEvent(click_btn2, Click);
                break;
            case 3:

                click_btn1 = transform.Find("btn/1");

                NewEventInterface.AddOnEvent(click_btn1, Click);

                click_btn2 = transform.Find("btn/2");

                NewEventInterface.AddOnEvent(click_btn2, Click);

                click_btn3 = transform.Find("btn/3");

                NewEventInterface.AddOnEvent(click_btn3, Click);

                break;
            case 4:

                click_btn1 = transform.Find("btn/1");

                NewEventInterface.AddOnEvent(click_btn1, Click);

                click_btn2 = transform.Find("btn/2");

                NewEventInterface.AddOnEvent(click_btn2, Click);

                click_btn3 = transform.Find("btn/3");

                NewEventInterface.AddOnEvent(click_btn3, Click);

                click_btn4 = transform.Find("btn/4");

                NewEventInterface.AddOnEvent(click_btn4, Click);

                break;
            case 5:

                click_btn1 = transform.Find("btn/1");

                NewEventInterface.AddOnEvent(click_btn1, Click);

                click_btn2 = transform.Find("btn/2");

                NewEventInterface.AddOnEvent(click_btn2, Click);

                click_btn3 = transform.Find("btn/3");

                NewEventInterface.AddOnEvent(click_btn3, Click);

                click_btn4 = transform.Find("btn/4");

                NewEventInterface.AddOnEvent(click_btn4, Click);


                click_btn5 = transform.Find("btn/5");

                NewEventInterface.AddOnEvent(click_btn5, Click);
                break;
        }
    }

    /// <summary>
    /// Unmatched transforms leave index at 0 and do nothing.
    /// </summary>
    void Click(Transform tr)
    {
        if (isOver)
        {
            return;
        }

        int index = 0;
        if (tr == click_btn1)
        {
            index = 1;
        }
        else if (tr == click_btn2)
        {
            index = 2;
        }
        else if (tr == click_btn3)
        {
            index = 3;
        }
        else if (tr == click_btn4)
        {
            index = 4;
        }
        else if (tr == click_btn5)
        {
            index = 5;
        }
        if (index != 0)
        {
            useItem(index);
        }
    }

    /// <summary>
    /// First active child of a slot, or null when none is active.
    /// </summary>
    Transform GetSlotItem(Transform tr)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            if (tr.GetChild(i).gameObject.activeSelf)
            {
                return tr.GetChild(i);
            }
        }
        return null;
    }

    void useItem(int itemRootIndex)
    {
        if (isCanNotOP == true)
        {
            return;
        }
        else
        {
            isCanNotOP = true;
            timerManager.GetInstance().addTimer(0.3f, (int timerID, object userData) => {
                isCanNotOP = false;
            });
        }
        Transform tr = itemRoot.Find(itemRootIndex + "");
        if (tr.gameObject.activeSelf)//如果已经有道具的话就是拾取道具
        {

            // The pickup passes the slot item's first child's first child as the object to
            // collect, but names it after the slot item itself.
            Transform tr1 = GetSlotItem(tr);
            if (tr1 == null)
            {
                print("拾取道具为空！！！");
                return;
            }
            gameSceneManager.instance.getItem(tr1.GetChild(0).GetChild(0), tr1.name);
            tr1.gameObject.SetActive(false);
            tr.gameObject.SetActive(false);
            checkIsOk();
            return;
        }

        GameObject go = gameSceneManager.instance.GetSelectOBJ();
        // Substring test against the whole useItems string; the slot must hold a child of that name.
        if (go != null && useItems.Contains(go.name) && itemRoot.Find(itemRootIndex + "/" + go.name) != null)
        {


            // A refused operation leaves the selection and the slot untouched and only raises
            // cantOPEvent.
            if (!GetCanOp())
            {
                if (cantOPEvent != null)
                {
                    cantOPEvent();
                }
                return;
            }
            helpPanel.changeCurPage(10);
            audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
            Transform go1 = itemRoot.Find(itemRootIndex + "/" + go.name);
            tr.gameObject.SetActive(true);

            go1.gameObject.SetActive(true);
            if (animPut)
            {
                if (go1.GetComponent<Image>() != null)
                {
                    // Fade and scale are zeroed instantly so both tweens run from nothing to full
                    // over 0.3 seconds.
                    go1.GetComponent<Image>().DOFade(0f, 0f);
                    go1.DOScale(0f, 0f);
                    go1.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                    go1.GetComponent<Image>().DOFade(1f, 0.3f);
                }
            }
            // The layout is saved here even when it does not yet match.
            if (checkIsOk())
            {
                if (animPut)
                {
                    timerManager.GetInstance().addTimer(0.3f, over);
                }
                else
                {
                    onOpen();
                    isOver = true;
                }

            }

            // Skipped when 不销毁道具 is true, leaving the item with the player.
            if (不销毁道具 == false)
            {

                gameSceneManager.instance.useItem(go.name, true);

            }
        }
        else
        {
            // No selection, a name absent from useItems, or a slot without a matching child all
            // end here.
            if (clickEvent != null)
            {
                clickEvent();
            }
        }

    }

    public event EventHandler clickEvent;

    /// <summary>
    /// Delayed finish used when animPut is on.
    /// </summary>
    void over(int ID, object obj)
    {
        onOpen();
        isOver = true;
    }
    /// <summary>
    /// Joins each slot's state with commas, with "null" for inactive slots, saves it, and returns
    /// true only when it equals useItems: target "key,gem" with only slot 1 filled gives "key,null"
    /// and false.
    /// </summary>
    bool checkIsOk()
    {
        string codeStr = string.Empty;
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            if (itemRoot.GetChild(i).gameObject.activeSelf == false)
            {
                if (codeStr == string.Empty)
                {
                    codeStr = "null";
                }
                else
                {
                    codeStr = codeStr + ",null";
                }

            }
            else
            {


                if (codeStr == string.Empty)
                {
                    codeStr = GetSlotItem(itemRoot.GetChild(i)).name;
                }
                else
                {
                    codeStr = codeStr + "," + GetSlotItem(itemRoot.GetChild(i)).name;
                }
            }
        }


        print(codeStr + "------");
        setLevelInGame();
        SQLManager.GetInstance().ChangePutItemState_canGet(saveCanGetPutOpIndex, LevelInGame, sceneInGame, codeStr);
        if (codeStr != useItems)
        {
            return false;
        }
        return true;
    }


}
