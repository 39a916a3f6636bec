// Stand-in for Unity's engine (UnityEngine): Time, Debug, Application, PlayerPrefs, Resources, WWW, textures, materials, Light, Android bridge, attributes and enums
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, timeScale = 1, time;
	}

	public static class Debug
	{
		static string Text(object message) => message == null ? "Null" : message.ToString();
		public static void Log(object message) => Host.Print(Text(message));
		/// <summary>
		/// Warnings and errors print just like Log, with no severity mark.
		/// </summary>
		public static void LogWarning(object message) => Host.Print(Text(message));
		public static void LogError(object message) => Host.Print(Text(message));
		public static void LogException(Exception exception) => Host.Print(Host.Describe(exception));
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static void LoadLevel(string name) => Host.pendingScene = name;
		public static void OpenURL(string url) => Host.Print("[url] " + url);

		public static void Quit()
		{
			Host.Broadcast("OnApplicationQuit");
			Host.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> data;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(Host.prefsPath))
					foreach (var p in JsonDocument.Parse(File.ReadAllText(Host.prefsPath)).RootElement.EnumerateObject())
						data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Data[key] = value;
			File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(data, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			var json = File.ReadAllText(file);
			var typeName = JsonDocument.Parse(json).RootElement.GetProperty("type").GetString();
			var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
			if (type == null || !typeof(Object).IsAssignableFrom(type)) return null;
			var asset = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; internal set; }
	}

	public class Texture2D : Texture
	{
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			name = shader?.name;
		}
	}

	public class Light : Behaviour
	{
	}

	public class WWW : IDisposable
	{
		public string url { get; }
		public byte[] bytes { get; private set; }
		public string error { get; }
		public bool isDone => true;

		public WWW(string url)
		{
			this.url = url;
			var path = url.StartsWith("file://") ? url.Substring(7) : null;
			if (path == null) error = "Cannot resolve destination host";
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else bytes = File.ReadAllBytes(path);
		}

		public void Dispose() { bytes = null; }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D { name = Path.GetFileNameWithoutExtension(url) };
				if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
					t.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				return t;
			}
		}
	}

	public class AndroidJavaObject
	{
		internal readonly string className;

		internal AndroidJavaObject(string className, bool quiet)
		{
			this.className = className;
		}

		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			Host.Print("[android] new " + className + "(" + Args(args) + ")");
		}

		/// <summary>
		/// Calls are only printed; no Java code runs, unlike Unity's Android bridge.
		/// </summary>
		public void Call(string methodName, params object[] args) => Host.Print("[android] " + className + "." + methodName + "(" + Args(args) + ")");

		public void CallStatic(string methodName, params object[] args)
		{
			Host.Print("[android] " + className + "." + methodName + "(" + Args(args) + ")");
			if (methodName == "loadExitPopupAd" && args.Length > 1 && args[1] is string receiver)
				GameObject.Find(receiver)?.SendMessage("didFinishGameFeatPopup", "exit");
		}

		public T GetStatic<T>(string fieldName)
		{
			Host.Print("[android] get " + className + "." + fieldName);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName, true) : default;
		}

		static string Args(object[] args) => string.Join(", ", args.Select(a =>
			a is AndroidJavaObject o ? o.className : a is bool b ? (b ? "true" : "false") : a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null"));
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum KeyCode
	{
		Escape = 27
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
