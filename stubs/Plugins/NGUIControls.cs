// Stand-in for NGUI (Tasharen Entertainment's UI plug-in): buttons, grid, toggle and slider keep their values.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;
    public string normalSprite { get; set; }
    public virtual bool isEnabled { get; set; } = true;
}

public class UIGrid : UIWidgetContainer
{
    public bool repositionNow;
}

public class UIToggle : UIWidgetContainer
{
    public bool value { get; set; }
}

public class UISlider : UIWidgetContainer
{
    public float value { get; set; }
}
