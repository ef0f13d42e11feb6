using UnityEngine;

/// <summary>
/// Plays the hall's sounds through the AudioSource beside it.
/// </summary>
public class AudioManager : MonoBehaviour {
	[SerializeField]
	AudioClip btnClick;

	private static AudioManager instance = null;

	public static AudioManager Instance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public void PlayBtnClick()
	{
		GetComponent<AudioSource>().PlayOneShot(btnClick);
	}
}
