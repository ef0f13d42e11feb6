/*
 * ScreenShot runs a coroutine that deletes any old screenshot.png under persistentDataPath,
 * captures the screen at the end of the frame, waits for the file to appear plus one second, then
 * hands the path to Cut. Cut loads the file into a texture, and GenerateShareImage renders it
 * through GUISharePic, snapshots that, writes a JPEG to Share/1.jpg, raises Shareaction once with
 * the path and clears its subscribers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

public class GameUISharePopUp : MonoBehaviour {
	public delegate void shareAction(string imagePath);
	public event shareAction Shareaction;

	string imagePath = string.Empty;

	public void ScreenShot()
	{
		StartCoroutine (CaptureScreenshot(Cut));
	}

	void Cut(string fileName)
	{
		Texture2D img = LoadImageFromBytes(System.IO.File.ReadAllBytes(fileName));
		if (img == null) {
			Debug.LogErrorFormat("Can not load Screenshot Image {0}.", fileName);
			return;
		}
		StartCoroutine (GenerateShareImage("www","hahaha",img));
	}

	//截图
	IEnumerator CaptureScreenshot(Action<string> callback)
	{
		//把刚才截的图保存到本地
		string fileName = Application.persistentDataPath + "/screenshot.png";
		Debug.Log ("fileName= " + fileName);
		// Deleting first makes the WaitUntil below wait for the new capture rather than an old
		// file.
		if(System.IO.File.Exists(fileName))
		{
			System.IO.File.Delete(fileName);
		}
		yield return new WaitForEndOfFrame();
		//开始截图
		ScreenCapture.CaptureScreenshot("screenshot.png");
		yield return new WaitUntil(() => System.IO.File.Exists(fileName));
		// Extra delay after the file appears, before it is read.
		yield return new WaitForSeconds(1.0f);

		if (callback != null) {
			callback(fileName);
		}
	}

	Texture2D LoadImageFromBytes(byte[] bytes)
	{
		// LoadImage replaces the texture's size with the image's, so the screen size is only an
		// initial value. Null is returned when decoding fails.
		Texture2D texture = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);
		return texture.LoadImage (bytes) ? texture : null;
	}

	public IEnumerator GenerateShareImage(string typeName,string saveName,Texture2D shareBgImg = null)
	{
		//保存到GUI里去
		GUISharePic.Instance.Refresh(typeName, "aaa", shareBgImg);

		// One frame passes so the refreshed GUI is drawn before the snapshot.
		yield return null;
		//从GUI里截图
		Texture2D imgData = GUISharePic.Instance.TakeSnapShot();
		var bytes = imgData.EncodeToJPG(100);  
		Destroy(imgData);

		string savePath = Application.persistentDataPath + "/Share/1.jpg";
		Debug.Log (savePath);
		string dirName = Path.GetDirectoryName(savePath);
		// The whole Share folder is deleted and recreated, so only the newest 1.jpg remains.
		if (Directory.Exists(dirName))
		{
			Directory.Delete(dirName, true);
		}
		Directory.CreateDirectory(dirName);

		File.WriteAllBytes(savePath, bytes);
		imagePath = savePath;
		Shareaction(imagePath);
		// Subscribers are dropped after one call, so each share needs a fresh subscription.
		Shareaction = null;
		GUISharePic.Instance.DestroySelf();
	}
}
