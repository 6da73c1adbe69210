// A plain stand-in for the Unity engine's API, not the engine: objects, messages, screen and
// application, only as far as the game's scripts and the host that drives them call them.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		internal string tag = "Untagged";
	}

	public class Component
	{
		internal GameObject gameObject = new GameObject();

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Transform transform => new Transform { gameObject = gameObject };
		public NetworkView networkView => new NetworkView();

		/// <summary>Calls this object's method of that name, whatever its access, as the engine calls Start or OnGUI.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Every script made so far, to send the network messages to.</summary>
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

		public MonoBehaviour() { live.Add(this); }
	}

	public class Transform : Component { }
	public class Collider : Component { }
	public class Renderer : Component { public bool enabled = true; }

	/// <summary>A blank placeholder image with a name.</summary>
	public class Texture2D { public string name; }

	public struct Color
	{
		public float r, g, b, a;
		public static Color black => new Color { a = 1 };
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public enum SystemLanguage { English, Russian }

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Application
	{
		/// <summary>The index last given to LoadLevel, which the host reads; -1 before that (scenes are not part of this stand-in).</summary>
		public static int loadedLevel = -1;

		public static void LoadLevel(int index) => loadedLevel = index;

		public static SystemLanguage systemLanguage =>
			CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
	}
}
