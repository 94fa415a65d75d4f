// Stand-in for NGUI's UIProgressBar and UISlider: a value clamped to 0..1, snapped to numberOfSteps when that
// is above 1, that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private float amount = 1f;

    public float value
    {
        get
        {
            return numberOfSteps > 1 ? Snap(amount) : amount;
        }
        set
        {
            float before = this.value;
            amount = Mathf.Clamp01(value);
            if (before == this.value)
            {
                return;
            }
            UIProgressBar previous = current;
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

    private float Snap(float v)
    {
        return Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
    }
}

public class UISlider : UIProgressBar
{
}
