// Stand-in for Farseer Physics' polygon helpers and its DebugView base, which NuGet doesn't serve:
// own plain code written from Letter Glide's calls.
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public class Vertices : List<Vector2>
    {
    }

    public static class PolygonTools
    {
        // The four corners, counter-clockwise, of a box of half-extents hx, hy about centre, turned by angle.
        public static Vertices CreateRectangle(float hx, float hy, Vector2 center, float angle)
        {
            Vertices vertices = new Vertices();
            foreach (Vector2 corner in new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) })
                vertices.Add(center + Fixture.rotate(corner, angle));
            return vertices;
        }
    }
}

namespace FarseerPhysics
{
    // Farseer's debug drawing; BrirariaGame keeps a field of it that nothing sets.
    public abstract class DebugView
    {
    }
}
