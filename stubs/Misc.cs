// Stand-in for the rest of UnityEngine that the game calls: Time, Input, Application, PlayerPrefs (kept in a small
// text file in the working directory), Screen (800 × 480), Cursor, Camera, ParticleSystem, MeshRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One frame is 0.02 s; timeScale 0 makes deltaTime 0 and stops the clock.</summary>
	public static class Time
	{
		public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Space }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>What the host sets: axes, held buttons, keys and mouse buttons (by name), touches, the wheel.</summary>
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, int> downAt = new Dictionary<string, int>(), upAt = new Dictionary<string, int>();
		static List<Touch> fingers = new List<Touch>();
		static int scrollAt;
		static float scroll;
		public static Vector3 mousePosition;

		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		static bool Now(Dictionary<string, int> at, string name) => at.TryGetValue(name, out int f) && f == Time.frameCount;
		public static bool GetButtonDown(string name) => Now(downAt, name);
		public static bool GetButtonUp(string name) => Now(upAt, name);
		public static bool GetKeyDown(KeyCode key) => Now(downAt, key.ToString());
		public static bool GetMouseButtonDown(int button) => Now(downAt, "Mouse" + button);
		public static bool GetMouseButtonUp(int button) => Now(upAt, "Mouse" + button);
		public static Touch[] touches => fingers.ToArray();
		public static int touchCount => fingers.Count;
		public static Vector2 mouseScrollDelta => scrollAt == Time.frameCount ? new Vector2(0, scroll) : Vector2.zero;

		public static void SetAxis(string name, float value) => axes[name] = value;
		/// <summary>Down on the next frame; Up on the frame after the hold ends.</summary>
		public static void Hold(string name) => downAt[name] = Time.frameCount + 1;
		public static void Free(string name) => upAt[name] = Time.frameCount + 1;
		public static void Lift(int id) => fingers.RemoveAll(t => t.fingerId == id);
		public static void SetTouch(int id, float x, float y)
		{
			Lift(id);
			fingers.Add(new Touch { fingerId = id, position = new Vector2(x, y) });
		}
		public static void Scroll(float dy)
		{
			scrollAt = Time.frameCount + 1;
			scroll = dy;
		}
		internal static void Clear()
		{
			axes.Clear();
			downAt.Clear();
			upAt.Clear();
			fingers.Clear();
			scrollAt = 0;
		}
	}

	public enum RuntimePlatform { Android, WindowsEditor, WindowsPlayer, WindowsWebPlayer, OSXEditor, OSXPlayer, OSXWebPlayer, OSXDashboardPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor => false;
		public static string loadedLevelName;
		/// <summary>Ends the host's loop.</summary>
		public static void Quit() => Engine.quit = true;
		/// <summary>Destroys all but DontDestroyOnLoad objects and builds the named scene with the host's builder.</summary>
		public static void LoadLevel(string name) => Engine.Load(name);
	}

	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		internal static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Save();
		}
		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
		static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Screen
	{
		public const int width = 800, height = 480;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>The first enabled Camera.</summary>
		public static Camera main => Engine.Active().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		/// <summary>Perspective with a 60° vertical field of view, in pixels; z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2 / MathF.Tan(MathF.PI / 6);
			return new Vector3(Screen.width / 2 + f * l.x / l.z, Screen.height / 2 + f * l.y / l.z, l.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class MeshRenderer : Component
	{
		[NonSerialized] Material own;
		/// <summary>A material of its own for each renderer.</summary>
		public Material material => own ??= new Material();
	}

	public class HideInInspector : Attribute { }
}
