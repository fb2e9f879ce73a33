// Stand-in for Farseer Physics' factories, which NuGet doesn't serve: own plain code written from
// Letter Glide's calls. Bodies are made static and join the world once their fixtures are on.
using System.Collections.Generic;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position)
        {
            return CreateCompoundPolygon(world, new List<Vertices> { PolygonTools.CreateRectangle(width / 2, height / 2, Vector2.Zero, 0) }, density, position);
        }

        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density)
        {
            return CreateCompoundPolygon(world, list, density, Vector2.Zero);
        }

        private static Body CreateCompoundPolygon(World world, List<Vertices> list, float density, Vector2 position)
        {
            Body body = new Body();
            body.Position = position;
            foreach (Vertices vertices in list)
                body.FixtureList.Add(new Fixture(body, vertices, density));
            world.AddBody(body);
            return body;
        }
    }

    public static class JointFactory
    {
        public static FixedAngleJoint CreateFixedAngleJoint(World world, Body body)
        {
            FixedAngleJoint joint = new FixedAngleJoint(body);
            world.AddJoint(joint);
            return joint;
        }
    }
}
