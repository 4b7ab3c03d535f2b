using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows views from prefab/&lt;viewName&gt; and keeps each under its name until hidden.
/// </summary>
public class ViewManager : MonoBehaviour
{
    public static ViewManager _instance;

    private Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// A null parent puts the view under the object named "Canvas".
    /// </summary>
    public GameObject Show(string viewName, Transform parent)
    {
        if (parent == null)
        {
            parent = GameObject.Find("Canvas").transform;
        }
        var go = (GameObject)Instantiate(Resources.Load("prefab/" + viewName), parent, false);
        go.name = viewName;
        views[viewName] = go;
        return go;
    }

    public void Hide(string viewName)
    {
        GameObject go;
        if (views.TryGetValue(viewName, out go))
        {
            views.Remove(viewName);
            Destroy(go);
        }
    }
}
