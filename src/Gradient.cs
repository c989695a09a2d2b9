using UnityEngine;

/// <summary>
/// UI渐变效果: the colours of a vertical gradient, topColor at the top edge and bottomColor at the
/// bottom edge.
/// </summary>
public class Gradient : MonoBehaviour
{
    public Color32 topColor = new Color32(255, 255, 255, 255);
    public Color32 bottomColor = new Color32(0, 0, 0, 255);
}
