// Stand-in for the Unity engine's math types, which exist only inside the engine: the members the
// scripts call, handing the work on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return (N.Vector3)a + (N.Vector3)b; }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return (N.Vector3)a - (N.Vector3)b; }
		public static Vector3 operator *(Vector3 v, float f) { return (N.Vector3)v * f; }
		/// <summary>
		/// The two vectors must match exactly here, unlike Unity, where vectors closer than about
		/// 1e-5 count as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (N.Vector3)a == (N.Vector3)b; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return ((N.Vector3)this).GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }

		/// <summary>
		/// A zero vector gives NaN parts in this stub, unlike Unity, which sets a vector too short
		/// to normalize to zero.
		/// </summary>
		public void Normalize() {
			this = N.Vector3.Normalize(this);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return N.Vector3.Distance(a, b);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			if(distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			return current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;

		public static implicit operator N.Quaternion(Quaternion r) { return r.q; }
		public static implicit operator Quaternion(N.Quaternion q) { return new Quaternion { q = q }; }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return a.q * b.q; }
		public static Vector3 operator *(Quaternion r, Vector3 v) { return N.Vector3.Transform(v, r.q); }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * System.MathF.PI / 180);
		}

		// Unity's Euler order: z, then x, then y.
		internal static Quaternion Euler(Vector3 e) {
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));
		}

		// The rotation that turns +z to face along forward, keeping y up.
		internal static Quaternion LookRotation(Vector3 forward) {
			N.Vector3 up = N.Vector3.Cross(N.Vector3.UnitY, forward) == N.Vector3.Zero ? N.Vector3.UnitZ : N.Vector3.UnitY;
			return N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, up));
		}
	}

	public static class Mathf {
		public const float PI = System.MathF.PI;
		public static float Abs(float f) { return System.MathF.Abs(f); }
		public static float Sin(float f) { return System.MathF.Sin(f); }
		public static float Min(float a, float b) { return System.MathF.Min(a, b); }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		// Both ends can come out.
		public static float Range(float min, float max) {
			return min + (max - min) * (generator.Next(16777217) / 16777216f);
		}

		// The top is left out; min when both are equal.
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
