// Stand-in for Unity's player loop, and the host's one entry to it. Not Unity: the host (the example, a
// test) names each scene's builder, feeds input and runs frames; Awake, Start, FixedUpdate, Update,
// LateUpdate, OnGUI and OnDestroy are sent as Unity sends them, Destroy and LoadLevel take effect at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		// the build's scene list: a name and the code that builds what the scene holds (null: an empty scene)
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static bool s_bBuildingTemplate;
		static readonly List<Object> s_Destroy = new List<Object>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static bool s_bLoading;
		internal static bool s_bLoadingLevel;
		static bool s_bInFrame;
		static int s_iPendingLevel = -1;
		internal static int s_iLoadedLevel = -1;

		public static void Frame(float deltaTime)
		{
			s_bInFrame = true;
			Time.Advance(deltaTime);
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				MonoBehaviour behaviour = s_Behaviours[i];
				Wake(behaviour);
				if (Runs(behaviour) && !behaviour.m_bStarted)
				{
					behaviour.m_bStarted = true;
					Send(behaviour, "Start");
				}
			}
			List<MonoBehaviour> started = s_Behaviours.FindAll(b => b.m_bStarted);
			// one FixedUpdate for each fixed step of game time that the frame covers: none while paused, or in a short frame
			for (; Time.fixedTime + Time.fixedDeltaTime <= Time.time; Time.fixedTime += Time.fixedDeltaTime)
			{
				Send(started, "FixedUpdate");
			}
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
			{
				Send(started, message);
			}
			while (s_Destroy.Count > 0)
			{
				Object obj = s_Destroy[0];
				s_Destroy.RemoveAt(0);
				Kill(obj);
			}
			Input.s_Keys.Clear();
			s_bInFrame = false;
			if (s_iPendingLevel >= 0)
			{
				Load(s_iPendingLevel);
			}
		}

		// the mouse: its position in screen pixels and whether button 0 is held, from the next frame on
		public static void Mouse(Vector3 position, bool held)
		{
			Input.mousePosition = position;
			if (held != Input.s_bHeld)
			{
				Input.s_bHeld = held;
				Input.s_iChangeFrame = Time.frameCount + 1;
			}
		}

		// a key pressed in the next frame
		public static void Key(KeyCode key) { Input.s_Keys.Add(key); }

		// makes an object the host built a prefab: a template outside the scene that doesn't run
		public static GameObject Prefab(GameObject gameObject)
		{
			gameObject.m_bTemplate = true;
			s_Objects.Remove(gameObject);
			gameObject.m_Components.ForEach(c => s_Behaviours.Remove(c as MonoBehaviour));
			foreach (Transform child in gameObject.transform.m_Children)
			{
				Prefab(child.gameObject);
			}
			return gameObject;
		}

		// clears everything: objects, scenes, prefs, input, time, loaded resources and the plug-ins' state
		public static void Reset()
		{
			foreach (GameObject gameObject in s_Objects)
			{
				gameObject.m_bDestroyed = true;
				gameObject.m_Components.ForEach(c => c.m_bDestroyed = true);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Destroy.Clear();
			Scenes.Clear();
			s_iPendingLevel = s_iLoadedLevel = -1;
			s_bInFrame = s_bLoading = s_bLoadingLevel = false;
			Time.Reset();
			Input.s_bHeld = false;
			Input.s_Keys.Clear();
			PlayerPrefs.DeleteAll();
			Resources.s_Loaded.Clear();
			// Unity seeds its Random differently on each run, but here every Reset restarts it
			// from the fixed seed 1, so each run draws the same sequence.
			Random.s_Random = new System.Random(1);
			OuyaInput.Clear();
			OuyaSDK.Clear();
		}

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= Scenes.Count)
			{
				Debug.Log("Level " + index + " couldn't be loaded because it is not in the build's scene list");
				return;
			}
			s_iPendingLevel = index;
			if (!s_bInFrame)
			{
				Load(index);
			}
		}

		static void Load(int index)
		{
			s_iPendingLevel = -1;
			s_bLoadingLevel = true;
			foreach (GameObject gameObject in s_Objects.ToArray())
			{
				if (gameObject.transform.parent == null && !gameObject.m_bPersistent)
				{
					Kill(gameObject);
				}
			}
			s_iLoadedLevel = index;
			s_bLoading = true;
			if (Scenes[index].Value != null)
			{
				Scenes[index].Value();
			}
			s_bLoading = s_bLoadingLevel = false;
			s_Behaviours.ToArray().ForEach(Wake);
		}

		static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.m_bDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.m_bAwoken && !behaviour.m_bDestroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.m_bAwoken = true;
				Send(behaviour, "Awake");
			}
		}

		static void ForEach<T>(this T[] items, Action<T> action) { Array.ForEach(items, action); }

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (Runs(behaviour))
				{
					Send(behaviour, message);
				}
			}
		}

		// a message is the parameterless method of that name on the most derived type, of any visibility
		internal static void Send(MonoBehaviour behaviour, string message)
		{
			Type type = behaviour.GetType();
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, message);
			MethodInfo method;
			if (!s_Messages.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_Messages[key] = method;
			}
			try
			{
				if (method != null)
				{
					// Unity runs a message that returns IEnumerator, such as a Start, as a
					// coroutine; here the return value is dropped, so the body of an iterator
					// message never runs.
					method.Invoke(behaviour, null);
				}
			}
			catch (TargetInvocationException e)
			{
				// Unity logs an exception thrown by a message and goes on with the other scripts.
				// Here the original exception, with its stack, leaves Send and ends the whole
				// Frame call, which skips the later messages, the destroy queue and any pending
				// level load.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className) ?? assembly.GetType("UnityEngine." + className);
				if (type != null)
				{
					return type;
				}
			}
			throw new ArgumentException("no component class " + className);
		}

		internal static Component AddComponent(GameObject gameObject, Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (gameObject.GetComponent(required.m_Type0) == null)
				{
					AddComponent(gameObject, required.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.m_GameObject = gameObject;
			gameObject.m_Components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !gameObject.m_bTemplate)
			{
				s_Behaviours.Add(behaviour);
				if (!s_bLoading)
				{
					Wake(behaviour);
				}
			}
			return component;
		}

		internal static GameObject Root(Object obj)
		{
			Transform transform = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
			while (transform.parent != null)
			{
				transform = transform.parent;
			}
			return transform.gameObject;
		}

		// a deep copy with its children and components; references inside the original point inside the copy
		internal static Object Instantiate(Object original)
		{
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			List<GameObject> objects = new List<GameObject>();
			Collect(root, objects);
			foreach (GameObject gameObject in objects)
			{
				copies[gameObject] = gameObject.Clone();
				gameObject.m_Components.ForEach(c => copies[c] = c.Clone());
			}
			foreach (Object copy in copies.Values)
			{
				for (Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, Remap(field.GetValue(copy), copies));
					}
				}
			}
			GameObject rootCopy = (GameObject)copies[root];
			rootCopy.name = root.name + "(Clone)";
			rootCopy.transform.m_Parent = null;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects)
			{
				GameObject copy = (GameObject)copies[gameObject];
				copy.m_bTemplate = copy.m_bPersistent = false;
				s_Objects.Add(copy);
				foreach (Component component in copy.m_Components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null)
					{
						behaviour.m_bAwoken = behaviour.m_bStarted = false;
						behaviours.Add(behaviour);
					}
					if (component is Renderer)
					{
						((Renderer)component).m_bOwnMaterial = false;
					}
				}
			}
			s_Behaviours.AddRange(behaviours);
			if (!s_bLoading)
			{
				behaviours.ForEach(Wake);
			}
			return copies[original];
		}

		static void Collect(GameObject gameObject, List<GameObject> objects)
		{
			objects.Add(gameObject);
			gameObject.transform.m_Children.ForEach(child => Collect(child.gameObject, objects));
		}

		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			Object copy;
			if (value is Object && copies.TryGetValue((Object)value, out copy))
			{
				return copy;
			}
			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Remap(array.GetValue(i), copies), i);
				}
				return array;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(Remap(item, copies));
				}
				return list;
			}
			return value;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !s_Destroy.Contains(obj))
			{
				s_Destroy.Add(obj);
			}
		}

		static void Kill(Object obj)
		{
			if (obj.m_bDestroyed)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.m_Children.ToArray().ForEach(child => Kill(child.gameObject));
				gameObject.m_Components.ToArray().ForEach(c => { if (!(c is Transform)) Kill(c); });
				gameObject.transform.parent = null;
				gameObject.transform.m_bDestroyed = gameObject.m_bDestroyed = true;
				s_Objects.Remove(gameObject);
				return;
			}
			MonoBehaviour behaviour = obj as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour.m_bAwoken)
				{
					Send(behaviour, "OnDestroy");
				}
				s_Behaviours.Remove(behaviour);
			}
			obj.m_bDestroyed = true;
			((Component)obj).gameObject.m_Components.Remove((Component)obj);
		}
	}
}
