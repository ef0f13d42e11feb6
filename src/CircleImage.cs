using UnityEngine.UI;

/// <summary>
/// An Image drawn round; the rounding is the renderer's.
/// </summary>
public class CircleImage : Image {
}
