using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens and closes the pages under the UI root. A page shown again moves to the top, and closing
/// a page shows again the pages it hid.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public Transform uiRoot;

    public Camera uiCamera;

    private readonly Dictionary<Type, BaseUIPage> pages = new Dictionary<Type, BaseUIPage>();

    /// <summary>The open pages, the top one last.</summary>
    private readonly List<BaseUIPage> openPages = new List<BaseUIPage>();

    public T ShowPage<T>(object data = null) where T : BaseUIPage, new()
    {
        T page = GetPage<T>();
        if (page == null)
        {
            page = new T();
            pages[typeof(T)] = page;
            page.Load(uiRoot);
        }
        openPages.Remove(page);
        if (page.mode == UIPageMode.HideOther)
        {
            page.hiddenPages = openPages.Where(p => p.gameobject.activeSelf).ToList();
            page.hiddenPages.ForEach(p => p.gameobject.SetActive(false));
        }
        openPages.Add(page);
        page.Show(data);
        return page;
    }

    /// <summary>A loaded page, or null.</summary>
    public T GetPage<T>() where T : BaseUIPage
    {
        return pages.TryGetValue(typeof(T), out BaseUIPage page) ? (T)page : null;
    }

    /// <summary>Closes the top page.</summary>
    public void ClosePage()
    {
        if (openPages.Count > 0)
        {
            Close(openPages[openPages.Count - 1]);
        }
    }

    public void ClosePage<T>() where T : BaseUIPage
    {
        T page = GetPage<T>();
        if (page != null && openPages.Contains(page))
        {
            Close(page);
        }
    }

    private void Close(BaseUIPage page)
    {
        openPages.Remove(page);
        page.gameobject.SetActive(false);
        page.hiddenPages.Where(openPages.Contains).ToList().ForEach(p => p.gameobject.SetActive(true));
        page.hiddenPages.Clear();
    }

    /// <summary>Calls Update of each shown page, once a frame.</summary>
    public void Update()
    {
        foreach (BaseUIPage page in openPages.ToArray())
        {
            if (page.gameobject.activeSelf)
            {
                page.Update();
            }
        }
    }
}
