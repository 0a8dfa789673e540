// Stand-in for NGUI, the UI library, which can't be had here: the widgets that the scripts set, and
// UICamera's notice of a change in the screen's size.
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Action onScreenResize;

    int width, height;

    void Awake()
    {
        width = Screen.width;
        height = Screen.height;
    }

    void Update()
    {
        if (width == Screen.width && height == Screen.height) return;
        width = Screen.width;
        height = Screen.height;
        if (onScreenResize != null) onScreenResize();
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour { }
