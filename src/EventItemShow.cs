using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the name of the selected bag item.
/// </summary>
public class EventItemShow : MonoBehaviour
{
    public void show()
    {
        GetComponent<Text>().text = gameSceneManager.instance.GetSelectOBJ().name;
    }
}
