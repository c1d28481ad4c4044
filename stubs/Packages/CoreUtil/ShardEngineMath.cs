// Stand-in for the game maker's CoreUtil.ShardEngineMath: server-space vectors and boxes, protobuf contracts where messages carry them.
// The client's pieces write ShardEngineMath.X under `using CoreUtil;` and Point3 for a Vec3 with no using at all.
global using ShardEngineMath = CoreUtil.ShardEngineMath;
global using Point3 = CoreUtil.ShardEngineMath.Vec3;
using System;
using ProtoBuf;
using UnityEngine;

namespace CoreUtil.ShardEngineMath
{
    [ProtoContract]
    public struct Vec3 : IEquatable<Vec3>
    {
        [ProtoMember(1)] public float X;
        [ProtoMember(2)] public float Y;
        [ProtoMember(3)] public float Z;

        public static readonly Vec3 Zero = new Vec3(0f, 0f, 0f);

        public Vec3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        // Distance on the ground plane (X/Z).
        public float Distance2(Vec3 other)
        {
            float dx = other.X - X, dz = other.Z - Z;
            return (float)Math.Sqrt(dx * dx + dz * dz);
        }

        // Heading in degrees from this point to the target about Y: 0 faces +Z, 90 faces +X (Unity's yaw).
        public float YAngleTo(Vec3 target)
        {
            return (float)(Math.Atan2(target.X - X, target.Z - Z) * 180.0 / Math.PI);
        }

        public bool Equals(Vec3 other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vec3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
        public static bool operator ==(Vec3 a, Vec3 b) => a.Equals(b);
        public static bool operator !=(Vec3 a, Vec3 b) => !a.Equals(b);
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    // The ground-plane pair is named X/Z.
    [ProtoContract]
    public struct Vec2 : IEquatable<Vec2>
    {
        [ProtoMember(1)] public float X;
        [ProtoMember(2)] public float Z;

        public Vec2(double x, double z)
        {
            X = (float)x;
            Z = (float)z;
        }

        public static Vec2 operator +(Vec2 a, Vec2 b) => new Vec2(a.X + b.X, a.Z + b.Z);
        public bool Equals(Vec2 other) => X == other.X && Z == other.Z;
        public override bool Equals(object obj) => obj is Vec2 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(X, Z);
        public override string ToString() => $"({X}, {Z})";
    }

    // A box as its 8 corners: Points[0..3] the upper ring, [4..7] the lower ring, each TopLeft, TopRight, BottomRight,
    // BottomLeft (top = +Z, left = -X, upper = +Y). Rotated boxes keep their corners.
    [ProtoContract]
    public class Rect3
    {
        [ProtoMember(1, OverwriteList = true)] public Vec3[] Points;

        public Rect3()
        {
        }

        public Rect3(Vec3 min, Vec3 max)
        {
            Points = new Vec3[8];
            for (int i = 0; i < 8; i++)
            {
                Points[i] = new Vec3(i % 4 == 0 || i % 4 == 3 ? min.X : max.X, i < 4 ? max.Y : min.Y, i % 4 < 2 ? max.Z : min.Z);
            }
        }

        public Vec3 UpperTopLeft => Points[0];
    }

    // A convex quad on the ground plane, its corners in ring order.
    public class Rect2
    {
        public Vec2[] Points;

        public Rect2(params Vec2[] points)
        {
            Points = points;
        }

        // The footprint of a box: its upper ring seen from above.
        public Rect2(Rect3 box)
        {
            Points = new Vec2[4];
            for (int i = 0; i < 4; i++)
            {
                Points[i] = new Vec2(box.Points[i].X, box.Points[i].Z);
            }
        }

        internal bool Contains(float x, float z)
        {
            int sign = 0;
            for (int i = 0; i < Points.Length; i++)
            {
                Vec2 a = Points[i], b = Points[(i + 1) % Points.Length];
                float cross = (b.X - a.X) * (z - a.Z) - (b.Z - a.Z) * (x - a.X);
                int s = cross > 0f ? 1 : cross < 0f ? -1 : 0;
                if (s != 0)
                {
                    if (sign != 0 && s != sign)
                    {
                        return false;
                    }
                    sign = s;
                }
            }
            return true;
        }

        internal AARect2 Bounds()
        {
            float minX = float.MaxValue, minZ = float.MaxValue, maxX = float.MinValue, maxZ = float.MinValue;
            foreach (Vec2 p in Points)
            {
                minX = Math.Min(minX, p.X);
                minZ = Math.Min(minZ, p.Z);
                maxX = Math.Max(maxX, p.X);
                maxZ = Math.Max(maxZ, p.Z);
            }
            return new AARect2(minX, minZ, maxX - minX, maxZ - minZ);
        }
    }

    // An axis-aligned rectangle on the ground plane from (X, Z), Width along X and Depth along Z.
    public struct AARect2
    {
        public float X, Z, Width, Depth;

        public AARect2(float x, float z, float width, float depth)
        {
            X = x;
            Z = z;
            Width = width;
            Depth = depth;
        }

        public bool Contains(Vec2 p) => p.X >= X && p.X < X + Width && p.Z >= Z && p.Z < Z + Depth;
    }
}

namespace CoreUtil
{
    public static class ShardEngineMathExtensions
    {
        public static Vector3 ToVector3(this ShardEngineMath.Vec2 v) => new Vector3(v.X, 0f, v.Z);
    }
}
