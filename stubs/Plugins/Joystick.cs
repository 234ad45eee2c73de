// Stand-in for the virtual joystick asset (a uGUI stick) that MovingCube reads; the host drags it.
using System;
using UnityEngine;

/// <summary>
/// Virtual stick: Position is the drag offset from its centre over radius, length at most 1, zero when released.
/// </summary>
public class Joystick : MonoBehaviour
{
    public float radius = 100f;

    public Vector2 Position { get; private set; }

    /// <summary>Holds the stick at a screen-space offset from its centre.</summary>
    public void Drag(Vector2 offset)
    {
        float x = offset.x / radius, y = offset.y / radius, m = MathF.Sqrt(x * x + y * y);
        if (m > 1f) { x /= m; y /= m; }
        Position = new Vector2(x, y);
    }

    public void Release() { Position = default; }
}
