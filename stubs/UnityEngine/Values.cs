// Stand-in for the Unity engine: value types, maths and the components the game sets.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		/// <summary>
		/// Unity gives zero for a magnitude below 1e-5, while this stub scales any non-zero length
		/// to one.
		/// </summary>
		public Vector2 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }

		public static Vector2 operator * (Vector2 v, float f) {
			return new Vector2(v.x * f, v.y * f);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		/// <summary>
		/// The unsigned angle between the two, in degrees.
		/// </summary>
		public static float Angle (Vector2 from, Vector2 to) {
			// With a zero vector this gives NaN, where Unity returns 0.
			return (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / (from.magnitude * to.magnitude), -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		/// <summary>
		/// Left at all zeros in this stub, while Unity's identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Floor (float f) {
			return (float)Math.Floor(f);
		}

		public static float Clamp01 (float value) {
			return Math.Clamp(value, 0, 1);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	public class Sprite : Object { }

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Pause () {
			isPlaying = false;
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
		public float gravityScale = 1;
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour { }

	public class Collision2D {
		public Collider2D collider;
		public GameObject gameObject;
		public Transform transform;

		public Collision2D (GameObject other) {
			gameObject = other;
			transform = other.transform;
			collider = other.GetComponent<Collider2D>();
		}
	}

	public class Animator : Behaviour {
		public float speed = 1;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>
	/// Only here so that the namespace exists; clicks come from the host.
	/// </summary>
	public class EventSystem : Behaviour { }
}
