using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WordGame
{
    class Border
    {
        public Border(World world, float width, float height, float borderWidth)
        {
            List<Vertices> verts = new List<Vertices>(4);
            verts.Add(PolygonTools.CreateRectangle(width, borderWidth, new Vector2(0, height / 2), 0));
            verts.Add(PolygonTools.CreateRectangle(borderWidth, height, new Vector2(-width / 2, 0), 0));
            verts.Add(PolygonTools.CreateRectangle(width, borderWidth, new Vector2(0, -height / 2), 0));
            verts.Add(PolygonTools.CreateRectangle(borderWidth, height, new Vector2(width / 2, 0), 0));

            //borders are static
            BodyFactory.CreateCompoundPolygon(world, verts, 1);
        }
    }

	/// <summary>
	/// This is the main type for your game
	/// </summary>
    public abstract class BrirariaGame : Game
    {
        /// <summary>
        /// Read by the SPRITE_SCALE initializer below, so it must stay declared above it; static
        /// initializers run in text order.
        /// </summary>
        public static float PIXELS_IN_1METER = 50;
        public static float SCREEN_BASE = 50;
        /// <summary>
        /// One pixel in meters with Y flipped: (1, -1) / 50 = (0.02, -0.02).
        /// </summary>
        public static Vector2 SPRITE_SCALE = BrirariaGame.toMeters(new Vector2(1, -1));
        public World world { get; set; }

        protected Matrix View = Matrix.Identity;
        private Viewport viewPort;
        private float viewPortWidth, viewPortHeight, aspectRatio;
        private Vector2 extents;
        private Vector2 lower;
        private Vector2 upper;

        /***
         * used to display this item on screen.
         */
        private Body lookAtBody;
        private Vector2 lookAtLocation;
        protected GraphicsDeviceManager graphics;
        protected Matrix projection;
        //debug view renders all farseer objects onto the game as wire frame.
        protected bool debugViewEnabled;
        protected DebugView debugViewXNA;
        KeyboardState oldKeyboardState;
     
        public BrirariaGame()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 384;
            Content.RootDirectory = "Content";
        }

        public void createNewWorld(Vector2 gravity)
        {
            world = new World(gravity);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            viewPort = GraphicsDevice.Viewport;
            viewPortWidth = viewPort.Width;
            viewPortHeight = viewPort.Height;
            aspectRatio = viewPort.AspectRatio;

            // Half-size of the area ConvertScreenToWorld maps onto. At 640x384 the aspect is
            // 1.667, giving (83.3, 50).
            extents = new Vector2(aspectRatio * SCREEN_BASE, SCREEN_BASE);
            lower = Vector2.Zero - extents;
            upper = Vector2.Zero + extents;
            //create a base projection matrix. This is the same
            //matrix trick that is used in 2d state based xna games
            projection = Matrix.CreateOrthographic(SCREEN_BASE * aspectRatio, SCREEN_BASE, 0f, 1f);

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {          
            //save state before following code changes it.
            this.oldKeyboardState = Keyboard.GetState();
            base.Update(gameTime);
        }



        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

    public void lookAt(Body body)
    {
        lookAtBody = body;
        // A followed body takes precedence over lookAtLocation until lookAt(Vector2) clears it.
        lookAtLocation = Vector2.Zero;
    }
    public void lookAt(Vector2 lookAtLocation)
    {
        this.lookAtBody = null;
        this.lookAtLocation = lookAtLocation;
    }


    private Matrix getViewMatrix()
    {

        Matrix tempView;

        if (lookAtBody != null)
        {
            // Reads the body's position on every call, so the camera tracks the body without being
            // updated.
            tempView = Matrix.CreateTranslation(-lookAtBody.Position.X, -lookAtBody.Position.Y, 0);
        }
        else
        {
            tempView = Matrix.CreateTranslation(-lookAtLocation.X, -lookAtLocation.Y, 0);

        }

        return tempView;
    }

    public Matrix getSpriteBatchTransform()
    {
        // XNA multiplies row vectors, so the steps apply left to right: centre on the camera,
        // scale by Height/SCREEN_BASE (384/50 = 7.68 px per unit), flip Y, then move the origin to
        // the viewport centre.
        return getViewMatrix() *
                    Matrix.CreateScale(viewPort.Height / SCREEN_BASE) *
                    Matrix.CreateScale(1, -1, 0) *           // flip vertically 
                    Matrix.CreateTranslation((viewPort.Width) * .5f, (viewPort.Height) * .5f, 0);            //  translate back
    }

    public Vector2 getMouseWorldPosition()
    {
        Vector2 mouseCoords = ConvertScreenToWorld(Mouse.GetState().X, Mouse.GetState().Y);

        // ConvertScreenToWorld spans twice the visible area, so the camera offset is doubled and
        // the sum halved. The right edge of a 640-wide view gives 83.3 * 0.5 = 41.7, which is the
        // projection's half-width.
        if (lookAtBody != null)
        {
            mouseCoords.X += lookAtBody.Position.X * 2;
            mouseCoords.Y += lookAtBody.Position.Y * 2;
        }
        else
        {
            mouseCoords += lookAtLocation*2;
        }

        return mouseCoords * .5f;
    }

    public Vector2 getMouseScreenPosition()
    {
        MouseState state = Mouse.GetState();
        return new Vector2(state.X, state.Y);
    }
    public Vector2 getFingerWorldPosition()
    {
        // Same mapping as getMouseWorldPosition, and it also reads the mouse state.
        Vector2 positionInMeters = ConvertScreenToWorld(Mouse.GetState().X, Mouse.GetState().Y);

        if (lookAtBody != null)
        {
            positionInMeters.X += lookAtBody.Position.X * 2;
            positionInMeters.Y += lookAtBody.Position.Y * 2;
        }
        else
        {
            positionInMeters += lookAtLocation*2;
        }

        return positionInMeters * 0.5f;
    }


    /// <summary>
    /// farseer 1 unit = meter
    /// 1meter in worldspace = 50 pixels 
    /// </summary>
    public static Vector2 toMeters(Vector2 positionInPixels)
    {
        return positionInPixels / PIXELS_IN_1METER;
    }
    public static Vector2 toPixels(Vector2 positionInMeters)
    {
        return positionInMeters * PIXELS_IN_1METER;
    }
    public static float toMeters(float pixels)
    {
        return (pixels / PIXELS_IN_1METER);
    }

    public static float toPixels(float meters)
    {
        return (meters * PIXELS_IN_1METER);
    }
    /// <summary>
    /// converts screen position to world posittion.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public Vector2 ConvertScreenToWorld(int x, int y)
    {
        Vector2 result;

        float tx = x / viewPortWidth;
        // Screen Y grows downward, so it is inverted: y = 0 gives ty = 1, which maps to upper.Y.
        float ty = (viewPortHeight - y) / viewPortHeight;

        result.X = (1.0f - tx) * lower.X + tx * upper.X;
        result.Y = (1.0f - ty) * lower.Y + ty * upper.Y;

        return result;
    }
    public string GetFromResources(string resourceName)
    {
        Assembly asm = this.GetType().Assembly;

        // The name must be the full manifest name. An unknown name yields a null stream, and the
        // StreamReader then throws; that error is rewrapped below with the name.
        using (Stream stream = asm.GetManifestResourceStream(resourceName))
        {
            try
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error retrieving from Resources. Tried '" + resourceName + "'\r\n" + ex.ToString());
            }
        }
    }

    public bool wasKeyJustPressed(Keys key)
    {
        // True only when the key is up in the snapshot from the start of Update and down in this
        // fresh read.
        if (oldKeyboardState.IsKeyUp(key) && Keyboard.GetState().IsKeyDown(key))
        {
            return true;
        }

        return false;
    }
	

}
}
