// Stand-in for the Unity engine's value types.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _fX, float _fY)
        {
            x = _fX;
            y = _fY;
        }

        public static implicit operator Vector2(Vector3 _v3)
        {
            return new Vector2(_v3.x, _v3.y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public Vector3(float _fX, float _fY, float _fZ)
        {
            x = _fX;
            y = _fY;
            z = _fZ;
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        /// <summary>
        /// Compares exactly, while Unity's Vector3 == treats vectors closer than about 1e-5 as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 _a, Vector3 _b) => _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
        public static bool operator !=(Vector3 _a, Vector3 _b) => !(_a == _b);

        public static float Distance(Vector3 _a, Vector3 _b)
        {
            Vector3 v3Delta = _a - _b;
            return MathF.Sqrt(v3Delta.x * v3Delta.x + v3Delta.y * v3Delta.y + v3Delta.z * v3Delta.z);
        }

        public override bool Equals(object _other) => _other is Vector3 other && this == other;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public Vector2 position;
        public Vector2 size;

        public Rect(Vector2 _v2Position, Vector2 _v2Size)
        {
            position = _v2Position;
            size = _v2Size;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int _iValue, int _iMin, int _iMax)
        {
            return Math.Max(_iMin, Math.Min(_iMax, _iValue));
        }
    }
}
