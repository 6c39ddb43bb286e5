using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of the UI, opened and closed through UIManager. Its view is loaded from PrefabPathName()
/// on the first show, which calls Awake; every show sets data, then calls Refresh and Start.
/// </summary>
public abstract class BaseUIPage
{
    public GameObject gameobject;

    public Transform transform;

    public object data;

    internal readonly UIPageMode mode;

    /// <summary>The pages this one hid when shown, shown again when it closes.</summary>
    internal List<BaseUIPage> hiddenPages = new List<BaseUIPage>();

    protected BaseUIPage(UIPageType type, UIPageMode mode, UIPageCollider collider)
    {
        this.mode = mode;
    }

    protected abstract string PrefabPathName();

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Refresh()
    {
    }

    public virtual void Update()
    {
    }

    internal void Load(Transform root)
    {
        gameobject = GameObject.Instantiate(Resources.Load<GameObject>(PrefabPathName()), root);
        gameobject.name = GetType().Name;
        transform = gameobject.transform;
        Awake();
    }

    internal void Show(object data)
    {
        this.data = data;
        gameobject.SetActive(true);
        Refresh();
        Start();
    }
}

public enum UIPageType
{
    Normal
}

/// <summary>HideOther hides the pages shown before it; DoNothing and NeedBack show over them.</summary>
public enum UIPageMode
{
    DoNothing,
    HideOther,
    NeedBack
}

public enum UIPageCollider
{
    None
}
