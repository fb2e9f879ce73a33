// Stand-in for Farseer Physics' Body, which NuGet doesn't serve: own plain code written from
// Letter Glide's calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Dynamic
    }

    public class Body
    {
        private BodyType bodyType;
        private float inertia;

        internal Body()
        {
            FixtureList = new List<Fixture>();
            Enabled = true;
        }

        public List<Fixture> FixtureList { get; private set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }
        public float Mass { get; set; }
        public bool Enabled { get; set; }
        public bool IgnoreGravity { get; set; }
        /// <summary>
        /// Only stored: nothing here ever sends a body to sleep, unlike Farseer, where resting
        /// bodies sleep unless SleepingAllowed is false.
        /// </summary>
        public bool Awake { get; set; }
        public bool SleepingAllowed { get; set; }
        public object UserData { get; set; }

        public bool IsSensor
        {
            set
            {
                foreach (Fixture fixture in FixtureList)
                    fixture.IsSensor = value;
            }
        }

        // A static body stands still; one that turns dynamic takes its mass and inertia from its fixtures' boxes.
        public BodyType BodyType
        {
            get { return bodyType; }
            set
            {
                bodyType = value;
                if (value == BodyType.Static)
                {
                    LinearVelocity = Vector2.Zero;
                    AngularVelocity = 0;
                    return;
                }
                // Farseer takes mass and inertia from the polygon itself, so any fixture that is
                // not an unturned box weighs more here.
                Mass = 0;
                inertia = 0;
                foreach (Fixture fixture in FixtureList)
                {
                    Vector2 min, max;
                    fixture.bounds(Vector2.Zero, 0, out min, out max);
                    Vector2 size = max - min;
                    float mass = fixture.Density * size.X * size.Y;
                    Mass += mass;
                    inertia += mass * size.LengthSquared() / 12;
                }
            }
        }

        internal bool moves()
        {
            return Enabled && bodyType == BodyType.Dynamic;
        }

        public void ApplyLinearImpulse(ref Vector2 impulse)
        {
            // Unlike Farseer's, this impulse does not set Awake.
            if (bodyType == BodyType.Dynamic)
                LinearVelocity += impulse / Mass;
        }

        public void ApplyAngularImpulse(float impulse)
        {
            if (bodyType == BodyType.Dynamic)
                AngularVelocity += impulse / inertia;
        }
    }
}
