/// <summary>
/// Start is the home, Run a run, Over the end of a run.
/// </summary>
public enum GameStateEnum
{
    Start,
    Run,
    Over
}

/// <summary>
/// Moves the game between its states.
/// </summary>
public class GameStateManager : Singleton<GameStateManager>
{
    /// <summary>
    /// Run resets every run counter before showing the run page and unpausing the player, so the
    /// player's first moving frame sees isDeath false and the chosen role's life.
    /// </summary>
    public void EnterNextState(GameStateEnum state)
    {
        GameEntityManager entities = Singletion<GameEntityManager>.Instance;
        GameManager game = Singletion<GameManager>.Instance;
        switch (state)
        {
            case GameStateEnum.Start:
                entities.ClearEntity();
                entities.InitScene();
                UIManager.Instance.ShowPage<UIGameStart>();
                break;
            case GameStateEnum.Run:
                game.curScore = 0;
                // If no role row has this Index, GetRoleDataBaseIndex gives null and reading Life
                // throws.
                game.life = GameStaticDataManager.GetRoleDataBaseIndex(GameData.RoleIndex).Life;
                game.reviveCount = 1;
                game.comboCount = 0;
                game.isCombo = false;
                game.isPause = false;
                game.isDeath = false;
                UIManager.Instance.ShowPage<UIGameRun>();
                entities.AllContinue();
                break;
            case GameStateEnum.Over:
                entities.AllPause();
                // Strictly greater: a tied score keeps the saved best and skips the write.
                if (game.curScore > GameData.MaxGameScore)
                {
                    GameData.MaxGameScore = game.curScore;
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("MaxScore", GameData.MaxGameScore);
                }
                // GetPage gives null until the run page has been shown once, so Over needs an
                // earlier Run.
                UIManager.Instance.GetPage<UIGameRun>().OpenClearing();
                break;
        }
    }
}
