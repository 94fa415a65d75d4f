// Stand-in for NGUI's UIEventListener: holds the onClick handler of a button object; OnClick (NGUI's click
// message, sent by the host) calls it.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    private void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return go.TryGetComponent(out UIEventListener listener) ? listener : go.AddComponent<UIEventListener>();
    }
}
