// Stand-in for the Unity engine's services: Time, Input, Screen, Camera, PlayerPrefs, Resources,
// TextAsset, Debug and Application, as the game uses them. The host sets the pointer and keys for a
// frame and names the file that PlayerPrefs is kept in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Escape, F }

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Input
	{
		static bool s_Pressed, s_Down, s_Up;
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; }

		/// <summary>
		/// The host's pointer for the next frame: where it is and whether it is held down.
		/// </summary>
		public static void SetPointer(Vector3 position, bool pressed)
		{
			mousePosition = position;
			s_Down |= pressed && !s_Pressed;
			s_Up |= !pressed && s_Pressed;
			s_Pressed = pressed;
		}

		public static void PressKey(KeyCode key) { s_Keys.Add(key); }
		public static bool GetMouseButton(int button) { return s_Pressed; }
		public static bool GetMouseButtonDown(int button) { return s_Down; }
		public static bool GetMouseButtonUp(int button) { return s_Up; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

		internal static void EndFrame()
		{
			s_Down = s_Up = false;
			s_Keys.Clear();
		}
	}

	/// <summary>
	/// An orthographic camera: a screen point maps linearly onto the view of orthographicSize
	/// half-height round the camera's position.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>
	/// Kept in memory; loaded from and saved to a JSON file when the host names one.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store = new Store();
		static string s_Path;

		/// <summary>
		/// Keeps the prefs in this file from now on; null keeps them in memory only, starting empty.
		/// </summary>
		public static void UseFile(string path)
		{
			s_Path = path;
			s_Store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		public static void Save()
		{
			if (s_Path != null)
			{
				File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Store));
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return s_Store.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return s_Store.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { s_Store.ints[key] = value; }
		public static void SetString(string key, string value) { s_Store.strings[key] = value; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	/// <summary>
	/// Reads text assets from the Resources folder beside the program, as .json or .txt.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
				{
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}
