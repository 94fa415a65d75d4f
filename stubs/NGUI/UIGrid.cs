// Stand-in for NGUI's UIGrid: when repositionNow is set, its next Update lays the children out in a row
// (Horizontal) or a column (Vertical), cellWidth/cellHeight apart, and clears the flag.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;
    public bool repositionNow;

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int slot = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (hideInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 p = child.localPosition;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * slot, 0f, p.z)
                : new Vector3(0f, -cellHeight * slot, p.z);
            slot++;
        }
    }
}
