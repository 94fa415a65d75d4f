// Stand-in for NGUI's UIPanel: keeps its clip offset.
using UnityEngine;

public class UIPanel : UIRect
{
    public Vector2 clipOffset { get; set; }
}
