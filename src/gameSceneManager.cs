using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's scene: the selected bag item, items into and out of the bag, and the stack of close-up
/// panels.
/// </summary>
public class gameSceneManager : MonoBehaviour
{
    public static gameSceneManager instance;
    GameObject selectOBJ;
    Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    public List<GameObject> panelStack = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public void onSelectItem(GameObject go)
    {
        selectOBJ = go;
    }

    public GameObject GetSelectOBJ()
    {
        return selectOBJ;
    }

    public void getItem(Transform item, string itemName)
    {
        uiManager.instance.GetItem(item, itemName);
    }

    public void getItem(string itemName)
    {
        uiManager.instance.addItem(itemName);
    }

    public void useItem(string itemName, bool endSelect)
    {
        uiManager.instance.deleItem(itemName);
        if (endSelect)
        {
            selectOBJ = null;
            uiManager.instance.clearSeleObj(null);
        }
    }

    /// <summary>
    /// Opens the panel of that name, made once and opened again on later calls, on top of the stack.
    /// </summary>
    public GameObject showPanel(string panelName, bool a, bool b)
    {
        GameObject go;
        if (!panels.TryGetValue(panelName, out go) || go == null)
        {
            go = PanelManager.GetInstance().Load(string.Empty, panelName);
            panels[panelName] = go;
        }
        go.SetActive(true);
        panelStack.Remove(go);
        panelStack.Add(go);
        return go;
    }

    /// <summary>
    /// Closes the open panel on top of the stack.
    /// </summary>
    public void lastPanel(bool a, bool b)
    {
        while (panelStack.Count > 0)
        {
            GameObject go = panelStack[panelStack.Count - 1];
            panelStack.RemoveAt(panelStack.Count - 1);
            if (go && go.activeSelf)
            {
                go.SetActive(false);
                return;
            }
        }
    }
}
