// Stand-in for the Unity engine's runtime services (UnityEngine) and for the Android device behind
// AndroidJavaClass: a plain replacement with only the members this game's scripts call. Input, Time and
// Screen hold what the host sets; PlayerPrefs lives in memory; the log, the device and drawing write to
// the console.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius)
		{
			Debug.Log("Gizmos.DrawSphere(" + center + ", " + radius.ToString(CultureInfo.InvariantCulture) + ") in " + color);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(a - b) < 1e-6f;
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
		public static float dpi;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>The mouse button released this frame, or -1.</summary>
		public static int mouseButtonReleased = -1;
		public static KeyCode keyPressed;

		public static bool GetMouseButtonUp(int button)
		{
			return button == mouseButtonReleased;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyPressed;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	/// <summary>
	/// There are no scenes here: loading a level records and logs it, and the host builds the scene.
	/// </summary>
	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index)
		{
			Debug.Log("Application.LoadLevel(" + index + ")");
			loadedLevel = index;
		}
	}

	/// <summary>
	/// No Android device here: each static call is logged with its class, method and arguments and
	/// answers the type's default.
	/// </summary>
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			return default(T);
		}
	}

	public enum TouchScreenKeyboardType
	{
		NumbersAndPunctuation = 2
	}

	/// <summary>
	/// The open keyboard keeps its text and done flag where the host types into it.
	/// </summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard opened;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			Debug.Log("TouchScreenKeyboard.Open(" + text + ", " + type + ")");
			opened = new TouchScreenKeyboard { text = text };
			return opened;
		}
	}
}
