using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The help panel: this level's help pages, shown at the current one.
/// </summary>
public class helpPanel : MonoBehaviour
{
    public static void changeCurPage(int page)
    {
        PlayerPrefs.SetInt("helpPage" + GameManager.cur_level, page);
    }

    public static int getCurPage()
    {
        return PlayerPrefs.GetInt("helpPage" + GameManager.cur_level, 1);
    }

    void Start()
    {
        GetComponent<Text>().text = getCurPage() + string.Empty;
    }
}
