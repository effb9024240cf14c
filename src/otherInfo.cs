using System.Collections.Generic;

/// <summary>
/// The game's texts by id.
/// </summary>
public static class otherInfo
{
    static Dictionary<int, string> infos = new Dictionary<int, string>
    {
        { 26, "提示" },
        { 335, "你还没有已购买的帮助页" },
    };

    public static string getInfo(int id)
    {
        return infos[id];
    }
}
