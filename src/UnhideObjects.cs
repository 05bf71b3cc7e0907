/*
 * Reactivates registered GameObjects once their recorded position comes within an area bounded by
 * four marker objects that are looked up by name. addObject stores each object, with its vertical
 * and horizontal border margins, in parallel lists that share one index. Update polls on a timer
 * and passes each qualifying index to unhide, which activates the object and removes it from every
 * list. Start must run first so that the markers and the polling interval are set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UnhideObjects : MonoBehaviour
{
	public bool debugBehavior = false;
    public string ScreenBottomName = "ScreenBottom";
    GameObject ScreenBottom;
    public string ScreenLeftName = "ScreenLeft";
    GameObject ScreenLeft;
    public string ScreenRightName = "ScreenRight";
    GameObject ScreenRight;
    public string ScreenTopName = "ScreenTop";
    GameObject ScreenTop;
    /// <summary>
    /// Checks per second. Start turns this into the interval, so 4 gives 0.25 seconds, and 0 gives
    /// an infinite interval so the checks never run.
    /// </summary>
    public int fps = 4;

    /// <summary>
    /// Tracks the number of entries in the parallel lists and sets the starting index of the loop
    /// in Update.
    /// </summary>
    int count;
    public List<GameObject> objectArray;//objects to check
    /// <summary>
    /// Captured once in addObject and not refreshed, so the check uses where the object stood when
    /// it was registered.
    /// </summary>
    public List<Vector3> posArray;//the last known position of object
    public List<float> vBorders;
    public List<float> hBorders;

    float acc;
    float frequency;

	public virtual void Start ()
	{
		if(debugBehavior) Debug.Log(gameObject.name + ".UnhideObjects.Start(): Initializing");
		frequency = (1f/fps);
		if(debugBehavior) Debug.Log(gameObject.name + ".UnhideObjects.Start(): frequency: " + frequency.ToString("f2") + ", fps: " + fps);

		// A marker that is not found stays null, and IsOnscreen then skips that side, leaving it
		// unbounded.
		ScreenBottom = GameObject.Find(ScreenBottomName);
        ScreenLeft = GameObject.Find(ScreenLeftName);
        ScreenRight = GameObject.Find(ScreenRightName);
        ScreenTop = GameObject.Find(ScreenTopName);
	}

	public virtual void Update ()
	{
        acc += Time.deltaTime;

        // acc is reset to 0 rather than reduced by the interval, so any time beyond the interval
        // is dropped.
        if(acc >= frequency)
        {
            // Walks backwards because unhide removes index i, which shifts only the entries after
            // it, and those were already checked.
            for(int i = count - 1; i >= 0; i--)
            {
                if(IsOnscreen(posArray[i], vBorders[i], hBorders[i]))
                    unhide(i);
            }
            acc = 0;
        }
	}

    public virtual void addObject(GameObject hideObject, float vBorder, float hBorder)
    {
		if(debugBehavior) Debug.Log(gameObject.name + ".UnhideObjects.addObject(): Adding object [" + hideObject.name + "] with borders of (V: " + vBorder.ToString("f1") + " H: " + hBorder.ToString("f1") + ")");
		// Duplicates are ignored, which keeps each object at a single index. The debug message
		// above still prints for them.
		if(objectArray.Contains(hideObject))return;
        objectArray.Add(hideObject);
        vBorders.Add(vBorder);
        hBorders.Add(hBorder);
        posArray.Add(hideObject.transform.position);
        count++;
    }

    /// <summary>
    /// The borders widen the accepted area on each side. With the bottom marker at y -5, a point at
    /// y -6 with vBorder 1 passes, because -6 + 1 &gt;= -5. Every marker that exists must pass, and
    /// the first failing side returns false.
    /// </summary>
    public virtual bool IsOnscreen(Vector3 v, float vBorder, float hBorder)
    {
        if(ScreenBottom != null)
        {
            if (!(v.y + vBorder >= ScreenBottom.transform.position.y))
            {
                if (debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.IsOnscreen(): point is off bottom of screen");
                return false;
            }
        }

        if (ScreenLeft != null)
        {
            if (!(v.x + hBorder >= ScreenLeft.transform.position.x))
            {
                if (debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.IsOnscreen(): point is off left of screen");
                return false;
            }
        }

        if(ScreenRight != null)
        {
            if (!(v.x - hBorder <= ScreenRight.transform.position.x))
            {
                if (debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.IsOnscreen(): point is off right of screen");
                return false;
            }
        }

        if(ScreenTop != null)
        {
            if (!(v.y - vBorder <= ScreenTop.transform.position.y))
            {
                if (debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.IsOnscreen(): point is off top of screen");
                return false;
            }
        }

        if(debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.IsOnscreen(): point is onscreen");
        return true;
    }

    public virtual void unhide(int i)
    {
        if(objectArray[i] != null)
        {
            if (debugBehavior) Debug.Log(gameObject.name + ".UnhideCamera.unhide(): unhiding [" + objectArray[i].name + "]");
            // All four lists lose entry i together so the remaining indices stay aligned. A null
            // entry is left in place.
            objectArray[i].SetActive(true);
            objectArray.Remove(objectArray[i]);
            vBorders.RemoveAt(i);
            hBorders.RemoveAt(i);
            posArray.RemoveAt(i);
            count--;
        }
    }
}
