// Stand-in for Unity's Resources.Load. Not Unity: it reads the Resources folder copied beside the build.
// A prefab is a JSON description (name, tag, active, position and scale relative to its parent, components
// with the public fields that are set, children); a field naming an object gets the prefab's child of that
// name, else the asset at that Resources path. A .wav is an AudioClip, a .png a Texture2D.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		// null for a path that holds nothing, as in Unity
		public static Object Load(string path)
		{
			Object asset;
			if (!s_Loaded.TryGetValue(path, out asset))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
				asset = files.Length == 0 ? null : Read(files[0]);
				if (asset != null)
				{
					asset.name = Path.GetFileName(path);
				}
				s_Loaded[path] = asset;
			}
			return asset;
		}

		static Object Read(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			switch (Path.GetExtension(file))
			{
			case ".wav":
				AudioClip clip = new AudioClip();
				// Unity takes a clip's length from the imported audio. Here it is the bytes after
				// a 44-byte canonical WAV header divided by the byte rate the header holds at
				// offset 28: for example, 88244 bytes at 88200 bytes a second gives a length of 1
				// second.
				clip.length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28);
				return clip;
			case ".png":
				Texture2D texture = new Texture2D();
				texture.width = data[18] << 8 | data[19];
				texture.height = data[22] << 8 | data[23];
				return texture;
			case ".json":
				Engine.s_bBuildingTemplate = true;
				try
				{
					Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
					List<KeyValuePair<Component, JsonProperty>> fields = new List<KeyValuePair<Component, JsonProperty>>();
					GameObject prefab = Build(JsonDocument.Parse(data).RootElement, null, named, fields);
					foreach (KeyValuePair<Component, JsonProperty> field in fields)
					{
						Set(field.Key, field.Value, named);
					}
					return prefab;
				}
				finally
				{
					Engine.s_bBuildingTemplate = false;
				}
			}
			return null;
		}

		static GameObject Build(JsonElement json, Transform parent, Dictionary<string, GameObject> named, List<KeyValuePair<Component, JsonProperty>> fields)
		{
			GameObject gameObject = new GameObject(json.GetProperty("name").GetString());
			named[gameObject.name] = gameObject;
			gameObject.transform.parent = parent;
			JsonElement value;
			if (json.TryGetProperty("tag", out value))
			{
				gameObject.tag = value.GetString();
			}
			if (json.TryGetProperty("active", out value))
			{
				gameObject.active = value.GetBoolean();
			}
			if (json.TryGetProperty("position", out value))
			{
				gameObject.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), named);
			}
			if (json.TryGetProperty("scale", out value))
			{
				gameObject.transform.localScale = (Vector3)Convert(value, typeof(Vector3), named);
			}
			if (json.TryGetProperty("components", out value))
			{
				foreach (JsonProperty component in value.EnumerateObject())
				{
					Type type = Engine.FindType(component.Name);
					Component added = gameObject.GetComponent(type) ?? Engine.AddComponent(gameObject, type);
					foreach (JsonProperty field in component.Value.EnumerateObject())
					{
						fields.Add(new KeyValuePair<Component, JsonProperty>(added, field));
					}
				}
			}
			if (json.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray())
				{
					Build(child, gameObject.transform, named, fields);
				}
			}
			return gameObject;
		}

		static void Set(Component component, JsonProperty member, Dictionary<string, GameObject> named)
		{
			FieldInfo field = component.GetType().GetField(member.Name);
			if (field != null)
			{
				field.SetValue(component, Convert(member.Value, field.FieldType, named));
				return;
			}
			PropertyInfo property = component.GetType().GetProperty(member.Name);
			property.SetValue(component, Convert(member.Value, property.PropertyType, named));
		}

		static object Convert(JsonElement value, Type type, Dictionary<string, GameObject> named)
		{
			if (type == typeof(int)) return value.GetInt32();
			if (type == typeof(float)) return value.GetSingle();
			if (type == typeof(bool)) return value.GetBoolean();
			if (type == typeof(string)) return value.GetString();
			if (type.IsEnum) return Enum.Parse(type, value.GetString());
			if (type.IsArray && value.ValueKind == JsonValueKind.Array)
			{
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in value.EnumerateArray())
				{
					array.SetValue(Convert(item, type.GetElementType(), named), i++);
				}
				return array;
			}
			if (value.ValueKind == JsonValueKind.Array)
			{
				float[] f = value.EnumerateArray().Select(item => item.GetSingle()).ToArray();
				if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
				return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
			}
			if (type == typeof(Material))
			{
				// Unity would hand over the named material asset with its texture and settings.
				// Here a material given by name is a new Material that carries only that name,
				// white and without a texture.
				Material material = new Material();
				material.name = value.GetString();
				return material;
			}
			GameObject gameObject;
			Object asset = named.TryGetValue(value.GetString(), out gameObject) ? gameObject : Load(value.GetString());
			gameObject = asset as GameObject;
			return type == typeof(GameObject) || ReferenceEquals(gameObject, null) ? asset : gameObject.GetComponent(type);
		}
	}
}
