/*
 * Picks one entry of textList at random on start and shows it on the UILabel on this object. It
 * disables itself when that label or the list is missing or empty.
 */
using System;
using UnityEngine;
[Serializable]
public class rngText : MonoBehaviour
{
    private UILabel label;
    private string text;
    private int textIndex;
    public string[] textList;
    public virtual void Start()
    {
        label = (UILabel)this.gameObject.GetComponent(typeof(UILabel));
        if (!label)
        {
            Debug.Log("No label found.");
            this.enabled = false;
        }
        else if (textList.Length <= 0)
        {
            Debug.Log("Text list is empty");
            this.enabled = false;
        }
        else
        {
            // With int arguments Random.Range excludes the maximum, so three entries give index 0,
            // 1 or 2.
            textIndex = UnityEngine.Random.Range(0, textList.Length);
            text = textList[textIndex];
            label.text = text;
        }
    }
    public virtual void Update()
    {
    }
}
