// Stand-in for Unity's built-in components and assets that src/ uses: camera, sprites, 2D colliders and the downward
// ray, the rigidbody, the animator, audio (each play is printed: the stand-in's speaker). No rendering, no gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// orthographic, aspect = Screen.width / Screen.height
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Host.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float ViewWidth => orthographicSize * 2 * Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 eye = transform.position;
			Vector3 point = new Vector3(eye.x + (position.x / Screen.width - 0.5f) * ViewWidth, eye.y + (position.y / Screen.height - 0.5f) * orthographicSize * 2, eye.z);
			return new Ray(point, Vector3.forward);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) / ViewWidth + 0.5f, (position.y - eye.y) / (orthographicSize * 2) + 0.5f, position.z - eye.z);
		}

		internal bool Sees(Bounds b)
		{
			Vector3 low = WorldToViewportPoint(b.min), high = WorldToViewportPoint(b.max);
			return high.x >= 0 && low.x <= 1 && high.y >= 0 && low.y <= 1;
		}
	}

	public class Sprite : Object
	{
		public Vector2 size;

		// a blank placeholder: a name and a size in world units
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			size = new Vector2(width, height);
		}
	}

	public class Texture2D : Object
	{
	}

	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool isVisible => enabled && gameObject.activeInHierarchy && Host.Active().SelectMany(g => g.GetComponents<Camera>()).Any(c => c.enabled && c.Sees(bounds));
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;

		public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(sprite == null ? Vector3.zero : sprite.size, transform.lossyScale).Abs());
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal virtual Vector2 Size => new Vector2(0, 0);
		public Bounds bounds => new Bounds(transform.position + Vector3.Scale(offset, transform.lossyScale), Vector3.Scale(Size, transform.lossyScale).Abs());
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Size => size;
	}

	public class EdgeCollider2D : Collider2D
	{
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		/// <summary>
		/// Velocity changes at once by force × 0.02 / mass, unlike Unity, which applies the force
		/// at the next physics step.
		/// </summary>
		public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform => collider?.transform;
	}

	public static class Physics2D
	{
		// the nearest enabled collider of an active object on a layer in the mask that the segment crosses
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Host.Active().Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.GetComponents<Collider2D>()))
			{
				float along = c.enabled ? c.bounds.Cross(origin, direction, distance) : -1;
				if (along >= 0 && along < nearest)
				{
					nearest = along;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake, isPlaying;

		void Awake()
		{
			if (playOnAwake) Play();
		}

		public void Play()
		{
			isPlaying = true;
			Speak(clip);
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => Speak(clip);
		/// <summary>
		/// Playing only prints a line, and isPlaying stays true after a clip ends unless Stop is
		/// called, unlike Unity, where it turns false when a non-looping clip finishes.
		/// </summary>
		void Speak(AudioClip played) => Debug.Log(gameObject.name + " plays " + played?.name + (mute ? " (muted)" : ""));
	}
}
