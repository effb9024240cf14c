using UnityEngine;

/// <summary>
/// Makes panels from their prefabs.
/// </summary>
public class PanelManager
{
    static PanelManager instance;

    public static PanelManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PanelManager();
        }
        return instance;
    }

    public GameObject LoadOther(string path, Transform parent)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(path) as GameObject);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A close-up panel: on the HUD, and on top of the scene's panel stack, from which lastPanel closes it.
    /// </summary>
    public GameObject Load(string path, string name)
    {
        GameObject go = LoadOther(path + name, uiManager.instance.transform);
        gameSceneManager.instance.panelStack.Add(go);
        return go;
    }
}
