// Stand-in for Unity's value types, sprites, particles, random numbers and maths.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green => new Color(0, 1, 0, 1);
		public static Color yellow => new Color(1, 1, 0, 1);
		public static Color red => new Color(1, 0, 0, 1);
	}

	public struct Bounds
	{
		public Vector3 max;
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color;
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1;
		double aliveUntil;

		public void Emit(int count)
		{
			if (count > 0) aliveUntil = Math.Max(aliveUntil, Engine.time + startLifetime);
		}

		/// <summary>
		/// With children, true while this system or one below it has a live particle.
		/// </summary>
		public bool IsAlive(bool withChildren)
		{
			return (withChildren ? transform.Tree() : new[] { transform })
				.Any(t => t.GetComponent<ParticleSystem>() is ParticleSystem p && Engine.time < p.aliveUntil);
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// Excludes max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		/// <summary>
		/// Includes max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * generator.Next(0x1000001) / 0x1000000;
		}
	}

	public static class Mathf
	{
		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}
}
