// Stand-in for the Unity engine: the Vector2 value type.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		const float kEpsilon = 0.00001F;

		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0F, 0F);

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

		public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

		/// <summary>t is clamped to [0, 1].</summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		/// <summary>Unity's critically damped spring (Game Programming Gems 4, chapter 1.10).</summary>
		public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			// Every argument is required here, whereas Unity also has overloads where maxSpeed
			// defaults to infinity and deltaTime to Time.deltaTime.
			smoothTime = Math.Max(0.0001F, smoothTime);
			float omega = 2F / smoothTime;
			float x = omega * deltaTime;
			float exp = 1F / (1F + x + 0.48F * x * x + 0.235F * x * x * x);

			float changeX = current.x - target.x;
			float changeY = current.y - target.y;
			Vector2 originalTo = target;

			float maxChange = maxSpeed * smoothTime;
			float sqDist = changeX * changeX + changeY * changeY;
			if (sqDist > maxChange * maxChange)
			{
				float mag = (float)Math.Sqrt(sqDist);
				changeX = changeX / mag * maxChange;
				changeY = changeY / mag * maxChange;
			}
			target.x = current.x - changeX;
			target.y = current.y - changeY;

			float tempX = (currentVelocity.x + omega * changeX) * deltaTime;
			float tempY = (currentVelocity.y + omega * changeY) * deltaTime;
			currentVelocity.x = (currentVelocity.x - omega * tempX) * exp;
			currentVelocity.y = (currentVelocity.y - omega * tempY) * exp;

			float outX = target.x + (changeX + tempX) * exp;
			float outY = target.y + (changeY + tempY) * exp;

			// Prevent overshooting.
			if ((originalTo.x - current.x) * (outX - originalTo.x) + (originalTo.y - current.y) * (outY - originalTo.y) > 0)
			{
				outX = originalTo.x;
				outY = originalTo.y;
				currentVelocity.x = (outX - originalTo.x) / deltaTime;
				currentVelocity.y = (outY - originalTo.y) / deltaTime;
			}
			return new Vector2(outX, outY);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		/// <summary>Equal when the squared distance is below 1e-10, as in Unity.</summary>
		public static bool operator ==(Vector2 lhs, Vector2 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			return dx * dx + dy * dy < kEpsilon * kEpsilon;
		}
		public static bool operator !=(Vector2 lhs, Vector2 rhs) => !(lhs == rhs);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0F);
	}
}
