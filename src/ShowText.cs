using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's line of text.
/// </summary>
public class ShowText : MonoBehaviour
{
    public static ShowText instance;

    void Awake()
    {
        instance = this;
    }

    public void showText(string text)
    {
        GetComponent<Text>().text = text;
    }
}
