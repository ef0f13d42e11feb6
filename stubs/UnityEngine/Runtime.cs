// Stand-in for the Unity engine, plain and with the called members only: time, files, the screen
// (blank, for want of a renderer), textures handed on to SkiaSharp, assets that the host registers,
// PlayerPrefs in memory, the console log and audio (no device: playing does nothing).
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static string persistentDataPath { get; } = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistentData")).FullName;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class ScreenCapture
	{
		// Writes the screen as a PNG under persistentDataPath.
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), CaptureScreenshotAsTexture().bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());

		public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Object
	{
		internal SKBitmap bitmap;

		public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipChain = false)
		{
			bitmap = new SKBitmap(width, height);
			bitmap.Erase(SKColors.Black);
		}

		public int width => bitmap.Width;
		public int height => bitmap.Height;

		// Decodes a PNG or JPEG and takes its size; false when the bytes are no image.
		public bool LoadImage(byte[] data)
		{
			SKBitmap decoded = SKBitmap.Decode(data);
			if (decoded == null)
			{
				return false;
			}
			bitmap = decoded;
			return true;
		}

		public byte[] EncodeToJPG(int quality) => bitmap.Encode(SKEncodedImageFormat.Jpeg, quality).ToArray();
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal readonly float until;

		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}

	public class WaitUntil
	{
		internal readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// For the host: registers an asset under its Resources path. A game object becomes a
		// prefab, out of the scene.
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go)
			{
				GameObject.roots.Remove(go);
			}
		}

		public static T Load<T>(string path) where T : Object
		{
			return assets.TryGetValue(path, out Object asset) ? asset as T : null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : MonoBehaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
