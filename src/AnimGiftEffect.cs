using UnityEngine;

/// <summary>
/// A gift prefab's icons: startIcon while it flies, endIcon when it lands.
/// </summary>
public class AnimGiftEffect : MonoBehaviour {
	public Sprite startIcon;
	public Sprite endIcon;
}
