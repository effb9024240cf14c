using UnityEngine;

/// <summary>
/// Base of the slot puzzles: where the puzzle stands (level and scene) and what it opens and closes.
/// </summary>
public class baseGuizi : MonoBehaviour
{
    public int LevelInGame;
    public string sceneInGame;
    public GameObject[] 完成后要打开的物体列表 = new GameObject[0];
    public GameObject[] 完成后要关闭的物体列表 = new GameObject[0];
    [Tooltip("是否可以操作")]
    public bool canOP = true;

    public void setLevelInGame()
    {
        LevelInGame = GameManager.cur_level;
        sceneInGame = Application.loadedLevelName;
    }

    public bool GetCanOp()
    {
        return canOP;
    }

    public void onOpen()
    {
        foreach (GameObject go in 完成后要打开的物体列表)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in 完成后要关闭的物体列表)
        {
            go.SetActive(false);
        }
    }
}
