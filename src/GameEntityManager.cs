using UnityEngine;

/// <summary>
/// The entities of the scene: the player of the chosen role.
/// </summary>
public class GameEntityManager
{
    public PlayerCtrl playerCtrl;

    /// <summary>Makes the player of GameData.RoleIndex, paused until a run begins.</summary>
    public void InitScene()
    {
        playerCtrl = new GameObject("Player" + GameData.RoleIndex).AddComponent<PlayerCtrl>();
    }

    public void ClearEntity()
    {
        if (playerCtrl != null)
        {
            Object.Destroy(playerCtrl.gameObject);
        }
        playerCtrl = null;
    }

    public void AllPause()
    {
        playerCtrl.isPause = true;
    }

    public void AllContinue()
    {
        playerCtrl.isPause = false;
    }
}

/// <summary>
/// The player on the road. Unless paused or dead it turns to TurnDirection and runs along it each
/// frame, its distance down the road being the score. Running off the road costs a life and puts it
/// back in the middle; with no life left it dies and the run page offers the revive.
/// </summary>
public class PlayerCtrl : MonoBehaviour
{
    private const float Speed = 10f;

    private const float RoadHalfWidth = 5f;

    public Vector3 TurnDirection;

    public bool isPause = true;

    private Animator animator;

    private void Awake()
    {
        animator = gameObject.AddComponent<Animator>();
    }

    private void Update()
    {
        GameManager game = Singletion<GameManager>.Instance;
        if (isPause || game.isDeath)
        {
            return;
        }
        transform.localEulerAngles = TurnDirection;
        float heading = TurnDirection.y * Mathf.Deg2Rad;
        transform.localPosition += new Vector3(Mathf.Sin(heading), 0, Mathf.Cos(heading)) * (Speed * Time.deltaTime);
        game.curScore = Mathf.FloorToInt(transform.localPosition.z);
        if (Mathf.Abs(transform.localPosition.x) <= RoadHalfWidth)
        {
            return;
        }
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
        game.life--;
        UIGameRun run = UIManager.Instance.GetPage<UIGameRun>();
        run.SetHp();
        if (game.life <= 0)
        {
            game.isDeath = true;
            run.OpenRecive();
        }
    }

    public void ReciveAnimation()
    {
        animator.Play("Revive");
    }

    /// <summary>Alive again, in the middle of the road and heading down it.</summary>
    public void Recive()
    {
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
        TurnDirection = Vector3.zero;
    }
}
