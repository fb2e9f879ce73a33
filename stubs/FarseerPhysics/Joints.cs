// Stand-in for Farseer Physics' joints, which NuGet doesn't serve: own plain code written from
// Letter Glide's calls. Each pulls one body, solved implicitly so that it stays stable at any step.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        protected Joint(Body body)
        {
            BodyA = body;
        }

        public Body BodyA { get; private set; }

        internal abstract void apply(float dt);
    }

    // Pulls its body to WorldAnchorB like a damped spring of Frequency, its force capped by MaxForce.
    public class FixedMouseJoint : Joint
    {
        private const float DampingRatio = 0.7f;

        public FixedMouseJoint(Body body, Vector2 worldAnchor)
            : base(body)
        {
            WorldAnchorB = worldAnchor;
            Frequency = 5;
            MaxForce = float.MaxValue;
        }

        public Vector2 WorldAnchorB { get; set; }
        public float Frequency { get; set; }
        public float MaxForce { get; set; }

        internal override void apply(float dt)
        {
            float omega = MathHelper.TwoPi * Frequency;
            Vector2 velocity = BodyA.LinearVelocity;
            Vector2 change = (velocity + dt * omega * omega * (WorldAnchorB - BodyA.Position))
                / (1 + dt * 2 * DampingRatio * omega + dt * dt * omega * omega) - velocity;
            float most = MaxForce / BodyA.Mass * dt;
            if (change.Length() > most) change *= most / change.Length();
            BodyA.LinearVelocity = velocity + change;
        }
    }

    // Turns its body back toward the angle it had when joined, critically damped; Softness from 0
    // (stiff) to 1 (no pull) weakens it.
    public class FixedAngleJoint : Joint
    {
        private const float StiffestRate = 200f;
        private readonly float angle;

        public FixedAngleJoint(Body body)
            : base(body)
        {
            angle = body.Rotation;
        }

        public float Softness { get; set; }

        internal override void apply(float dt)
        {
            float rate = (1 - Softness) * StiffestRate;
            BodyA.AngularVelocity = (BodyA.AngularVelocity - dt * rate * rate * (BodyA.Rotation - angle))
                / (1 + dt * 2 * rate + dt * dt * rate * rate);
        }
    }
}
