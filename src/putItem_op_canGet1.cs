/*
 * Manages a row of up to five item slots under a child named itemRoot. Clicking a slot's button
 * either places the player's selected item there or, if the slot is already showing something,
 * gives that item back. Start restores the slot layout from SQLManager and wires one button per
 * entry in useItems. Click maps the button to a slot number, and useItem does the place-or-pick
 * work. After each change, checkIsOk writes the layout back and reports whether it exactly equals
 * useItems, which triggers onOpen and sets isOver.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class putItem_op_canGet1 : baseGuizi
{

    Transform click_btn1;

    Transform click_btn2;
    Transform click_btn3;
    Transform click_btn4;
    Transform click_btn5;
    /// <summary>
    /// Parent of the slots. useItem finds a slot by child name ("1" to "5"), while Start and
    /// checkIsOk walk the children by position, so the child order is expected to match those
    /// names.
    /// </summary>
    Transform itemRoot;
    /// <summary>
    /// Target layout in the same comma-separated form that checkIsOk builds, one entry per slot.
    /// Its entry count also sets how many buttons Start wires: for example, "key,null,gem" wires
    /// btn/1 to btn/3.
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
    /// Set once the layout matches useItems; after that, Click ignores every button unless
    /// OverCanOP is true. Picking an item back out does not clear it.
    /// </summary>
    [Tooltip("使用道具后不销毁道具")]
    public bool isOver = false;
    [Tooltip("完成后是否可以继续操作")]
    public bool OverCanOP;

    /// <summary>
    /// When true, a placed item pops in over 0.3 seconds, and completion waits the same 0.3 seconds
    /// so it follows the animation.
    /// </summary>
    public bool animPut = false;

    /// <summary>
    /// Key under which the slot layout is saved, together with the current level and scene.
    /// </summary>
    public string saveCanGetPutOpIndex;
    int itemCount;
    /// <summary>
    /// Click lock: useItem sets it and a 0.3-second timer clears it, so a second click inside that
    /// window is dropped.
    /// </summary>
    bool isCanNotOP = false;

    public delegate void EventHandler();

    /// <summary>
    /// Raised when a fitting item is offered but GetCanOp refuses; nothing is placed or consumed
    /// then.
    /// </summary>
    public event EventHandler cantOPEvent;
    // Use this for initialization
    void Start()
    {
        // Level info is refreshed first because LevelInGame and sceneInGame form part of the save
        // key. The saved string restores slots only when it has one entry per itemRoot child: with
        // three slots, "key,null,gem" shows slot 1 with its "key" child and slot 3 with "gem",
        // while a two-entry string restores nothing.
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

        // One button per useItems entry; a count above five wires none.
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
    /// Resolves the clicked transform to slot 1–5 by comparing it with the stored buttons; a
    /// transform matching none gives 0 and is ignored.
    /// </summary>
    void Click(Transform tr)
    {
        if (isOver)
        {
            if (!OverCanOP)
            {
                return;
            }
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
    /// Returns the first active child of a slot, treated as the item it shows, or null when no
    /// child is active.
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

    /// <summary>
    /// The lock is taken before either branch, so even a rejected click blocks clicks for the next
    /// 0.3 seconds.
    /// </summary>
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

            // The item goes to the player, then it and its slot are hidden and the now-incomplete
            // layout is saved; isOver keeps its value.
            Transform tr1 = GetSlotItem(tr);
            if (tr1 == null)
            {
                print("拾取道具为空！！！");
                return;
            }
            gameSceneManager.instance.getItem(tr1, tr1.name);
            tr1.gameObject.SetActive(false);
            tr.gameObject.SetActive(false);
            checkIsOk();
            return;
        }

        GameObject go = gameSceneManager.instance.GetSelectOBJ();
        // This is a substring match against the whole useItems string, not a per-slot check; the
        // slot only has to hold a child of that name.
        if (go != null && useItems.Contains(go.name) && itemRoot.Find(itemRootIndex + "/" + go.name) != null)
        {


            // Checked only once the item is known to fit, so cantOPEvent fires for fitting items
            // and clickEvent for everything else.
            if (!GetCanOp())
            {
                if (cantOPEvent != null)
                {
                    cantOPEvent();
                }
                return;
            }
                
            audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
            Transform go1 = itemRoot.Find(itemRootIndex + "/" + go.name);
            tr.gameObject.SetActive(true);

			go1.gameObject.SetActive(true);
            if (animPut)
            {
                if (go1.GetComponent<Image>() != null)
                {
                    // Alpha and scale are snapped to zero first so the tween starts from
                    // invisible.
                    go1.GetComponent<Image>().DOFade(0f, 0f);
                    go1.DOScale(0f, 0f);
                    go1.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                    go1.GetComponent<Image>().DOFade(1f, 0.3f);
                }
            }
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

            // The selected item is consumed after the completion check, so completion does not
            // depend on it.
            if (不销毁道具 == false)
            {

                gameSceneManager.instance.useItem(go.name, true);

            }
        }
        else
        {
            // Reached when nothing is selected, the name is not in useItems, or the slot has no
            // child of that name.
            if (clickEvent != null)
            {
                clickEvent();
            }
        }

    }

    public event EventHandler clickEvent;

    void over(int ID, object obj)
    {
        onOpen();
        isOver = true;
    }
    /// <summary>
    /// Builds the layout slot by slot, using "null" for an inactive slot and the active item
    /// child's name otherwise: slots showing "key", nothing and "gem" give "key,null,gem". It saves
    /// that under the key Start reads, then returns whether it equals useItems exactly.
    /// </summary>
    bool checkIsOk()
    {
        string codeStr = string.Empty;
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            if (itemRoot.GetChild(i).gameObject.activeSelf == false)
            {
                if(codeStr == string.Empty)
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
