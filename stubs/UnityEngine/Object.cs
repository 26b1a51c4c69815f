// Stand-in for Unity (UnityEngine): the object model the game's scripts call, Object, GameObject,
// Component, Behaviour, MonoBehaviour and Transform. Not Unity: only what the scripts use, run by Engine.cs.
using System;
using System.Collections.Generic;

#pragma warning disable 660, 661 // == follows Unity (a destroyed object equals null); Equals stays by reference

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = ReferenceEquals(a, null) || a.m_bDestroyed;
			bool bBNull = ReferenceEquals(b, null) || b.m_bDestroyed;
			return bANull || bBNull ? bANull && bBNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj) { Engine.Root(obj).m_bPersistent = true; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bActive = true;
		internal bool m_bTemplate;
		internal bool m_bPersistent;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_bTemplate = Engine.s_bBuildingTemplate;
			Engine.AddComponent(this, typeof(Transform));
			if (!m_bTemplate)
			{
				Engine.s_Objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public bool active { get { return m_bActive; } set { m_bActive = value; } }
		public void SetActive(bool value) { m_bActive = value; }

		public void SetActiveRecursively(bool state)
		{
			m_bActive = state;
			foreach (Transform child in transform.m_Children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public bool activeInHierarchy
		{
			get { return m_bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Component GetComponent(Type type)
		{
			return m_Components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public Component AddComponent(string className) { return Engine.AddComponent(this, Engine.FindType(className)); }

		public void SendMessage(string methodName)
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Engine.Send((MonoBehaviour)c, methodName);
				}
			}
		}

		public static GameObject Find(string name)
		{
			// Matches the exact name only; Unity also reads a name containing '/' as a path
			// through the hierarchy, which this stub does not.
			return Engine.s_Objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.s_Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that was never defined gives null here, and an empty array from
			// FindGameObjectsWithTag, unlike Unity, which throws for an undefined tag.
			return Engine.s_Objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (includeInactive || gameObject.activeInHierarchy)
			{
				found.AddRange(gameObject.m_Components.FindAll(c => type.IsInstanceOfType(c)));
				foreach (Transform child in transform.m_Children)
				{
					found.AddRange(child.GetComponentsInChildren(type, includeInactive));
				}
			}
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
	}

	// A child keeps its offset from its parent: children move with their parent.
	public class Transform : Component
	{
		Vector3 m_LocalPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Vector3 position
		{
			// World position is the parent's world position plus the local offset: the parent's
			// rotation and scale are not applied, unlike Unity.
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0, 1, 0); }
			// Sets the local rotation, while Unity's up sets the world rotation; the two differ
			// only under a rotated parent.
			set { localRotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), value); }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 worldPosition = position;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
				}
				position = worldPosition;
			}
		}

		// angle in radians, as Unity's RotateAroundLocal takes it
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}
