using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the UI's flying coins for reuse.
/// </summary>
public static class GamePoolManager
{
    private static readonly Stack<GameObject> uiGolds = new Stack<GameObject>();

    /// <summary>A coin from the pool, or from the coin view, under parent and active.</summary>
    public static GameObject CreateUIGold(Transform parent)
    {
        GameObject gold = uiGolds.Count > 0
            ? uiGolds.Pop()
            : GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIGold"), parent);
        gold.transform.SetParent(parent, false);
        gold.SetActive(true);
        return gold;
    }

    public static void RecoverUIGold(GameObject gold)
    {
        gold.SetActive(false);
        uiGolds.Push(gold);
    }
}
