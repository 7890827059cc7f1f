// Stand-in for Unity's RectTransform (engine is not rebuilt): centre-anchored UI rectangle.
namespace UnityEngine;

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100f, 100f);
    public Vector2 pivot = new Vector2(0.5f, 0.5f);

    public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
}
