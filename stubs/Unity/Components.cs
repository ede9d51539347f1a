// Stand-in for the Unity engine (UnityEngine): transforms, colliders, renderers, rigidbodies, cameras, animation,
// particles and audio sources. Positions have no rotation or scale; what "plays" is written to the host's log.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return _parent; }
			set { Vector3 world = position; SetParentLocal(value); position = world; }
		}
		internal void SetParentLocal(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		/// <summary>
		/// Always the world axes, unlike Unity, where right and up turn with the rotation.
		/// </summary>
		public Vector3 right { get { return Vector3.right; } }
		public Vector3 up { get { return Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A relative path; inactive children are found too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collision { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Animation : Behaviour
	{
		public string playing;
		public bool Play(string animation)
		{
			playing = animation;
			Host.Output("animation: " + name + " " + animation);
			// Returns true for any name, unlike Unity, which gives false for a clip it lacks.
			return true;
		}
		public void Stop() { playing = null; }
		public void Stop(string animation) { if (playing == animation) playing = null; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startLifetime = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Host.Output("sound: " + clip.name + " volume " + volumeScale);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.camera != null) return go.camera;
				return null;
			}
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		/// <summary>
		/// Returns the point unchanged, unlike Unity, which projects it through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	/// <summary>What is under a screen point is what the host tapped or touched there.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			GameObject go = Host.ObjectAt(ray.origin);
			// Ignores direction and distance and hits only what the host pointed at, unlike
			// Unity's nearest collider along the ray.
			if (go == null || !go.activeInHierarchy || go.collider == null || !go.collider.enabled) return false;
			hit.collider = go.collider;
			return true;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			GameObject go = Host.ObjectAt(point);
			if (go == null || !go.activeInHierarchy || go.collider2D == null || !go.collider2D.enabled) return null;
			return go.collider2D;
		}
	}
}
