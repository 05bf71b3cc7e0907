/*
 * Moves this object along one axis to follow the value of a UIScrollBar or UISlider on scrollBar.
 * Start records the starting position, Update polls the bar's value each frame, and
 * SetPositionByScrollValue places the object that fraction of scrollSpeed from the start, along y
 * for vertical or x for horizontal, and backwards when reverse is set. Start must run before the
 * first placement, or positions are measured from the origin.
 */
using UnityEngine;

[System.Serializable]
public class ScrollbarAttachmentPosX : MonoBehaviour {

Vector3 startPos = new Vector3(0,0,0);
Vector3 endPos = new Vector3(0,0,0);
float offset;

public GameObject scrollBar;
/// <summary>
/// Last clamped value applied, so Update skips repositioning while the bar's value is unchanged.
/// </summary>
float ratio;
public float scrollSpeed = 1;
public bool reverse = false;
public styles style = styles.vertical;

public virtual void Start()
{
    startPos = gameObject.transform.position;
    
    if(reverse)
    {
        if(style == styles.vertical)
        {
            endPos.x = startPos.x;
            endPos.y = startPos.y - scrollSpeed;
            endPos.z = startPos.z;
        }
        else if(style == styles.horizontal)
        {
            endPos.x = startPos.x - scrollSpeed;
            endPos.y = startPos.y;
            endPos.z = startPos.z;
        }
    }
    
    else
    {
        if(style == styles.vertical)
        {
            endPos.x = startPos.x;
            endPos.y = startPos.y + scrollSpeed;
            endPos.z = startPos.z;
        }
        else if(style == styles.horizontal)
        {
            endPos.x = startPos.x + scrollSpeed;
            endPos.y = startPos.y;
            endPos.z = startPos.z;
        }
    }
        
}

public virtual void Update()
{
    //check for UIScrollBar
    if(scrollBar)
    {
        // A UIScrollBar takes precedence, and the UISlider is checked only when there is none.
        if(scrollBar.GetComponent(typeof(UIScrollBar)))
        {
            if( ratio != ((UIScrollBar)scrollBar.GetComponent(typeof(UIScrollBar))).scrollValue )
            SetPositionByScrollValue(((UIScrollBar)scrollBar.GetComponent(typeof(UIScrollBar))).scrollValue);
        }
        
        //check for UISlider
        else if(scrollBar.GetComponent(typeof(UISlider)))
        {
            if(ratio != ((UISlider)scrollBar.GetComponent(typeof(UISlider))).sliderValue) SetPositionByScrollValue(((UISlider)scrollBar.GetComponent(typeof(UISlider))).sliderValue);
        }
    }
}

/// <summary>
/// Choose a position by a ratio (0-1) between this object's scroll range.
/// </summary>
public virtual void SetPositionByScrollValue   (   float v    )
{
    // Clamps v to 0..1, and a NaN fails v >= 0 and becomes 0.
    ratio = !(v >= 0)? 0: !(v <= 1)? 1 : v;
    
    // For example, ratio 0.25 with scrollSpeed 4 gives offset 1, so a vertical, non-reversed
    // object moves to startPos.y + 1.
    offset = ratio * scrollSpeed;
    
    // Starts from the current position so only the scrolling axis changes, and a style other than
    // vertical or horizontal leaves the object where it is.
    Vector3 pos = gameObject.transform.position;
    
    if(reverse)
    {
        if(style == styles.vertical)
        {
            pos.y = startPos.y - offset;
            gameObject.transform.position = pos;
        }
        else if(style == styles.horizontal)
        {
            pos.x = startPos.x - offset;
            gameObject.transform.position = pos;
        } 
    }
        
    else
    {
        if(style == styles.vertical)
        {
            pos.y = startPos.y + offset;
            gameObject.transform.position = pos;
        }
        else if(style == styles.horizontal)
        {
            pos.x = startPos.x + offset;
            gameObject.transform.position = pos;
        }   
    }
}
}
