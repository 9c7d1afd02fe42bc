// A plain stand-in of the Unity engine's vectors, maths and random numbers.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            // Only x and y are printed here, whereas Unity's Vector3 text includes z as well.
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
        }
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Abs(float value)
        {
            return System.Math.Abs(value);
        }

        public static float Sin(float value)
        {
            return (float)System.Math.Sin(value);
        }

        public static float Lerp(float a, float b, float t)
        {
            t = System.Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        public static int Clamp(int value, int min, int max)
        {
            return System.Math.Clamp(value, min, max);
        }

        public static int Min(int a, int b)
        {
            return System.Math.Min(a, b);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>The maximum is inclusive.</summary>
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this stub never returns max itself, though Unity's
            // float Range can.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
