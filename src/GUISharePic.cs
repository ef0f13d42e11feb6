using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The share image's UI: a background with its type and text, made from its prefab under Canvas.
/// </summary>
public class GUISharePic : MonoBehaviour {
	[SerializeField]
	Text textType;
	[SerializeField]
	Text textContent;
	[SerializeField]
	Image imageBG;

	private static GUISharePic instance = null;

	/// <summary>
	/// The one shown, made from its prefab when none is.
	/// </summary>
	public static GUISharePic Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/GUISharePic"), GameObject.Find("Canvas").transform);
				instance = go.GetComponent<GUISharePic>();
			}
			return instance;
		}
	}

	public void Refresh(string typeName, string text, Texture2D background)
	{
		textType.text = typeName;
		textContent.text = text;
		imageBG.sprite = Sprite.Create(background, new Rect(0, 0, background.width, background.height), new Vector2(0.5f, 0.5f));
	}

	public Texture2D TakeSnapShot()
	{
		return ScreenCapture.CaptureScreenshotAsTexture();
	}

	public void DestroySelf()
	{
		instance = null;
		Destroy(gameObject);
	}
}
