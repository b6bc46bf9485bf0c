using System;
using UnityEngine;

/// <summary>
/// Where a dealt card lands on the table: anchored position, pivot and rotation (Euler angles), as
/// set for each card slot in the scene.
/// </summary>
[Serializable]
public struct CardTransform2D
{
    public Vector2 position;
    public Vector2 pivot;
    public Vector3 rotation;
}
