/*
 * Runs the in-level UI: a side menu that slides away on a timer, a scrollable inventory of item
 * slots, one Click handler for the buttons, and the item-detail panels opened from the look
 * button. Awake builds the item-to-panel table, finds child transforms by path, wires each button
 * to Click, and subscribes to GameManager tip and buy-page events, which OnDestroy removes.
 * GetItem saves a picked-up item through SQLManager, animates a copy into the bag and then hands
 * it to gameSceneManager. Slots are filled by initAddItem and compacted by deleItem, and each slot
 * is identified by its transform name. selectItem and the look button pass that name to
 * showItemPanel, which falls back to the generic Event_zhi panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Other code reaches the current level's UI through the static instance, which Awake sets to the
/// newest component.
/// </summary>
public class uiManager : MonoBehaviour
{
    private ArrayList DontDestoryInventoryItems = new ArrayList();//储存背包中的数据
    /// <summary>
    /// Overwritten in each Awake, so it always points at the latest loaded UI.
    /// </summary>
    public static uiManager instance = null;
    Transform btn_help;
    Transform btn_home;
    Transform btn_dianzan;
    Transform btn_moreGame;
    Transform Gold;
    Transform itemRoot;//展示背包
    Transform itemRootShow;//展示背包
    Transform Magnifier;
    Transform itemClone;
    Transform addGoldRoot;
    /// <summary>
    /// Number of items in the bag: initAddItem raises it and a successful deleItem lowers it.
    /// initAddItem uses it to pick the slot to fill, and onOver1 uses it to aim the fly-in
    /// animation.
    /// </summary>
    public int itemCount = 0;
    Transform setting_btn;
    Transform root;
    Transform vedio_btn;

    Transform removeAD_btn;
    Transform root2;
    Transform voice_btn;
    Transform shouHui_btn;
    Transform huiquBtn;
    Transform chenjiu_btn;
    //------------------------------------------------------------
    public Transform btn_task;
    public Transform btn_store;
    public Transform go_homeBtn;
    /// <summary>
    /// Item names in the order they were added; deleItem rebuilds the first slots from this list,
    /// so its order is the display order.
    /// </summary>
    public ArrayList itemListName = new ArrayList();
    //------------------------------------------------------------
    bool isShowSetting = true;
    /// <summary>
    /// Seconds the side menu has been shown; Update hides the menu once it reaches 10.
    /// </summary>
    float showTime = 0;
    public GameObject showOBJ1, showOBJ2, showOBJ3, showOBJ4, showOBJ5, showOBJ6, showOBJ7
        , showOBJ8, showOBJ9, showOBJ10, zhiOBJ, zhi1OBJ
        , showOBJ11, showOBJ12, showOBJ13, showOBJ14, showOBJ15, showOBJ16
        , commonOBJ1, commonOBJ2, commonOBJ3, commonOBJ4;
    public Transform beibao;//背包
    public Transform openBeibao;//另一块
    public Transform lookBtn;//查看物品详情
    public Transform adBG;
    public Transform removeAD_btn2;//移除ad的按钮
    public Transform lookBuyPage;//查看付费包相关
    public Text showTipsCount;
    public Text showBuyPageCountText;
    /// <summary>
    /// Maps each item key, plus "Event_zhi", to its opened detail panel, or null until that panel
    /// is first opened.
    /// </summary>
    public Dictionary<string, GameObject> allShowObj = new Dictionary<string, GameObject>();
    /// <summary>
    /// Item name to a three-entry list: detail-panel name, "1", and the current level as text (set
    /// in initShowItemOBJ); only entry 0 is read in this class.
    /// </summary>
    Dictionary<string, List<string>> showObjNameList;

    public enum itemRootState//背包位置
    {
        最右, 右下角
    }
    /// <summary>
    /// Never assigned in this class, so it keeps the default, the first enum value 最右.
    /// </summary>
    itemRootState _item_State;

    void initShowItemOBJ()//所有物体
    {
        #region 初始化展示的元素
        // A collection initializer adds each entry in turn, so a repeated key throws at Awake;
        // several keys deliberately share one panel, e.g. both key halves open Event_g4_钥匙.
        showObjNameList = new Dictionary<string, List<string>> {
            #region 第一关
            {"g1录音笔关", new List<string>(){"Event_g1_录音笔","1","1"}},
            {"g1敲击棍", new List<string>(){"Event_g1_敲击棒","1","1" }},
            //-----------------------第二关
               {
            "g2红球" ,new List<string>(){"Event_g2_红球","1","1"}
        },
            //------------------------第3关
                    {"g3戒指" ,new List<string>(){"Event_g3_戒指","1","1"}},
            //------------------------第4关
            {"g4_钥匙一半2",new List<string>(){"Event_g4_钥匙","1","1"}},
            {"g4_钥匙一半",new List<string>(){"Event_g4_钥匙","1","1"}},
            {"g4_带线娃娃",new List<string>(){"Event_g4_带线娃娃","1","1"}},
            {"g4_娃娃身体",new List<string>(){"Event_g4_娃娃身体","1","1"}},
            {"g4_针",new List<string>(){"Event_g4_针","1","1" }},
            //------------------------第5关
            {"g5_木板",new List<string>(){"Event_g5_木板","1","1"}},
            {"g5_纸团", new List<string>(){"Event_g5_纸团","1","1"}},
            {"g5_纸",new List<string>(){"Event_g5_木板","1","1"}},
            //------------------------第7关
                  {  "g7_金属球_暗",new List<string>(){"Event_g7_金属球_暗","1","1"}},
            {"g7_s4_火球未激活",new List<string>(){"Event_g7_s4_火球未激活","1","1"}},
          {"g6_试管仪器",
                new List<string>(){"Event_g6_试管仪器","1","1"}
            },
             {"g7_s3_水球未激活",new List<string>() { "Event_g7_s3_水球未激活","1","1"}},
            //------------------------第6关
            {"g6_5ml_量杯",new List<string>(){"Event_5ml_量杯","1","1"}},
            {"g6_5ml_量杯_中",new List<string>() { "Event_5ml_量杯","1","1"}},
            {"g6_5ml_量杯_满",new List<string>(){"Event_5ml_量杯","1","1"}},
            {"g6_14ml量杯_满",new List<string>(){"Event_14ml_量杯","1","1"}},
            {"g6_14ml量杯_中",new List<string>(){"Event_14ml_量杯","1","1"}},
            {"g6_14ml量杯_空",new List<string>(){"Event_14ml_量杯","1","1"}},
             {"g6_9ml量杯_空", new List<string>() { "Event_9ml_量杯" ,"1","1"}},
            {"g6_9ml量杯_中",new List<string>(){"Event_9ml_量杯","1","1"}},
                 {"g6_9ml量杯_满",new List<string>(){"Event_9ml_量杯","1","1"}},
            //-----------------------第8关
            {"g8_纸条1",new List<string>(){"Event_g8_纸条","1","1"}},
            {"g8_纸条2", new List<string>(){"Event_g8_纸条","1","1" }},
            {"g8_纸条3",new List<string>(){"Event_g8_纸条","1","1"}},
            {"g8_纸条4",new List<string>(){"Event_g8_纸条","1","1"}},
            {"g8_磁铁",new List<string>() { "Event_g8_磁铁","1","1"}},
             //-----------------------第7关
            {"g7_木元素球-未激活",new List<string>(){"Event_g7_木元素球-未激活","1","1"}},
            {"g7_铁剑01",new List<string>(){"Event_g7_铁剑01","1","1"}},
            {"g7_笛子",new List<string>() { "Event_g7_笛子","1","1"}},
             //-----------------------第3关
             {"g3完整报纸-英文",new List<string>() { "Event_g3完整报纸","1","1"}}
            #endregion
        };

        // Only values inside each list change in this loop, not the dictionary itself, so
        // iterating Keys stays valid.
        foreach (var v1 in showObjNameList.Keys)
        {
            // Every list built above has three entries, so each key takes this branch and gets its
            // third entry overwritten with the level; the level-1-only branch is reached only by
            // lists of another length.
            if (showObjNameList[v1].Count == 3)
            {
                showObjNameList[v1][2] = GameManager.cur_level + string.Empty;
            }
            else if (GameManager.cur_level != 1)
            {
                continue;
            }
            allShowObj.Add(v1, null);
        }
        // Extra key for the generic item panel used by showLookNorItem; it has no showObjNameList
        // entry.
        allShowObj.Add("Event_zhi", null);
        #endregion
    }
    void Awake()
    {
        // Only 最右 sets the hidden and shown inventory positions; 右下角 leaves both at (0,0), so the
        // slide tweens would go nowhere.
        switch (_item_State)
        {
            case itemRootState.最右:
                itemRootHeidPos = new Vector2(641f, 10.475f);
                itemRootShowPos = new Vector2(487.77f, 10.475f);
                break;
            case itemRootState.右下角:

                break;
            default:
                break;
        }
        // Runs before any panel lookup so allShowObj has its keys when Click or selectItem first
        // fire.
        initShowItemOBJ();//初始化物体
        instance = this;
        isShowSetting = true;
        itemCount = 0;
        // Starting at 8.5 instead of 0 means the menu auto-hides about 1.5 seconds after the level
        // opens.
        showTime = 8.5f;
        root = transform.Find("mask/root");
        root2 = transform.Find("mask/root2");
        setting_btn = transform.Find("Button_setting");
        btn_help = transform.Find("Button_help");
        adBG = transform.Find("adBG");
        btn_home = transform.Find("mask/root/Button_home");
        btn_dianzan = transform.Find("mask/root/Button_dianzan");
        btn_moreGame = transform.Find("mask/root2/more_game");
        Gold = transform.Find("mask/root/Button_Gold");
        itemRoot = transform.Find("itemRoot/root/Viewport/root");
        itemRootShow = transform.Find("itemRoot");
        huiquBtn = itemRootShow.Find("huiqu");
        chenjiu_btn = transform.Find("mask/root2/chenjiu");
        itemClone = transform.Find("item");
        lookBtn = transform.Find("look");
        addGoldRoot = transform.Find("mask/root/Button_Gold");
        vedio_btn = transform.Find("Button_vedio/Button");
        removeAD_btn = transform.Find("mask/root/Button_removeAD");
        removeAD_btn2 = transform.Find("Button_removeAD");
        voice_btn = transform.Find("mask/root2/Button_voice");
        shouHui_btn = transform.Find("mask/root/shouqi");
        btn_task = transform.Find("Button_task");
        // beibao, openBeibao, btn_store and go_homeBtn are public and not found by path here, so
        // they must already be set on the component before Awake runs; btn_task is found by path,
        // replacing any preset value.
        NewEventInterface.AddOnEvent(lookBtn, Click);
        NewEventInterface.AddOnEvent(chenjiu_btn, Click);
        NewEventInterface.AddOnEvent(shouHui_btn, Click);
        NewEventInterface.AddOnEvent(btn_help, Click);
        NewEventInterface.AddOnEvent(btn_home, Click);
        NewEventInterface.AddOnEvent(btn_dianzan, Click);
        NewEventInterface.AddOnEvent(btn_moreGame, Click);
        NewEventInterface.AddOnEvent(addGoldRoot, Click);
        NewEventInterface.AddOnEvent(setting_btn, Click);
        NewEventInterface.AddOnEvent(vedio_btn, Click);
        NewEventInterface.AddOnEvent(removeAD_btn, Click);
        NewEventInterface.AddOnEvent(removeAD_btn2, Click);
        NewEventInterface.AddOnEvent(voice_btn, Click);
        NewEventInterface.AddOnEvent(beibao, Click);
        NewEventInterface.AddOnEvent(openBeibao, Click);
        NewEventInterface.AddOnEvent(huiquBtn, Click);
        NewEventInterface.AddOnEvent(btn_task, Click);
        NewEventInterface.AddOnEvent(btn_store, Click);
        NewEventInterface.AddOnEvent(go_homeBtn, Click);
        lookBuyPage = transform.Find("Button_buyhelp");
        NewEventInterface.AddOnEvent(lookBuyPage, Click);
        // Shows the gold count as "X" followed by the number, e.g. "X120"; this method writes it
        // only once.
        transform.Find("mask/root/Button_Gold/Text").GetComponent<Text>().text = "X" + GameManager.GetInstance().getGoldCount();
        // Level 0 hides the menus, settings, help and video buttons; Update also does nothing on
        // this level.
        if (GameManager.cur_level == 0)
        {
            setting_btn.gameObject.SetActive(false);
            root.gameObject.SetActive(false);
            root2.gameObject.SetActive(false);
            btn_help.gameObject.SetActive(false);
            transform.Find("Button_vedio").gameObject.SetActive(false);
        }
        if (GameManager.cur_level == 1)
        {
            // The "g1_showDJS" preference defaults to 300; any other stored value turns on the
            // level-1 "time" object.
            if (PlayerPrefs.GetInt("g1_showDJS", 300) != 300)
                transform.Find("time").gameObject.SetActive(true);
        }
        // The same method groups are removed in OnDestroy, which keeps GameManager from calling
        // into a destroyed UI after a scene change.
        GameManager.GetInstance().AddEvent_tip(upDataTipsShow);
        GameManager.GetInstance().AddEvent_buyPage(upDatabuyPageShow);
        GameManager.GetInstance().setHaveOverPage();
        GameManager.GetInstance().SetbuyPageCount();
        // Fills the tip counter once at startup; later changes arrive through the event registered
        // above.
        upDataTipsShow();
    }
    void OnDestroy()
    {
        GameManager.GetInstance().DeleEvent_tip(upDataTipsShow);
        GameManager.GetInstance().DeleEvent_buyPage(upDatabuyPageShow);
    }
    public void upDataTipsShow()
    {
        showTipsCount.text = string.Empty + GameManager.GetInstance().getTipsCount();
    }
    public void upDatabuyPageShow()
    {
        // Shows how many entries buyPageCount holds, not a stored number.
        showBuyPageCountText.text = GameManager.GetInstance().buyPageCount.Count + string.Empty;
    }
    public void HeidADBG()
    {
        removeAD_btn2.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // 122 is the level value set by the home button, so the menu timer stops while going home,
        // as it does on level 0.
        if (GameManager.cur_level == 122 || GameManager.cur_level == 0)
        {
            return;
        }
        // hideSetting clears isShowSetting and nothing in this class sets it again after Awake, so
        // the auto-hide fires at most once per load.
        if (isShowSetting)
        {
            showTime += Time.deltaTime;
            if (showTime >= 10f)
            {
                hideSetting();
            }
        }
    }
    void hideSetting()
    {
        isShowSetting = false;
        showTime = 0;
        // The menu slides left to x -550 and root2 up to y 388 over half a second; OnKill runs
        // when the tween ends, which then reveals the settings button.
        root.DOLocalMoveX(-550, 0.5f).OnKill(showBtn);
        root2.DOLocalMoveY(388, 0.5f);
    }
    void showBtn()
    {
        setting_btn.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only hides: a closed inventory is left as is, unlike showInventory, which toggles.
    /// </summary>
    public void heidInventory()
    {
        if (itemRootShow.gameObject.activeSelf)
        {
            lookBtn.gameObject.SetActive(false);
            // The panel is deactivated in heid1 only after the slide out finishes, so it stays
            // visible during the motion.
            itemRootShow.DOLocalMove(itemRootHeidPos, 0.5f).OnKill(heid1);
        }
    }
    /// <summary>
    /// Toggles the inventory: an open panel slides out like heidInventory, a closed one is
    /// activated first so the slide in is visible.
    /// </summary>
    public void showInventory()
    {
        if (itemRootShow.gameObject.activeSelf)
        {
            lookBtn.gameObject.SetActive(false);
            itemRootShow.DOLocalMove(itemRootHeidPos, 0.5f).OnKill(heid1);
        }
        else
        {
            itemRootShow.gameObject.SetActive(true);
            // The show tween ends in show1, which brings back the look button for a selected item.
            itemRootShow.DOLocalMove(itemRootShowPos, 0.5f).OnKill(show1);
        }
    }
    void heid1()
    {
        itemRootShow.gameObject.SetActive(false);
    }
    void show1()
    {
        // Unity's object-to-bool check, so a missing or destroyed selection keeps the look button
        // hidden.
        if (gameSceneManager.instance.GetSelectOBJ())
        {
            lookBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Targets for the inventory slide, set in Awake; with 最右 the panel moves between x 641
    /// (hidden) and x 487.77 (shown).
    /// </summary>
    Vector2 itemRootHeidPos;
    Vector2 itemRootShowPos;
    /// <summary>
    /// Single handler for every button wired in Awake; it plays the common click sound first, then
    /// compares tr against each stored transform.
    /// </summary>
    public void Click(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == btn_help)
        {
            GameManager.GetInstance().reqHelp();
        }
        else if (tr == btn_home || tr == go_homeBtn)
        {
            // Marks the trip home with level 122, names "office" as the destination, and loads the
            // "loading" scene, which reads wantGoToSceneName.
            GameManager.cur_level = 122;
            GameManager.wantGoToSceneName = "office";
            Application.LoadLevelAsync("loading");
        }
        else if (tr == btn_dianzan)
        {
            // Restarts the menu timer so the menu stays open a full 10 seconds after this click,
            // if it has not already hidden.
            showTime = 0;
            GameManager.GetInstance().goToPJ();
        }
        else if (tr == btn_moreGame)
        {
            GameManager.GetInstance().moGame();
        }
        else if (tr == removeAD_btn || tr == btn_store)
        {
            GameManager.GetInstance().showStore();
        }
        else if (tr == removeAD_btn2)
        {
            GameManager.BuyAD();
        }
        else if (tr == beibao || tr == huiquBtn || tr == openBeibao)
        {
            showInventory();
        }
        else if (tr == addGoldRoot)
        {
            showTime = 0;
            GameManager.GetInstance().showStore();
        }
        else if (tr == voice_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/voicePanel", transform);
        }
        else if (tr == setting_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/setingPanel", transform);
        }
        else if (tr == vedio_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/ADPanel", transform);
        }
        else if (tr == shouHui_btn)
        {
            hideSetting();
        }
        else if (tr == lookBtn)
        {
            if (gameSceneManager.instance.GetSelectOBJ())
            {
                showLookItem(gameSceneManager.instance.GetSelectOBJ().name);
            }
        }
        else if (tr == chenjiu_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/CJPanel", transform);
        }
        else if (tr == btn_task)
        {
            // Switches the task button to its state "1" and turns off state "2" before opening the
            // task panel.
            btn_task.Find("1").gameObject.SetActive(true);
            btn_task.Find("2").gameObject.SetActive(false);
            PanelManager.GetInstance().LoadOther("Prefabs/public/taskPanel", transform);
        }
        else if (tr == lookBuyPage)
        {
            // With no buy pages, a message from info texts 26 and 335 is shown instead of the
            // buy-help panel.
            if (GameManager.GetInstance().buyPageCount.Count == 0)
            {
                GameManager.GetInstance().showMessage(otherInfo.getInfo(26), otherInfo.getInfo(335), null);
            }
            else
                PanelManager.GetInstance().LoadOther("help/helpPanel_buy", transform);
        }
    }
    /// <summary>
    /// Blanks every slot: hides icon and highlight, drops click listeners, and renames it "item",
    /// the name selectItem treats as an empty slot.
    /// </summary>
    void deleImage()
    {
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            Transform tr = itemRoot.GetChild(i);
            tr.Find("daoju").gameObject.SetActive(false);
            tr.Find("Image_jihuo").gameObject.SetActive(false);
            tr.GetComponent<Button>().onClick.RemoveAllListeners();
            tr.name = "item";
        }
    }
    /// <summary>
    /// 添加背包物品
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
    public void initAddItem(string itemName)
    {//背包加物品
        // itemCount is raised first, so the new item goes into slot itemCount - 1; the first six
        // items reuse existing slots, which assumes itemRoot already has at least six children.
        itemCount++;
        itemListName.Add(itemName);
        Transform tr;
        if (itemCount <= 6)
        {
            tr = itemRoot.GetChild(itemCount - 1);
        }
        else
        {
            // From the seventh item on, a new slot is cloned from the itemClone template and
            // appended to the list.
            tr = GameObject.Instantiate(itemClone);
            tr.SetParent(itemRoot, false);
            tr.gameObject.SetActive(true);
        }
        string path = "wpl/";
        // Icons are looked up in wpl/, then item{level}/, then item1/, then the default sprite; on
        // level 3, "g3戒指" tries wpl/g3戒指, item3/g3戒指, item1/g3戒指.
        Sprite sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        if (sp == null)
        {
            path = "item" + GameManager.cur_level + "/";
            sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        }
        if (sp == null)
        {
            path = "item" + 1 + "/";
            sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        }
        if (sp == null)
        {
            print("没有找到资源,已经加载默认图标，请检查！！！" + itemName);
            sp = Resources.Load("default", typeof(Sprite)) as Sprite;
        }
        // The slot takes the item's name, which deleItem, selectItem and the look button use to
        // identify the item.
        tr.name = itemName;
        GameObject g = tr.Find("daoju").gameObject;
        g.GetComponent<Image>().sprite = sp;
        NewEventInterface.AddOnEvent(tr, selectItem, "ButtononClick");
        g.SetActive(true);
        int size = 0;
        // Content height is 78 per row and never below six rows: with 8 items and 8 slots it
        // becomes 624, with 4 items it stays 468.
        if (itemRoot.childCount < 7)
        {
            size = 6;
        }
        else
        {
            size = itemCount;
        }
        print(size + "-----------asdasd");
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta.x, size * 78);
    }
    /// <summary>
    /// 添加背包物品
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
    public void addItem(string itemName)
    {//背包加物品
        initAddItem(itemName);
    }
    /// <summary>
    /// 删除物品
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
    public void deleItem(string itemName)
    {//删除背包物品
        // Unknown names are logged and ignored; if SQLManager refuses the use, the bag UI is left
        // unchanged.
        if (!itemListName.Contains(itemName))
        {
            print("没有该道具--" + itemName);
            return;
        }
        if (!SQLManager.GetInstance().UseItem(itemName))
        {
            return;
        }
        itemCount--;
        // ArrayList.Remove drops only the first match, so one duplicate name still stays in the
        // list.
        itemListName.Remove(itemName);
        // With fewer than seven slots, all are blanked and refilled in order from itemListName,
        // closing the gap left by the removed item.
        if (itemRoot.childCount < 7)
        {
            deleImage();
            for (int i = 0; i < itemListName.Count; i++)
            {
                addItem1((string)itemListName[i], i);
            }
        }
        else
        {
            for (int i = 0; i < itemRoot.childCount; i++)
            {
                if (itemRoot.GetChild(i).name == itemName)
                {
                    // DestroyImmediate removes the slot at once so childCount below already counts
                    // one fewer; only the first slot with that name is removed.
                    GameObject.DestroyImmediate(itemRoot.GetChild(i).gameObject);
                    break;
                }
            }
        }
        int size = 0;
        // Dropping from 7 slots to 6 gives size 6 (height 468) and resets the content's x
        // position.
        if (itemRoot.childCount < 7)
        {
            size = 6;
            itemRoot.localPosition = new Vector3(0, itemRoot.localPosition.y, 0);
        }
        else
        {
            size = itemCount;
        }
        print(size + "-----------asdasd");
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta.x, size * 78);
        // The removed item may have been the selected one, so the look button is hidden.
        heidLookItem();
    }
    /// <summary>
    /// Redraws one slot at a given position with the same icon lookup as initAddItem; it leaves
    /// itemCount and itemListName to the caller.
    /// </summary>
    void addItem1(string itemName, int index)
    {
        Transform tr;
        if (index < 6)
        {
            tr = itemRoot.GetChild(index);
        }
        else
        {
            // From index 6 on, the existing child at that index is used unless the lookup yields
            // null, in which case a new clone of itemClone is added.
            if (itemRoot.GetChild(index) == null)
            {
                tr = GameObject.Instantiate(itemClone);
                tr.SetParent(itemRoot, false);
                tr.gameObject.SetActive(true);
            }
            else
            {
                tr = itemRoot.GetChild(index);
            }
        }
        string path = "wpl/";
        Sprite sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        if (sp == null)
        {
            path = "item" + GameManager.cur_level + "/";
            sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        }
        if (sp == null)
        {
            path = "item" + 1 + "/";
            sp = Resources.Load(path + itemName, typeof(Sprite)) as Sprite;
        }
        if (sp == null)
        {
            print("没有找到资源,已经加载默认图标，请检查！！！" + itemName);
            sp = Resources.Load("default", typeof(Sprite)) as Sprite;
        }
        tr.name = itemName;
        GameObject g = tr.Find("daoju").gameObject;
        g.GetComponent<Image>().sprite = sp;
        NewEventInterface.AddOnEvent(tr, selectItem, "ButtononClick");
        g.SetActive(true);
    }
    /// <summary>
    /// 做到本地显示已有的物品信息
    /// </summary>
    public void initItemRoot(int item_count)//unity读取数据库到物品列表
    {
        // Destroy is deferred to the end of the frame, so until then itemRoot still counts the old
        // children alongside the new ones made below.
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            GameObject.Destroy(itemRoot.GetChild(i).gameObject);
        }
        int size = 0;
        // Like the other size checks, never fewer than six rows: 9 items give 9 × 78 = 702.
        if (item_count < 7)
        {
            size = 6;
        }
        else
        {
            size = item_count;
        }
        // Creates item_count blank copies of itemClone; itemCount and itemListName are not changed
        // here.
        for (int i = 0; i < item_count; i++)
        {
            Transform tr = GameObject.Instantiate(itemClone);
            tr.SetParent(itemRoot, false);
            tr.gameObject.SetActive(true);
        }
        print(size + "-----------asdasd");
        itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(itemRoot.gameObject.GetComponent<RectTransform>().sizeDelta.x, size * 78);
    }
    /// <summary>
    /// The argument is ignored; every slot's highlight is turned off.
    /// </summary>
    public void clearSeleObj(GameObject go)
    {
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            itemRoot.GetChild(i).Find("Image_jihuo").gameObject.SetActive(false);
        }
    }
    public void selectItem(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/lookItem");
        // Clears every highlight first so only one slot is highlighted at a time.
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            itemRoot.GetChild(i).Find("Image_jihuo").gameObject.SetActive(false);
        }
        if (tr != null)
        {
            tr.Find("Image_jihuo").gameObject.SetActive(true);
            // A slot named "item" holds nothing, so the selection is cleared and the look button
            // hidden instead.
            if (tr.name == "item")
            {
                tr.Find("Image_jihuo").gameObject.SetActive(false);
                gameSceneManager.instance.onSelectItem(null);
                lookBtn.gameObject.SetActive(false);
                return;
            }
        }
        gameSceneManager.instance.onSelectItem(tr.gameObject);
        lookBtn.gameObject.SetActive(true);
        // The slot name doubles as the text key passed to ShowText.
        ShowText.instance.showText(tr.name);
    }
    public void GetItem(Transform item, string itemName, int useTimes = 1)
    {
        // The item is recorded in storage first, with count 1 and the given use count, before any
        // animation.
        SQLManager.GetInstance().AddItem(itemName, 1, useTimes);
        // With no scene object to animate, gameSceneManager is notified right away.
        if (item == null)
        {
            gameSceneManager.instance.getItem(itemName);
            return;
        }
        // A copy is animated, not the scene object itself; it is moved under this UI keeping its
        // world position, then grown to twice its size at this UI's local origin over 0.5 seconds.
        GameObject go = GameObject.Instantiate(item.gameObject, item.position, item.rotation, item.parent) as GameObject;
        item = go.transform;
        item.SetParent(transform, true);
        item.gameObject.SetActive(true);
        // Setting the material to null makes the Image use the default UI material.
        item.GetComponent<Image>().material = null;
        item.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
        item.DOScale(2f, 0.5f).OnKill(() =>
        {
            onOver1(item, itemName);
        });
    }
    void onOver1(Transform item, string itemName)
    {
        // Shrinks to zero over half a second while moving toward the bag; onOver2 runs once the
        // shrink ends.
        item.DOScale(0, 0.5f).OnKill(() =>
        {
            onOver2(item, itemName);
        });
        if (itemRootShow.gameObject.activeSelf)
        {
            // With the bag open and fewer than six items, the copy aims at a row below beibao:
            // itemCount 3 gives y = 100 - 2 × 100 = -100.
            if (itemCount < 6)
            {
                item.DOLocalMove(new Vector3(beibao.transform.localPosition.x, 100 - (itemCount - 1) * 100, 0), 0.5f);
            }
            else
            {
                item.DOLocalMove(beibao.transform.localPosition, 0.5f);
            }
        }
        else
        {
            item.DOLocalMove(beibao.transform.localPosition, 0.5f);
        }
    }
    void onOver2(Transform item, string itemName)
    {
        item.gameObject.SetActive(false);
        // Only now is gameSceneManager told about the item, after the animation, and then the copy
        // is destroyed.
        gameSceneManager.instance.getItem(itemName);
        DestroyObject(item.gameObject);
    }
    void showLookItem(string name)
    {
        // Items without their own detail panel fall back to the generic Event_zhi panel.
        if (!showItemPanel(name))
        {
            showLookNorItem();
        }
    }
    public void heidLookItem()
    {
        if (lookBtn.gameObject.activeSelf)
            lookBtn.gameObject.SetActive(false);
    }
    void showLookNorItem()
    {
        // Closes every other open item panel before the generic one is shown or reused.
        closeItemPanel(allShowObj["Event_zhi"]);//除去本身从其他界面
        GameObject go = allShowObj["Event_zhi"];
        // If the generic panel is already open it only gets "show" again, so no second copy is
        // loaded.
        if (go && go.gameObject.activeSelf)
        {
            go.SendMessage("show");
            return;
        }
        // PanelManager loads the panel by the name "Event_zhi"; the result is cached in allShowObj
        // for later clicks.
        go = PanelManager.GetInstance().Load(string.Empty, "Event_zhi");
        allShowObj["Event_zhi"] = go;
        go.SendMessage("show");
    }
    void hasEvent(string name)
    {
        // Names containing "_zhi" use the generic panel, except names containing "g1_bolipian",
        // which try their own panel.
        if (name.Contains("_zhi") && !name.Contains("g1_bolipian"))//道具展示
        {
            showLookNorItem();
            return;
        }
        showItemPanel(name);
    }
    bool showItemPanel(string name)
    {
        // Returns false only for names missing from allShowObj, which lets showLookItem fall back.
        if (allShowObj.ContainsKey(name))
        {
            closeItemPanel(allShowObj[name]);//除去本身从其他界面
            GameObject go = allShowObj[name];
            // An already open panel is left as is; Unity's bool check makes a destroyed panel
            // count as closed, so it is opened again.
            if (go && go.gameObject.activeSelf)
            {
                return true;
            }
            // Opens the panel named by entry 0 of the item's list; several items can map to the
            // same panel.
            go = gameSceneManager.instance.showPanel(showObjNameList[name][0], false, true);
            // Adds a shared "itemName" label from Resources common/itemName once per panel and
            // calls its EventItemShow.show.
            if (go.transform.Find("itemName") == null)
            {
                GameObject obj = Resources.Load("common/itemName") as GameObject;
                obj = GameObject.Instantiate(obj);
                obj.name = "itemName";
                obj.transform.SetParent(go.transform, false);
                obj.GetComponent<EventItemShow>().show();
            }
            allShowObj[name] = go;
            return true;
        }
        return false;
    }

    void closeItemPanel(GameObject selfobj)
    {
        // Calls lastPanel once for every other open panel; the dictionary is only read here, so
        // iterating Keys stays valid.
        foreach (var v1 in allShowObj.Keys)
        {
            GameObject go = allShowObj[v1];
            if (go && go.gameObject.activeSelf && go != selfobj)//除去本身
            {
                gameSceneManager.instance.lastPanel(false, false);
            }
        }
    }
    void closePanel(GameObject selfobj)
    {
        // Closes one panel through lastPanel when zhiOBJ is open and is not selfobj.
        if (zhiOBJ && zhiOBJ.gameObject.activeSelf && selfobj != zhiOBJ)//除去本身的对勾
        {
            gameSceneManager.instance.lastPanel(false, false);
        }
    }
}
