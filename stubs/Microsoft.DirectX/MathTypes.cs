// Stand-in for the math types of Managed DirectX (Microsoft.DirectX), which runs on Windows only
// and is served by no registry. It holds only the members that sellarel.HumanMDL.X calls.
using System;

namespace Microsoft.DirectX {
	public struct Vector3 {
		public float X;
		public float Y;
		public float Z;

		public Vector3(float valueX, float valueY, float valueZ) {
			X = valueX;
			Y = valueY;
			Z = valueZ;
		}

		public static Vector3 Empty {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 left, Vector3 right) {
			return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
		}

		public static Vector3 operator -(Vector3 left, Vector3 right) {
			return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
		}

		public static float Dot(Vector3 left, Vector3 right) {
			return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
		}

		public static Vector3 Cross(Vector3 left, Vector3 right) {
			return new Vector3(
				left.Y * right.Z - left.Z * right.Y,
				left.Z * right.X - left.X * right.Z,
				left.X * right.Y - left.Y * right.X);
		}

		public static Vector3 Normalize(Vector3 source) {
			float length = (float)Math.Sqrt(Dot(source, source));
			return new Vector3(source.X / length, source.Y / length, source.Z / length);
		}
	}

	public struct Vector4 {
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float valueX, float valueY, float valueZ, float valueW) {
			X = valueX;
			Y = valueY;
			Z = valueZ;
			W = valueW;
		}
	}

	public struct Quaternion {
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Quaternion(float valueX, float valueY, float valueZ, float valueW) {
			X = valueX;
			Y = valueY;
			Z = valueZ;
			W = valueW;
		}

		public static Quaternion Zero {
			get { return new Quaternion(0, 0, 0, 0); }
		}
	}

	/// <summary>
	/// Row-vector matrix as DirectX uses it: a translation sits in M41, M42 and M43.
	/// </summary>
	public struct Matrix {
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity {
			get {
				Matrix result = new Matrix();
				result.M11 = result.M22 = result.M33 = result.M44 = 1;
				return result;
			}
		}

		public static Matrix Translation(Vector3 v) {
			Matrix result = Identity;
			result.M41 = v.X;
			result.M42 = v.Y;
			result.M43 = v.Z;
			return result;
		}
	}
}
