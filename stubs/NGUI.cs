// Stand-in for NGUI: widgets, buttons with click delegates, panels, scroll views, grids.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled { get; set; } = true;

    // Reached by SendMessage("OnClick").
    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback _callback;

    public EventDelegate(Callback call) { _callback = call; }

    public bool Execute()
    {
        if (_callback == null) return false;
        _callback();
        return true;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate d = new EventDelegate(callback);
        list.Clear();
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UIPanel : MonoBehaviour
{
    public int depth { get; set; }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    // Content back to the top.
    public void ResetPosition()
    {
        // NGUI's ResetPosition moves the scroll view's panel back; this stub instead zeroes each
        // child's localPosition.
        foreach (Transform t in transform) t.localPosition = Vector3.zero;
    }
}

public class UIGrid : MonoBehaviour
{
    // Active children in one row, 200 apart.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(i * 200f, 0f, 0f);
            i++;
        }
    }
}

public static class NGUITools
{
    /// <summary>
    /// NGUI's AddChild also resets the child's local position, rotation and scale and copies the
    /// parent's layer; this stub only instantiates the prefab under the parent.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab) { return Object.Instantiate(prefab, parent?.transform); }
}
