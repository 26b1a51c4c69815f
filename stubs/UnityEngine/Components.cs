// Stand-in for Unity (UnityEngine): the built-in components and assets the game's scripts call. Not Unity:
// nothing is drawn or heard; what they hold and answer is what the scripts read back.
namespace UnityEngine
{
	// orthographic, one world unit a screen pixel: a screen point is the world point below it
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	// the box that the object's position and scale make
	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Vector3 centre = transform.position;
			Vector3 size = transform.localScale;
			hitInfo = new RaycastHit();
			hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, centre.z);
			return enabled && Mathf.Abs(ray.origin.x - centre.x) <= Mathf.Abs(size.x) / 2
				&& Mathf.Abs(ray.origin.y - centre.y) <= Mathf.Abs(size.y) / 2
				&& Mathf.Abs(centre.z - ray.origin.z) <= distance;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		internal bool m_bOwnMaterial;

		// as in Unity, reading material gives this renderer a copy of its own
		public Material material
		{
			get
			{
				if (!m_bOwnMaterial)
				{
					m_Material = m_Material == null ? new Material() : new Material(m_Material);
					m_bOwnMaterial = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_bOwnMaterial = false; }
		}

		public Material sharedMaterial { get { return m_Material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	// a blank picture: every pixel clear
	public class Texture2D : Texture
	{
		public Color GetPixel(int x, int y) { return new Color(0, 0, 0, 0); }
	}

	// positioned in screen fractions, as Unity's GUITexture
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Rect GetScreenRect()
		{
			float width = texture == null ? 0 : texture.width;
			float height = texture == null ? 0 : texture.height;
			return new Rect(transform.position.x * Screen.width - width / 2, transform.position.y * Screen.height - height / 2, width, height);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// plays on unscaled time, as sound goes on while the game is paused
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool m_bPlaying;
		float m_fStarted;

		public bool isPlaying
		{
			get { return m_bPlaying && clip != null && (loop || Time.realtimeSinceStartup - m_fStarted < clip.length); }
		}

		public void Play()
		{
			m_bPlaying = true;
			m_fStarted = Time.realtimeSinceStartup;
		}

		public void Stop() { m_bPlaying = false; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// its clip plays once, for its length, from the time the component was made
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float m_fStarted = Time.time;

		public bool IsPlaying(string name)
		{
			return clip != null && clip.name == name && Time.time - m_fStarted < clip.length;
		}
	}
}
