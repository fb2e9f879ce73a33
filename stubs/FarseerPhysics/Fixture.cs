// Stand-in for Farseer Physics' Fixture, which NuGet doesn't serve: own plain code written from
// Letter Glide's calls. A fixture is a convex polygon, counter-clockwise, in its body's frame.
using System;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    [Flags]
    public enum Category
    {
        None = 0,
        Cat1 = 1,
        All = int.MaxValue
    }

    public class Fixture
    {
        private readonly Vertices shape;

        internal Fixture(Body body, Vertices shape, float density)
        {
            Body = body;
            this.shape = shape;
            Density = density;
            Friction = 0.2f;
            CollidesWith = Category.All;
        }

        public Body Body { get; private set; }
        public float Density { get; private set; }
        public bool IsSensor { get; set; }
        public float Friction { get; set; }
        public float Restitution { get; set; }
        public Category CollidesWith { get; set; }
        public short CollisionGroup { get; set; }
        public object UserData { get; set; }

        // Whether a world point lies inside the polygon, placed by the body, enabled or not.
        public bool TestPoint(ref Vector2 point)
        {
            Vector2 local = rotate(point - Body.Position, -Body.Rotation);
            for (int i = 0; i < shape.Count; i++)
            {
                Vector2 edge = shape[(i + 1) % shape.Count] - shape[i], toPoint = local - shape[i];
                if (edge.X * toPoint.Y - edge.Y * toPoint.X < 0) return false;
            }
            return true;
        }

        // Every fixture is of category Cat1; a shared negative group never collides.
        internal bool collidesWith(Fixture other)
        {
            return (CollidesWith & other.CollidesWith & Category.Cat1) != 0
                && !(CollisionGroup < 0 && CollisionGroup == other.CollisionGroup);
        }

        // The bounding box of the polygon placed at position, turned by rotation.
        internal void bounds(Vector2 position, float rotation, out Vector2 min, out Vector2 max)
        {
            min = max = position + rotate(shape[0], rotation);
            foreach (Vector2 corner in shape)
            {
                Vector2 placed = position + rotate(corner, rotation);
                min = Vector2.Min(min, placed);
                max = Vector2.Max(max, placed);
            }
        }

        internal static Vector2 rotate(Vector2 v, float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector2(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos);
        }
    }
}
