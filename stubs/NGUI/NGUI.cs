// Replacement for the NGUI members the scripts call (widgets, panel, button, slider, delegates),
// written from their callers: values and callbacks only, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
    }

    public Color color = Color.white;
    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }

    /// <summary>Gives this widget its own four anchors, spanning the target.</summary>
    public void SetAnchor(Transform target)
    {
        leftAnchor = new AnchorPoint { target = target };
        rightAnchor = new AnchorPoint { target = target, relative = 1 };
        bottomAnchor = new AnchorPoint { target = target };
        topAnchor = new AnchorPoint { target = target, relative = 1 };
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}

public class UISlider : MonoBehaviour
{
    float current;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>From 0 to 1; a change runs onChange.</summary>
    public float value
    {
        get => current;
        set
        {
            if (current == value)
                return;
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var entry = new EventDelegate(callback);
        list.Add(entry);
        return entry;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate entry in list.ToArray())
            entry.callback();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
