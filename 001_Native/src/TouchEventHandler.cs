using System;
using UnityEngine;

/// <summary>
/// Reports presses of the screen: onPress(true) when pressed, onPress(false) when released. One
/// lives in each scene, since its handlers are never removed.
/// </summary>
public class TouchEventHandler : SingletonMonoBehaviour<TouchEventHandler>
{
    public event Action<bool> onPress;

    void Update()
    {
        if (onPress == null) return;
        if (Input.GetMouseButtonDown(0)) onPress(true);
        if (Input.GetMouseButtonUp(0)) onPress(false);
    }
}
