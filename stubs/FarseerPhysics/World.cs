// Stand-in for Farseer Physics' World, which NuGet doesn't serve: own plain code written from
// Letter Glide's calls. It moves enabled dynamic bodies under gravity and their joints, and keeps
// solid fixtures apart by their bounding boxes.
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public class World
    {
        // Travel and turn in one step are capped so that nothing crosses a wall.
        private const float MaxTravel = 0.4f, MaxTurn = 0.5f;
        private const int Iterations = 20;

        private readonly List<Body> bodies = new List<Body>();
        private readonly List<Joint> joints = new List<Joint>();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public Vector2 Gravity { get; set; }

        // Bodies come from the puzzle's set-up thread as well as the game's, so the lists are locked.
        internal void AddBody(Body body)
        {
            lock (bodies) bodies.Add(body);
        }

        public void RemoveBody(Body body)
        {
            lock (bodies)
            {
                bodies.Remove(body);
                joints.RemoveAll(joint => joint.BodyA == body);
            }
        }

        public void AddJoint(Joint joint)
        {
            lock (bodies) joints.Add(joint);
        }

        public void RemoveJoint(Joint joint)
        {
            lock (bodies) joints.Remove(joint);
        }

        public void Step(float dt)
        {
            if (dt <= 0) return;
            Body[] all;
            Joint[] pulls;
            lock (bodies)
            {
                all = bodies.ToArray();
                pulls = joints.ToArray();
            }

            foreach (Body body in all)
                if (body.moves() && !body.IgnoreGravity)
                    body.LinearVelocity += Gravity * dt;
            foreach (Joint joint in pulls)
                if (joint.BodyA.moves())
                    joint.apply(dt);
            foreach (Body body in all)
            {
                if (!body.moves()) continue;
                Vector2 travel = body.LinearVelocity * dt;
                if (travel.Length() > MaxTravel) travel *= MaxTravel / travel.Length();
                body.Position += travel;
                body.Rotation += MathHelper.Clamp(body.AngularVelocity * dt, -MaxTurn, MaxTurn);
            }

            List<Fixture> solids = new List<Fixture>();
            foreach (Body body in all)
                if (body.Enabled)
                    solids.AddRange(body.FixtureList.FindAll(fixture => !fixture.IsSensor));
            for (int i = 0; i < Iterations; i++)
                for (int a = 0; a < solids.Count; a++)
                    for (int b = a + 1; b < solids.Count; b++)
                        separate(solids[a], solids[b]);
        }

        // Pushes a moving fixture out of another along the axis of least overlap; the velocity into
        // the contact is lost, less restitution, and friction slows the sliding.
        private static void separate(Fixture a, Fixture b)
        {
            Body bodyA = a.Body, bodyB = b.Body;
            float shareA = bodyA.moves() ? 1 / bodyA.Mass : 0, shareB = bodyB.moves() ? 1 / bodyB.Mass : 0;
            if (bodyA == bodyB || shareA + shareB == 0 || !a.collidesWith(b)) return;

            Vector2 minA, maxA, minB, maxB;
            a.bounds(bodyA.Position, bodyA.Rotation, out minA, out maxA);
            b.bounds(bodyB.Position, bodyB.Rotation, out minB, out maxB);
            float overlapX = Math.Min(maxA.X, maxB.X) - Math.Max(minA.X, minB.X);
            float overlapY = Math.Min(maxA.Y, maxB.Y) - Math.Max(minA.Y, minB.Y);
            if (overlapX <= 0 || overlapY <= 0) return;

            Vector2 apart = (minB + maxB) - (minA + maxA);
            Vector2 normal = overlapX < overlapY
                ? new Vector2(apart.X < 0 ? -1 : 1, 0)
                : new Vector2(0, apart.Y < 0 ? -1 : 1);
            float depth = Math.Min(overlapX, overlapY) / (shareA + shareB);
            bodyA.Position -= normal * depth * shareA;
            bodyB.Position += normal * depth * shareB;

            Vector2 relative = bodyB.LinearVelocity - bodyA.LinearVelocity;
            float closing = Vector2.Dot(relative, normal);
            if (closing >= 0) return;
            float push = -(1 + Math.Max(a.Restitution, b.Restitution)) * closing / (shareA + shareB);
            Vector2 tangent = new Vector2(-normal.Y, normal.X);
            float grip = push * (float)Math.Sqrt(a.Friction * b.Friction);
            float rub = MathHelper.Clamp(-Vector2.Dot(relative, tangent) / (shareA + shareB), -grip, grip);
            Vector2 impulse = normal * push + tangent * rub;
            bodyA.LinearVelocity -= impulse * shareA;
            bodyB.LinearVelocity += impulse * shareB;
        }
    }
}
