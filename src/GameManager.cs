using System;

/// <summary>
/// The state of the current run, and the coin total the pages show while it counts to a new one.
/// </summary>
public class GameManager
{
    /// <summary>Frames the shown coin total takes to reach a new one.</summary>
    private const int TokenCountFrames = 20;

    public int curScore;

    public int life;

    public int reviveCount;

    public int comboCount;

    public bool isCombo;

    public bool isPause;

    public bool isDeath;

    /// <summary>1 steers by the touch panel, any other value by the tap panel.</summary>
    public int operation = 1;

    /// <summary>When the last restart interstitial was shown.</summary>
    public DateTime lastDate;

    public bool isUpdateToken;

    public float curToken;

    public float interval;

    /// <summary>The shown coin total counts from oldTotal to GameData.GameToken, stepped by the pages' UpdateToken.</summary>
    public void SetCurToken(int oldTotal)
    {
        curToken = oldTotal;
        interval = (GameData.GameToken - oldTotal) / (float)TokenCountFrames;
        isUpdateToken = true;
    }
}
