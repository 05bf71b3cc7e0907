// Stand-in for the NGUI interface plug-in: widgets that hold their state. A value the player changes
// (slider, checkbox, popup) tells the widget's object as NGUI does (OnSliderChange, OnActivate,
// OnSelectionChange); a click is the message OnClick sent to the clicked object. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
}

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour
{
    float value;
    public float sliderValue
    {
        get { return value; }
        set { float v = Mathf.Clamp01(value); if (v == this.value) return; this.value = v; Engine.Send(gameObject, "OnSliderChange", v); }
    }
}

public class UIScrollBar : MonoBehaviour
{
    public float scrollValue { get; set; }
}

public class UICheckbox : MonoBehaviour
{
    bool isOn;
    public bool isChecked
    {
        get { return isOn; }
        set { if (value == isOn) return; isOn = value; Engine.Send(gameObject, "OnActivate", value); }
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    string chosen;
    public string selection
    {
        get { return chosen; }
        set { if (value == chosen) return; chosen = value; Engine.Send(gameObject, "OnSelectionChange", value); }
    }
}

public class UIButton : MonoBehaviour
{
    public Color hover = new Color(0.88f, 0.78f, 0.5f, 1);
    public GameObject tweenTarget;
    // The colour the button shows: its hover colour while highlighted.
    public void UpdateColor(bool highlighted, bool instant)
    {
        UIWidget w = tweenTarget ? tweenTarget.GetComponent<UIWidget>() : GetComponent<UIWidget>();
        if (w && highlighted) w.color = hover;
    }
}

// Forwards a click on its object to functionName on its target (its own object when none is set), with
// the button's object as the argument.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick() { Engine.Send(target ? target : gameObject, functionName, gameObject); }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject { get; set; }
}
