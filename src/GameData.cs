using System.Collections.Generic;

/// <summary>
/// The player's progress in memory, filled from the saved data at start: coins, best score, the
/// chosen role and the owned roles.
/// </summary>
public static class GameData
{
    public static int GameToken;

    public static int MaxGameScore;

    public static int RoleIndex;

    public static List<int> roleIndexs = new List<int>();
}
