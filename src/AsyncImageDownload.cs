/*
 * Fetches a picture over HTTP and, once the bytes arrive, turns them into a sprite on the given
 * CircleImage; the coroutine polls the task each frame through WaitUntil, so frames must keep
 * stepping. A failed download is logged and leaves the image as it was.
 */
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Downloads pictures in coroutines and puts them on images.
/// </summary>
public class AsyncImageDownload : MonoBehaviour {
	static HttpClient client = new HttpClient();

	public void SetAsyncCircleImage(string url, CircleImage image)
	{
		StartCoroutine(Download(url, image));
	}

	IEnumerator Download(string url, CircleImage image)
	{
		Task<byte[]> task = client.GetByteArrayAsync(url);
		yield return new WaitUntil(() => task.IsCompleted);
		if (task.IsFaulted)
		{
			Debug.LogErrorFormat("Can not download image {0}: {1}", url, task.Exception.InnerException.Message);
			yield break;
		}
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(task.Result);
		image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
