// Stand-in for NGUI's UIInput: a text value, cut to characterLimit when that is above 0, shown by its
// label (as NGUI's, the first UILabel on its object or below) and running onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string text = "";

    public string value
    {
        get { return text; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (v == text)
            {
                return;
            }
            text = v;
            UILabel[] labels = GetComponentsInChildren<UILabel>();
            if (labels.Length > 0)
            {
                labels[0].text = v;
            }
            UIInput previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}
