// Stand-in for the Unity engine's math, on System.Numerics. Euler degrees apply about z, then x, then y, as in Unity.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 forward => new(0, 0, 1);
    public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
    /// <summary>
    /// Drops trailing zeros, so the value prints as (0, 0, 10), where Unity prints a fixed number
    /// of decimals.
    /// </summary>
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = (N.Vector3)target - current;
        return d.Length() <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.Length());
    }
}

public struct Vector2(float x, float y) { public float x = x, y = y; }

public struct Quaternion
{
    internal const float degrees = 180 / MathF.PI;
    N.Quaternion q;
    public static Quaternion identity => new() { q = N.Quaternion.Identity };
    public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y / degrees, x / degrees, z / degrees) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };
    public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
    static float Angle(float radians) => (radians * degrees + 360) % 360;
    public Vector3 eulerAngles => new(Angle(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
        Angle(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
        Angle(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
}

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public Collider collider;
}

public static class Physics
{
    // The nearest sphere that the ray enters ahead of its origin, within maxDistance.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
    {
        hit = new RaycastHit { distance = maxDistance };
        var d = N.Vector3.Normalize(direction);
        foreach (var c in GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<SphereCollider>()))
        {
            var toCentre = (N.Vector3)c.transform.position - origin;
            float along = N.Vector3.Dot(toCentre, d), distance = along - MathF.Sqrt(c.radius * c.radius - toCentre.LengthSquared() + along * along);
            if (distance >= 0 && distance <= hit.distance)
                hit = new RaycastHit { point = origin + d * distance, distance = distance, collider = c };
        }
        return hit.collider != null;
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
}

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}
