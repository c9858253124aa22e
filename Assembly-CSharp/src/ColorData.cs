using UnityEngine;
using System;

/// <summary>
/// One colour theme; ColorController pushes it into the shared materials.
/// </summary>
[Serializable]
public class ColorData
{
    public Color Bg;
    public Color Player;
    public Color DownLeft;
    public Color DownFront;
    public Color UpFront;
    public Color UpTop;
    public Color UpLeft;
    public Color FrogTop;
    public Color FrogBottom;
    public Color frogEye;
    public Color Circle;
    public Color Vegetable;
}
