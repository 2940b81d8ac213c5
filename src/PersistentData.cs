using System.Collections.Generic;

/// <summary>
/// These values survive scene loads because they are static, and are read after the win scene
/// loads.
/// </summary>
public static class PersistentData
{
    #region Public Variables

    /// <summary>
    /// The time in second at the end of the game.
    /// </summary>
    public static float InGameTime;

    /// <summary>
    /// The scores points of the players at the end of the game.
    /// </summary>
    public static List<int> ScoresPoints;


    #endregion
}
