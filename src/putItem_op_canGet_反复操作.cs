/*
 * Runs a single-button variant of the slot puzzle that can be placed and picked up any number of
 * times. Start restores saved slots, skipping "null" and "-1" entries, and wires only btn/1, so
 * clicks reach only slot "1". Every place or pick calls checkIsOk, which saves the layout and,
 * depending on whether it equals useItems, points the inherited 完成后要打开的物体列表 and 完成后要关闭的物体列表 at the
 * placement or the pickup arrays; onOpen is called afterwards.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class putItem_op_canGet_反复操作 : baseGuizi
{    
    Transform click_btn1 ;
    Transform itemRoot ;
    [Tooltip("使用道具的名字")]
    public string useItems;
    [Header("如果有默认值就填写，格式(那一个空位有道具就些道具名字，没有用null来补)item1Name,null,null,item2Name,null")]
    public string defValue;
    [Tooltip("使用的道具所包含的字符串")]
    public string callUseItemMethod;
    [Tooltip("使用道具后不销毁道具")]
    public bool 不销毁道具;

    public bool animPut = false;

    public string saveCanGetPutOpIndex;
    bool isCanNotOP = false;

    /// <summary>
    /// Assigned to the completion lists by checkIsOk when the layout matches useItems.
    /// </summary>
    public GameObject[] 放置后要完成的操作;
    public GameObject[] 放置后要关闭的操作;
    /// <summary>
    /// Assigned instead when the layout does not match, as after the item is picked up.
    /// </summary>
    public GameObject[] 拾取后要完成的操作;
    public GameObject[] 拾取后要关闭的操作;



    public delegate void EventHandler();

    public event EventHandler cantOPEvent;
    // Use this for initialization
    void Start()
    {
        setLevelInGame();
        itemRoot = transform.Find("itemRoot");
        string itemName = SQLManager.GetInstance().GetPutItemState_canGet(saveCanGetPutOpIndex,LevelInGame,sceneInGame, defValue);
        print(itemName);
        string[] strs = itemName.Split(',');
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            if (strs.Length == itemRoot.childCount)
            {
                // Entries "null" and "-1" both mean an empty slot. The null-conditional Find skips
                // a name with no matching child instead of failing.
                if (strs[i] != "null" && strs[i] != "-1")
                {
                    itemRoot.GetChild(i)?.gameObject.SetActive(true);
                    itemRoot.GetChild(i).Find(strs[i])?.gameObject.SetActive(true);
                }
            }
        }

        click_btn1 = transform.Find("btn/1");

        NewEventInterface.AddOnEvent(click_btn1, Click);
    }

    /// <summary>
    /// Only btn/1 maps to a slot; any other transform gives index 0 and is ignored.
    /// </summary>
    void Click(Transform tr)
    {
        int index = 0;

        if (tr == click_btn1)
        {
            index = 1;
        }
        
        
        if (index != 0)
        {
            useItem(index);
        }
    }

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
    /// There is no finished flag, so this runs on every click outside the 0.3-second lock.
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
            // checkIsOk runs first, so the list fields it assigns are already set when onOpen is
            // called.
            onOpen();
            return;
        }

        GameObject go = gameSceneManager.instance.GetSelectOBJ();
        // Contains is a substring test on the whole target string, so any item whose name appears
        // anywhere in useItems can be placed, in a slot that holds a child of that name.
        if (go != null && useItems.Contains(go.name) && itemRoot.Find(itemRootIndex + "/" + go.name) != null)
        {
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
                    go1.GetComponent<Image>().DOFade(0f, 0f);
                    go1.DOScale(0f, 0f);
                    go1.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                    go1.GetComponent<Image>().DOFade(1f, 0.3f);
                }
            }
            // Unlike the other slot scripts, onOpen runs on every placement, with the lists
            // checkIsOk has just chosen.
            checkIsOk();

            onOpen();


            // The item is consumed unless 不销毁道具 is true.
            if (不销毁道具 == false)
            {
                gameSceneManager.instance.useItem(go.name, true);
            }
        }
        else
        {
            // Fires for clicks that neither pick up nor place an item.
            if (clickEvent != null)
            {
                clickEvent();
            }
        }
    }



    /// <summary>
    /// Calls onOpen without setting any finished state.
    /// </summary>
    void over(int ID, object obj)
    {
        onOpen();
     
    }
    /// <summary>
    /// Builds and saves the layout as in the other slot scripts ("null" for empty slots, item child
    /// names otherwise), but returns nothing; its result is the choice of which arrays fill the
    /// completion lists.
    /// </summary>
    void checkIsOk()
    {
      string codeStr =  string.Empty;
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
                    codeStr = codeStr+ "," + GetSlotItem(itemRoot.GetChild(i)).name;
                }
            }
        }
       
        
        print(codeStr + "------");
        setLevelInGame();
        SQLManager.GetInstance().ChangePutItemState_canGet(saveCanGetPutOpIndex, LevelInGame, sceneInGame, codeStr);
        if (codeStr != useItems)
        {
            print("asdasdasd---");
            完成后要打开的物体列表 = 拾取后要完成的操作;
            完成后要关闭的物体列表 = 拾取后要关闭的操作;
            return;
        }
        完成后要打开的物体列表 = 放置后要完成的操作;
        完成后要关闭的物体列表 = 放置后要关闭的操作;
    }

    public event EventHandler clickEvent;
}
