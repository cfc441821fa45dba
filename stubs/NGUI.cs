// Stand-in for NGUI, the outside UI library the game's screens are made with: only the members the
// game calls, holding their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    // A disabled button takes no clicks.
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
}

public class UISlider : MonoBehaviour
{
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private float _value;

    // Kept within 0..1 and, with more than one step, on a step; onChange runs when it changes.
    public float value
    {
        get { return _value; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (numberOfSteps > 1) v = (float)Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (v == _value) return;
            _value = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIPopupList : MonoBehaviour
{
    public string value;
}

public class TweenScale : MonoBehaviour { }

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback) { _callback = callback; }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list) d._callback();
    }
}
