/*
 * Builds the game's scene in code and registers blank prefabs, sprites and clips with Host under
 * the same paths the scripts pass to Resources.Load. The scene stays inactive while the HUD and
 * the three slot puzzles are wired, and is then activated. Tap, Run and Status drive the built
 * scene: Tap fires one button's onClick, Run steps Host in fixed 0.05 s frames, and Status prints
 * one line of game state. The static root is set by Build and read by Tap and Status, so Build
 * must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: what the Unity scene and the Resources folder would hold, built in code with
/// blank placeholder art, then frames and taps. The tests build the same scene.
/// </summary>
public static class ExampleScene
{
    /// <summary>
    /// Fixed step for every frame that Run plays; Run(1.2f) plays 1.2 / 0.05 = 24 frames.
    /// </summary>
    public const float frameTime = 0.05f;
    public static Transform root;

    public static GameObject Build(string dataPath, int level = 1)
    {
        // Set before anything opens the save data, because SQLManager keeps its game.db file under
        // this folder.
        Application.persistentDataPath = dataPath;
        // GameManager.goToPJ and moGame build their market URLs from the identifier and
        // companyName.
        Application.identifier = "com.example.escaperoom";
        Application.companyName = "ExampleStudio";
        // Status prints Application.loadedLevelName, and baseGuizi.setLevelInGame stores it as the
        // puzzle's scene.
        Application.LoadLevelAsync("room1");
        // Set before anything wakes, because GameManager and helpPanel build their PlayerPrefs
        // keys from cur_level ("buyPage1", "helpPage1").
        GameManager.cur_level = level;
        RegisterAssets();
        // Built inactive: the inspector's values are set before anything wakes.
        GameObject scene = new GameObject("scene");
        scene.SetActive(false);
        // Node, Puzzle and BuildHud hang their objects under root, and Tap and Status search from
        // it, so it must be set before any of them run.
        root = scene.transform;
        Node(root, "gameSceneManager").gameObject.AddComponent<gameSceneManager>();
        AddText(root, "ShowText").gameObject.AddComponent<ShowText>();
        BuildHud();

        // The first two puzzles start with their items in the wrong slots.
        putItem_op_canGet1 puzzle1 = Puzzle("puzzle1", 2, false, "g1敲击棍", "g1录音笔关").AddComponent<putItem_op_canGet1>();
        puzzle1.useItems = "g1敲击棍,g1录音笔关";
        puzzle1.defValue = "g1录音笔关,g1敲击棍";
        // Each puzzle gets its own opIndex because SQLManager keys a saved layout by (opIndex,
        // level, scene); two puzzles sharing an index would overwrite each other's layout.
        puzzle1.saveCanGetPutOpIndex = "1";
        Opens(puzzle1);
        putItem_op_canGet2 puzzle2 = Puzzle("puzzle2", 2, true, "g1_齿轮", "g1_铜币").AddComponent<putItem_op_canGet2>();
        puzzle2.useItems = "g1_齿轮,g1_铜币";
        puzzle2.defValue = "g1_铜币,g1_齿轮";
        puzzle2.saveCanGetPutOpIndex = "2";
        Opens(puzzle2);
        // The key puzzle opens its door while the key is in.
        putItem_op_canGet_反复操作 puzzle3 = Puzzle("puzzle3", 1, false, "g1_钥匙").AddComponent<putItem_op_canGet_反复操作>();
        puzzle3.useItems = "g1_钥匙";
        puzzle3.defValue = "g1_钥匙";
        puzzle3.saveCanGetPutOpIndex = "3";
        // Placing the key shows the door and hides the lock, and picking it up does the reverse,
        // because the same two arrays are reused with their roles swapped.
        puzzle3.放置后要完成的操作 = new[] { puzzle3.transform.Find("door").gameObject };
        puzzle3.放置后要关闭的操作 = new[] { puzzle3.transform.Find("lock").gameObject };
        puzzle3.拾取后要完成的操作 = puzzle3.放置后要关闭的操作;
        puzzle3.拾取后要关闭的操作 = puzzle3.放置后要完成的操作;
        // Puzzle() builds the door inactive and the lock active; these two lines flip that, so
        // puzzle3 starts open with its key already placed, as its defValue gives.
        puzzle3.transform.Find("door").gameObject.SetActive(true);
        puzzle3.transform.Find("lock").gameObject.SetActive(false);

        // Activation wakes every component, and each one finds its fields already set.
        scene.SetActive(true);
        return scene;
    }

    static void RegisterAssets()
    {
        foreach (string path in new[] { "Prefabs/public/storePanel", "Prefabs/public/voicePanel", "Prefabs/public/setingPanel",
            "Prefabs/public/ADPanel", "Prefabs/public/CJPanel", "Prefabs/public/taskPanel", "help/helpPanel_buy",
            "Event_g1_敲击棒", "Event_g1_录音笔" })
        {
            Prefab(path);
        }
        // helpPanel.Start writes the page number into this object's Text, so the prefab needs both
        // components.
        GameObject help = Prefab("help/helpPanel");
        help.AddComponent<Text>();
        help.AddComponent<helpPanel>();
        foreach (string path in new[] { "common/itemName", "Event_zhi" })
        {
            // EventItemShow.show writes the selected item's name into a Text on the same object.
            GameObject label = Prefab(path);
            label.AddComponent<Text>();
            label.AddComponent<EventItemShow>();
        }
        // The title, text and ok children match the names that GameManager.showMessage looks up on
        // the panel it makes.
        Transform message = Prefab("Prefabs/public/messagePanel").transform;
        AddText(message, "title");
        AddText(message, "text");
        AddButton(message, "ok");
        foreach (string path in new[] { "wpl/g1敲击棍", "item1/g1录音笔关", "default" })
        {
            Host.Register(path, new Sprite { name = path });
        }
        foreach (string path in new[] { "music/btnCommon", "music/lookItem" })
        {
            Host.Register(path, new AudioClip { name = path });
        }
    }

    // A blank prefab registered at path.
    static GameObject Prefab(string path)
    {
        // Only the last path segment becomes the object's name: "help/helpPanel" gives
        // "helpPanel". For a path with no '/', LastIndexOf returns -1 and the whole string is
        // used.
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Host.Register(path, prefab);
        return prefab;
    }

    static void BuildHud()
    {
        Transform hud = Node(root, "HUD");
        Transform menu = Node(Node(hud, "mask"), "root");
        // root2 is hung on the mask made on the line above, found again with Find.
        Transform menu2 = Node(hud.Find("mask"), "root2");
        foreach (string name in new[] { "Button_home", "Button_dianzan", "Button_removeAD", "shouqi" })
        {
            AddButton(menu, name);
        }
        AddText(AddButton(menu, "Button_Gold"), "Text");
        foreach (string name in new[] { "more_game", "chenjiu", "Button_voice" })
        {
            AddButton(menu2, name);
        }
        AddButton(hud, "Button_setting").gameObject.SetActive(false);
        Node(hud, "adBG");
        Transform bar = Node(hud, "itemRoot");
        bar.localPosition = new Vector3(641f, 10.475f, 0);
        bar.gameObject.SetActive(false);
        AddButton(bar, "huiqu");
        Transform slots = Node(Node(Node(bar, "root"), "Viewport"), "root");
        // Six empty slots make up the item bar's bag.
        for (int i = 0; i < 6; i++)
        {
            Slot(slots);
        }
        // A seventh slot sits directly on the HUD and starts hidden.
        Slot(hud).gameObject.SetActive(false);
        AddButton(hud, "look").gameObject.SetActive(false);
        AddButton(Node(hud, "Button_vedio"), "Button");
        AddButton(hud, "Button_removeAD");
        Transform task = AddButton(hud, "Button_task");
        Node(task, "1").gameObject.SetActive(false);
        Node(task, "2");
        Node(hud, "time").gameObject.SetActive(false);

        uiManager ui = hud.gameObject.AddComponent<uiManager>();
        ui.beibao = AddButton(hud, "beibao");
        ui.beibao.localPosition = new Vector3(560, -300, 0);
        ui.openBeibao = AddButton(hud, "openBeibao");
        ui.btn_store = AddButton(hud, "btn_store");
        ui.go_homeBtn = AddButton(hud, "go_homeBtn");
        // Status reads these two Text fields for its tips and pages counts.
        ui.showTipsCount = AddText(AddButton(hud, "Button_help"), "tips").GetComponent<Text>();
        ui.showBuyPageCountText = AddText(AddButton(hud, "Button_buyhelp"), "count").GetComponent<Text>();
    }

    // An empty bag slot.
    static Transform Slot(Transform parent)
    {
        // The slot's item image (daoju) and its highlight (Image_jihuo) both start hidden, so the
        // slot shows empty.
        Transform slot = AddButton(parent, "item");
        Node(slot, "daoju").gameObject.AddComponent<Image>();
        slot.Find("daoju").gameObject.SetActive(false);
        Node(slot, "Image_jihuo").gameObject.SetActive(false);
        return slot;
    }

    // Slots 1..n under itemRoot, each holding every item (inactive), a button for each slot, and the
    // door and lock that the solve opens and closes. With deep, each item holds the icon/image that flies.
    static GameObject Puzzle(string name, int slotCount, bool deep, params string[] items)
    {
        // For example, Puzzle("p", 2, false, "a", "b") builds p/itemRoot/1/a, 1/b, 2/a and 2/b,
        // all inactive, plus the buttons p/btn/1 and p/btn/2.
        Transform puzzle = Node(root, name);
        Transform itemRoot = Node(puzzle, "itemRoot");
        Transform buttons = Node(puzzle, "btn");
        for (int i = 1; i <= slotCount; i++)
        {
            // i + string.Empty turns the slot number into its name ("1", "2"); the button for that
            // slot gets the same name.
            Transform slot = Node(itemRoot, i + string.Empty);
            foreach (string item in items)
            {
                Transform itemNode = Node(slot, item);
                itemNode.gameObject.AddComponent<Image>();
                if (deep)
                {
                    Node(Node(itemNode, "icon"), "image").gameObject.AddComponent<Image>();
                }
                itemNode.gameObject.SetActive(false);
            }
            slot.gameObject.SetActive(false);
            AddButton(buttons, i + string.Empty);
        }
        // The door starts hidden; Status reports a puzzle as open only while its door is active.
        Node(puzzle, "door").gameObject.SetActive(false);
        Node(puzzle, "lock");
        return puzzle.gameObject;
    }

    static void Opens(baseGuizi puzzle)
    {
        // On a solve, baseGuizi.onOpen shows this puzzle's own door and hides its own lock.
        puzzle.完成后要打开的物体列表 = new[] { puzzle.transform.Find("door").gameObject };
        puzzle.完成后要关闭的物体列表 = new[] { puzzle.transform.Find("lock").gameObject };
    }

    static Transform Node(Transform parent, string name)
    {
        Transform node = new GameObject(name).transform;
        // Passing false keeps the new node's local position, rotation and scale as they are under
        // the new parent.
        node.SetParent(parent, false);
        return node;
    }

    static Transform AddButton(Transform parent, string name)
    {
        Transform node = Node(parent, name);
        node.gameObject.AddComponent<Button>();
        return node;
    }

    static Transform AddText(Transform parent, string name)
    {
        Transform node = Node(parent, name);
        node.gameObject.AddComponent<Text>();
        return node;
    }

    /// <summary>
    /// A tap on the object at path under the scene root; refused when it is not active on screen.
    /// </summary>
    public static bool Tap(string path)
    {
        // The path is relative to root, such as "HUD/beibao". A tap is refused when the object is
        // missing, is inactive anywhere up its hierarchy, or has no Button.
        Transform tr = root.Find(path);
        if (tr == null || !tr.gameObject.activeInHierarchy || tr.GetComponent<Button>() == null)
        {
            return false;
        }
        // The onClick listeners run at once, before Tap returns true.
        tr.GetComponent<Button>().onClick.Invoke();
        return true;
    }

    public static void Run(float seconds)
    {
        // The frame count is rounded, so Run(1.2f) plays 24 frames, and any time under 0.025 s
        // plays none.
        for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
        {
            Host.RunFrame(frameTime);
        }
    }

    public static string Status()
    {
        // selected can be null; the Unity object test below then prints "none".
        GameObject selected = gameSceneManager.instance.GetSelectOBJ();
        List<string> panels = new List<string>();
        foreach (Transform child in Children(uiManager.instance.transform))
        {
            // Only active direct children of the HUD whose names end in "(Clone)" are listed: the
            // copies that Instantiate makes, which Unity names with that suffix.
            if (child.gameObject.activeSelf && child.name.EndsWith("(Clone)"))
            {
                panels.Add(child.name);
            }
        }
        List<string> open = new List<string>();
        foreach (string puzzle in new[] { "puzzle1", "puzzle2", "puzzle3" })
        {
            if (root.Find(puzzle + "/door").gameObject.activeSelf)
            {
                open.Add(puzzle);
            }
        }
        return "bag: [" + string.Join(", ", uiManager.instance.itemListName.ToArray()) + "]  selected: " + (selected ? selected.name : "none")
            + "  panels: [" + string.Join(", ", panels) + "]  open: [" + string.Join(", ", open) + "]  tips: " + uiManager.instance.showTipsCount.text
            + "  pages: " + uiManager.instance.showBuyPageCountText.text + "  scene: " + Application.loadedLevelName;
    }

    /// <summary>
    /// Children are read by index up to childCount, one at a time.
    /// </summary>
    static IEnumerable<Transform> Children(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            yield return parent.GetChild(i);
        }
    }
}
