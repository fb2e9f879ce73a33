#region - using directives -
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace WordGame
{    
    public class MainGame : BrirariaGame
    {
        #region -fields-
        public const int PENALTY = 10000; // ms on error
        private WordGame.WordGameCore.WordGameInterface m_wordGame;

        private Vector2 backgroundOrigin;
        public Texture2D background, splashScreen, timer, miss, back;

        private MenuSystem.MenuManager m_menuManager;
        private Random m_random;
        private Body backBody;
        public HighScores m_highScores;
        #endregion

        #region -properties-
        public SpriteBatch spriteBatch { get; set; }
        public Texture2D letterTile { get; set; }
        public Texture2D emptyTile { get; set; }
        public Texture2D menuButton { get; set; }
        public Texture2D menuButtonDown { get; set; }
        public Vector2 tileOrigin { get; set; }
        public Vector2 menuButtonOrigin { get; set; }
        public GameState m_currentGameState { get; set; }
        public FingerDragJoint fingerDragJoint { get; set; }
        #endregion

        #region -setup methods-
        public MainGame()
        {
            // Catch unhandled exceptions
            Application.Current.UnhandledException += (s, e) =>
                {
                    System.Windows.MessageBox.Show("Letter Glide has encountered an internal error and must now exit.", "Letter Glide", MessageBoxButton.OK);
                };

            // The drawing code centres text and lays out the HUD with this 384 px width in pixels.
            graphics.PreferredBackBufferWidth = 384;
            graphics.PreferredBackBufferHeight = 640;
        }

        /// <summary>
        /// base.Initialize runs LoadContent, so the scale constants, timer and random must be set
        /// before it.
        /// </summary>
        protected override void Initialize()
        {
            PIXELS_IN_1METER = 28.16f;
            SCREEN_BASE = 22f;

            SPRITE_SCALE =
                toMeters(new Vector2(1, -1));

            afterSolveTileSetUp = new CountDownTimer(0);

            m_random = new Random();

            // finally initialize the Game object
            base.Initialize();
        }

        private Border m_border;
        Thread gameContentLoader;

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            splashScreen = Content.Load<Texture2D>("SplashScreen");
            spriteBatch.Begin();
            spriteBatch.Draw(splashScreen, Vector2.Zero, null, Color.White, 0,
                    Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.End();

            m_currentGameState = GameState.SPLASH_SCREEN;
            m_saveStateData = new SaveStateData();

            //Load High scores
            if (IsolatedStorageSettings.ApplicationSettings.Contains("scores"))
            {
                // Data exists
                m_highScores = (HighScores)IsolatedStorageSettings.ApplicationSettings["scores"];
            }
            else
            {
                // No data exists
                m_highScores = new HighScores();
            }

            //Load the puzzle left unfinished at the last exit
            m_gameResumed = IsolatedStorageSettings.ApplicationSettings.Contains("resume");
            if (m_gameResumed)
            {
                // This replaces the empty save data created above, and its type and seed drive the
                // Resume path.
                m_saveStateData = (SaveStateData)IsolatedStorageSettings.ApplicationSettings["resume"];
            }
            loadGameContent();

        }

        MouseState oldMouseState;
        SaveStateData m_saveStateData;

        
        bool m_gameResumed;

        public SpriteFont fontTile;
        public SpriteFont fontMenu;
        public SpriteFont fontScore;
        public SpriteFont fontHighScore;
        public SpriteFont fontText;
        public SpriteFont fontTextSmall;

        WordList m_easyWordList, m_commonWordList;
        CountDownTimer afterSolveTileSetUp;

        private void loadGameContent()
        {
            fontTile = Content.Load<SpriteFont>("Font_Tile");
            fontMenu = Content.Load<SpriteFont>("Font_Menu");
            fontScore = Content.Load<SpriteFont>("Font_Score");
            fontHighScore = Content.Load<SpriteFont>("Font_HighScore");
            fontText = Content.Load<SpriteFont>("Font_Text");
            fontTextSmall = Content.Load<SpriteFont>("Font_TextSmall");
            

            // load the textures that we need
            emptyTile = Content.Load<Texture2D>("EmptyTile");
            letterTile = Content.Load<Texture2D>("LetterTile");
            background = Content.Load<Texture2D>("Background");
            menuButton = Content.Load<Texture2D>("MenuButton");
            menuButtonDown = Content.Load<Texture2D>("MenuButtonDown");
            timer = Content.Load<Texture2D>("Timer");
            back = Content.Load<Texture2D>("Back");
            miss = Content.Load<Texture2D>("Miss");



            tileOrigin = new Vector2(letterTile.Width / 2, letterTile.Height / 2);
            backgroundOrigin = new Vector2(background.Width / 2, background.Height / 2);
            menuButtonOrigin = new Vector2(menuButton.Width / 2, menuButton.Height / 2);

            // create the game world. In this instance we are setting up the world to have gravity.
            createNewWorld(new Vector2(0, -10f));
            // The border matches the 384 x 640 back buffer, given in world units.
            m_border = new Border(world, toMeters(384), toMeters(640), toMeters(3));

            m_wordGame = new ClassicWordGame(world);
            fingerDragJoint = new FingerDragJoint(world);

            m_menuManager = new MenuSystem.MenuManager(world, fontMenu);
            // The last argument is visibility. Resume shows only when a saved puzzle exists, and
            // Continue stays hidden until a game has started.
            m_menuManager.addButton("Resume", MenuButtons.Resume, fontMenu, "Main", m_gameResumed);
            m_menuManager.addButton("Continue", MenuButtons.Continue, fontMenu, "Main", false);
            m_menuManager.addButton("Easy", MenuButtons.Easy, fontMenu, "Main", true);
            m_menuManager.addButton("Medium", MenuButtons.Medium, fontMenu, "Main", true);
            m_menuManager.addButton("Hard", MenuButtons.Hard, fontMenu, "Main", true);
            m_menuManager.setActiveScreen("Main");
            m_menuManager.setButtonOffSet("Main", 100);

            m_currentGameState = GameState.AT_MENU;


        }


        protected override void UnloadContent()
        {
            // Keep a started, unfinished puzzle for Resume at the next start
            if (m_wordGame.solved())
            {
                IsolatedStorageSettings.ApplicationSettings.Remove("resume");
            }
            else if (m_wordGame.letters != null)
            {
                IsolatedStorageSettings.ApplicationSettings["resume"] = m_saveStateData;
            }
            // Save runs on every exit so that high scores stored in settings are persisted as
            // well.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        #endregion

        #region -update methods-

        Vector2 adPositionPlay = new Vector2(0, 0);
        Vector2 adPositionMenu = new Vector2(0, 720);
        double m_inactivityTime;

        protected override void Update(GameTime gameTime)
        {
            MouseState mouseState = Mouse.GetState();
            // These are edge flags, each true only on the frame the button changes. They depend on
            // oldMouseState being updated at the very end of Update.
            bool mouseDown = (oldMouseState.LeftButton == ButtonState.Released && mouseState.LeftButton == ButtonState.Pressed);
            bool mouseUp = (oldMouseState.LeftButton == ButtonState.Pressed && mouseState.LeftButton == ButtonState.Released);

            switch (m_currentGameState)
            {
                case GameState.PLAYING:
                    if (m_wordGame.gameIsReady)
                    {
                        if (mouseState.LeftButton == ButtonState.Pressed)
                        {
                            m_inactivityTime = 0;                            
                        }
                        m_inactivityTime += gameTime.ElapsedGameTime.TotalSeconds;                        

                        // The back button is tested only on a fresh press and before tile picking.
                        // That way a tap on it cannot also start a drag.
                        if (mouseDown)
                        {
                            if (backButtonClicked())
                            {
                                m_currentGameState = GameState.AT_MENU;
                            }
                            else
                            {
                                MouseDown();
                            }
                        }
                        else if (mouseUp)
                        {
                            MouseUp();
                        }
                        else
                        {
                            MouseMove();
                        }

                        // use the time value to update the physics - it's the physics
                        // component that's updating the positions of the entities 
                        world.Step((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);

                        // Update whatever state the input device is in
                        GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
                        GamePadButtons buttons = gamePad.Buttons;
                        if (buttons.Back == ButtonState.Pressed)
                        {
                            // player wants to go back to the menu, so replace this
                            // screen with the menu screen.
                            m_currentGameState = GameState.AT_MENU;
                            // After leaving a running game, the menu offers Continue for it
                            // instead of Resume.
                            m_menuManager.setVisible(MenuButtons.Resume, false);
                            m_menuManager.setVisible(MenuButtons.Continue, true);

                        }

                        KeyboardState keyboardState = Keyboard.GetState();
                        if (keyboardState.IsKeyDown(Keys.Escape) || keyboardState.IsKeyDown(Keys.Space))
                        {
                            m_currentGameState = GameState.AT_MENU;
                        }

                        if (m_wordGame.solved())
                        {
                            // if we've just proceeded the set up tiles after the solution
                            afterSolveTileSetUp.update(gameTime);

                            // Processed makes the reset run once. Three seconds after winSequence
                            // the spinning tiles are stopped and squared up.
                            if (afterSolveTileSetUp.Expired && !afterSolveTileSetUp.Processed)
                            {
                                afterSolveTileSetUp.Processed = true;
                                foreach (LetterTile tile in m_wordGame.letters)
                                {
                                    tile.tile.Body.Rotation = 0.0f;
                                    tile.tile.Body.AngularVelocity = 0.0f;
                                    tile.tile.Body.LinearVelocity = Vector2.Zero;
                                }
                            }

                        }
                        else
                        {
                            // The clock runs only in PLAYING, with the game ready and the puzzle
                            // unsolved. Time spent at the menu or after deactivation is never
                            // scored.
                            m_saveStateData.GameMilliseconds += gameTime.ElapsedGameTime.TotalMilliseconds;
                        }
                    }
                    break;
                case GameState.RESUME_GAME:
                    if (m_wordGame.gameIsReady)
                    {
                        m_currentGameState = GameState.RESUME_COMPLETED;
                    }
                    break;
                case GameState.RESUME_COMPLETED:
                    // Replays the saved solved-letter ids against the regenerated puzzle. Each id
                    // solves only the first still-unsolved tile with that id, and the break stops
                    // one id from solving two tiles. This state switches to PLAYING at the end, so
                    // the replay runs only once.
                    foreach (string wordId in m_saveStateData.SolvedLetterIds)
                    {
                        foreach (LetterTile letter in m_wordGame.letters)
                        {
                            if (!letter.solved && letter.letter.getId() == wordId)
                            {
                                m_wordGame.solveLetter(letter);
                                break;
                            }
                        }
                    }
                    // A resumed game can already be complete. Only the win animation is replayed
                    // here; no high score is added.
                    if (m_wordGame.solved())
                    {
                        winSequence();
                    }
                    m_currentGameState = GameState.PLAYING;
                    break;
                case GameState.AT_MENU:
                    // The menu gets both the held state and the release edge of the left button.
                    MenuButtons menuButton = m_menuManager.update(gameTime, (mouseState.LeftButton == ButtonState.Pressed), mouseUp, this);
                    switch (menuButton)
                    {
                        case MenuButtons.Easy:
                            m_menuManager.setActiveScreen(null);
                            newGame(GameType.Easy);

                            break;
                        case MenuButtons.Medium:
                            m_menuManager.setActiveScreen(null);
                            newGame(GameType.Medium);

                            break;
                        case MenuButtons.Hard:
                            m_menuManager.setActiveScreen(null);
                            newGame(GameType.Hard);

                            break;
                        case MenuButtons.Continue:
                            m_currentGameState = GameState.PLAYING;
                            break;
                        case MenuButtons.Resume:
                            m_menuManager.setActiveScreen(null);
                            // There is no clearGame here. The type, seed and solved ids loaded
                            // from "resume" are kept, so createNewGame builds the same puzzle
                            // again and RESUME_COMPLETED restores the progress.
                            createNewGame();
                            m_menuManager.setVisible(MenuButtons.Resume, false);
                            m_menuManager.setVisible(MenuButtons.Continue, true);

                            m_currentGameState = GameState.RESUME_GAME;
                            break;
                    }

                    // Back or Escape at the menu exits the app.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                        || wasKeyJustPressed(Keys.Escape))
                    {
                        // If they're on the Main menu then they want to leave!					
                        Exit();

                    }
                    break;
                case GameState.SPLASH_SCREEN:
                    break;
                case GameState.LOADING_CONTENT:
                    break;
            }
            // This must stay after the switch, or mouseDown and mouseUp would never be seen on the
            // frame they happen.
            oldMouseState = mouseState;
            base.Update(gameTime);
        }
        #endregion

        #region -draw methods-
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            switch (m_currentGameState)
            {
                case GameState.PLAYING:
                    {
                        drawGame(gameTime);
                        if (m_wordGame.solved())
                        {
                            // game is complete so overwite with game win message etc...
                            drawCurrentScore();
                            drawHighScores();
                        }
                    }
                    break;
                case GameState.AT_MENU:
                    {
                        spriteBatch.Begin();
                        spriteBatch.Draw(splashScreen, Vector2.Zero, null, Color.White);
                        spriteBatch.End();

                        m_menuManager.Draw(spriteBatch, gameTime, this);
                    }
                    break;
                case GameState.RESUME_GAME:
                    spriteBatch.Begin();
                    spriteBatch.Draw(splashScreen, Vector2.Zero, null, Color.White, 0,
                          Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    drawText(fontScore, "Loading...", new Vector2(180, 400), Color.White);
                    spriteBatch.End();
                    break;
                default:
                    spriteBatch.Begin();
                    spriteBatch.Draw(splashScreen, Vector2.Zero, null, Color.White, 0,
                            Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    spriteBatch.End();
                    break;
            }
            base.Draw(gameTime);
        }

        private void drawCurrentScore()
        {           
            spriteBatch.Begin();

            // The score is elapsed ms plus PENALTY for each wrong placement.
            double score = m_saveStateData.GameMilliseconds + MainGame.PENALTY * m_saveStateData.WrongPlancmentCount;

            String text = "Score: " + getDisplayTime(score);
            Vector2 size = fontHighScore.MeasureString(text);
            // This centres the text across the 384 px screen width.
            Vector2 position = new Vector2(((int)(384 - size.X) / 2), 115);

            drawText(fontHighScore, text, position, Color.LightBlue);
            spriteBatch.End();
        }

        private void drawGame(GameTime gameTime)
        {
            // The background and back button are drawn in world space through the world transform.
            // The HUD below uses plain screen coordinates.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, getSpriteBatchTransform());
            // Draw the background image.
            spriteBatch.Draw(background, Vector2.Zero, null, Color.White, 0f, backgroundOrigin, BrirariaGame.SPRITE_SCALE, SpriteEffects.None, 0f);
            spriteBatch.End();
            if (m_wordGame.gameIsReady)
            {
                m_wordGame.Draw(gameTime, spriteBatch, this);

                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, getSpriteBatchTransform());
                spriteBatch.Draw(back, backBody.Position, null, Color.White,
                backBody.Rotation, tileOrigin, BrirariaGame.SPRITE_SCALE, SpriteEffects.None, 9.1f );
                spriteBatch.End();
            }

            else
            {
                spriteBatch.Begin();
                drawText(fontScore, "Loading...", new Vector2(180, 400), Color.White);
                spriteBatch.End();
            }
            
            // The HUD is drawn in its own batch after the world batches, so it sits on top.
            spriteBatch.Begin();
            spriteBatch.Draw(timer, new Vector2(40, 64), Color.White);
            drawText(fontScore, getDisplayTime(m_saveStateData.GameMilliseconds), new Vector2(88, 68));

            spriteBatch.Draw(miss, new Vector2(240, 66.4f), Color.White);
            drawText(fontScore, m_saveStateData.WrongPlancmentCount.ToString(), new Vector2(284, 68));
            spriteBatch.End();


            base.Draw(gameTime);
        }

        public void drawText(SpriteFont font, String text, Vector2 position)
        {
            drawText(font, text, position, Color.White);
        }


        /// <summary>
        /// Draws the input text message but centres it about the screen.
        /// </summary>
        /// <param name="font">The font to use.</param>
        /// <param name="text">The text to display.</param>
        /// <param name="yPos">The yPos the text.</param>
        public void drawTextCentreHorz(SpriteFont font, String text, float yPos)
        {
            Vector2 size = font.MeasureString(text);           
            Vector2 position = new Vector2(((int)(384 - size.X) / 2), yPos);

            drawText(font, text, position, Color.White);
        }


        public void drawText(SpriteFont font, String text, Vector2 position, Color color)
        {
            // The black copy is offset by one pixel and drawn first, so it shows as a shadow
            // behind the coloured text.
            spriteBatch.DrawString(font, text, position + Vector2.One, Color.Black);
            spriteBatch.DrawString(font, text, position, color);
        }

        private void drawHighScores()
        {
            spriteBatch.Begin();            
            switch (m_saveStateData.Type)
            {
                case GameType.Easy:
                    drawHighScores(spriteBatch, m_highScores.easyScores);
                    break;
                case GameType.Medium:
                    drawHighScores(spriteBatch, m_highScores.medScores);
                    break;
                case GameType.Hard:
                    drawHighScores(spriteBatch, m_highScores.hardScores);
                    break;
            }
            spriteBatch.End();
        }

        /// <summary>
        /// The time is shown as mm:ss under an hour and HH:mm:ss from an hour up. For example,
        /// 95,000 ms gives "01:35" and 3,725,000 ms gives "01:02:05". Hours wrap at 24 because
        /// DateTime needs hours in 0..23.
        /// </summary>
        public string getDisplayTime(double ms)
        {
            int t = (int)(ms / 1000);
            int seconds = t - ((t / 60) * 60);
            t = t / 60;

            int minutes = t - ((t / 60) * 60);
            t = t / 60;

            int hours = t - ((t / 24) * 24);
            DateTime time = new DateTime(1, 1, 1, hours, minutes, seconds);
            String string_time;
            if (ms >= 60 * 60 * 1000) {
                string_time = String.Format("{0:HH:mm:ss}", time);
            }

            else {
                string_time = String.Format("{0:mm:ss}", time);
            }
            return string_time;
        }
        #endregion        

        #region -game methods-

        // Sets up a new random game
        private void newGame(GameType gameType)
        {
            // clearGame replaces m_saveStateData. The type and seed must be set after it.
            clearGame();

            m_saveStateData.Type = gameType;
            // The seed is in 0..999,999 and is kept in the save data, so Resume can rebuild the
            // same puzzle.
            m_saveStateData.GameSeed = m_random.Next(1000000);
            createNewGame();

            m_currentGameState = GameState.PLAYING;
            afterSolveTileSetUp.start(0);
            m_menuManager.setVisible(MenuButtons.Continue, true);
        }

        // Sets up a new puzzle for the current game type and seed
        private void createNewGame()
        {
            // The word lists are loaded once and then reused. Their loadList seed is fixed so that
            // a saved GameSeed is replayed against the same lists.
            if (m_easyWordList == null)
            {
                int newSeed = 12345;
                XmlSerializer xmlSerializer;
                Stream docStream;
                docStream = Application.GetResourceStream(new Uri("/WordGame;component/Content/KidsEnglish.xml", UriKind.Relative)).Stream;
                xmlSerializer = new XmlSerializer(typeof(WordList));
                m_easyWordList = (WordList)xmlSerializer.Deserialize(docStream);
                m_easyWordList.loadList(newSeed);
                docStream.Close();

                docStream = Application.GetResourceStream(new Uri("/WordGame;component/Content/CommonEnglish.xml", UriKind.Relative)).Stream;
                m_commonWordList = (WordList)xmlSerializer.Deserialize(docStream);
                m_commonWordList.loadList(newSeed);
            }

            WordList wordList = null;
            switch (m_saveStateData.Type)
            {
                case GameType.Easy:
                    wordList = m_easyWordList;
                    break;
                // Medium and Hard share one list; the type passed to newGame is what separates
                // them.
                case GameType.Medium:
                case GameType.Hard:
                    wordList = m_commonWordList;
                    break;
            }

            m_wordGame.newGame(m_saveStateData.GameSeed, wordList, m_saveStateData.Type);

            // The back button is a 40 px square centred at (160, 288) px, which is (200, 360)
            // scaled by 0.8. It is a sensor so tiles pass through it, and it is used only for hit
            // testing and drawing.
            float radius = 40;
            Vector2 origin = new Vector2(400f / 2f, 360f) * 0.8f;
            float meterRadius = toMeters(radius);
            backBody = FarseerPhysics.Factories.BodyFactory.CreateRectangle(world, meterRadius, meterRadius, 1f, toMeters(origin));
            backBody.IsSensor = true;
            backBody.Enabled = true;
        }

        // Clears the saved state and the current puzzle.
        public void clearGame()
        {
            m_saveStateData = new SaveStateData();
            if (m_wordGame != null)
            {
                m_wordGame.clearGame();
            }
        }
        #endregion

        // Moves the dragged tile, or starts a drag while the button is held
        private void MouseMove()
        {
            if (fingerDragJoint.Dragging)
            {
                fingerDragJoint.move(getFingerWorldPosition());
            }
            else if (Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                MouseDown();
            }

        }

        private bool backButtonClicked()
        {
            //cant click another part off
            if (fingerDragJoint.Dragging)
                return false;
            Vector2 posn = getMouseWorldPosition();
            // The rectangle made in createNewGame has one fixture, so index 0 is its hit area.
            if (backBody.FixtureList[0].TestPoint(ref posn))
            {
                return true;
            }

            return false;
        }

        // Determine if user clicked on a letter tile.
        private void MouseDown()
        {
            // If they've already got something then don't bother with this
            if (fingerDragJoint.Dragging)
                return;
            //
            // Get the mouse position and apply it to the tile.
            //
            Vector2 pos = getMouseWorldPosition();
            // If user clicked on a box, it will materialize here.
            Fixture letterTile = null;

            List<LetterTile> tilesLeft;

            // Once solved, every tile can be picked up to play with. Before that, only unsolved
            // tiles can be picked.
            if (m_wordGame.solved())
            {
                tilesLeft = m_wordGame.letters;
            }
            else
            {
                tilesLeft = m_wordGame.unsolvedLetters;
            }
            foreach (LetterTile l in tilesLeft)
            {
                if (l.tile.TestPoint(ref pos))
                {

                    letterTile = l.tile;
                    break;
                }
            }
            //
            // A fixture's body is the physics engine element that has mass, velocity, position
            //
            if (letterTile != null)
            {
                Body physicsBody = letterTile.Body;
                // Tile bodies must carry their LetterTile as UserData, or this cast fails.
                LetterTile pickedTile = (LetterTile)physicsBody.UserData;
                pickedTile.isPicked = true;
                fingerDragJoint.startDragging(pickedTile, physicsBody.Position);

                // Touching a tile after a win brings gravity back and undoes the -1 collision
                // group from winSequence, so the tiles drop and pile up.
                if (m_wordGame.solved())
                {
                    foreach (LetterTile l in m_wordGame.letters)
                    {
                        l.tile.Body.IgnoreGravity = false;
                        l.tile.CollisionGroup =0;
                    }
                }

            }
        }

        // Somebody let go of left mouse button.
        private void MouseUp()
        {
            //
            // Drop the dragged tile and check whether it landed on a matching square.
            //
            if (m_wordGame.solved())
            {
                fingerDragJoint.stopDragging();
                return;
            }
            if (fingerDragJoint.Dragging)
            {
                LetterTile thisTile = fingerDragJoint.letterTile;
                thisTile.isPicked = false;
                Vector2 pos = getFingerWorldPosition();
                bool solved = thisTile.solveBox.TestPoint(ref pos);

                // if you miss that slot you might be able to actually pick another letter from this letter or if the current position of your finger is over
                // an unsolved box than you can't drag it away as its a target
                bool moreThanOne = false;
                if (!solved)
                {
                    // A miss on this tile's own slot can still land on another slot with the same
                    // letter. In that case this body takes that tile's position and motion, and
                    // the other tile is the one solved, so equal letters are interchangeable.
                    foreach (LetterTile l in m_wordGame.letters)
                    {
                        if ((!l.Equals(thisTile)) && l.letter.value == thisTile.letter.value)
                        {
                            if (l.solveBox.TestPoint(ref pos))
                            {
                                //swap the letter with the one that the character was actually dropped on
                                thisTile.tile.Body.Position = l.tile.Body.Position;
                                thisTile.tile.Body.Rotation = l.tile.Body.Rotation;
                                thisTile.tile.Body.AngularVelocity = l.tile.Body.AngularVelocity;
                                thisTile.tile.Body.LinearVelocity = l.tile.Body.LinearVelocity;
                                thisTile = l; // preferable set the tile dragged to the similar valued other tile
                                solved = true;
                                break;
                            }

                        }
                        else if (l.solveBox.TestPoint(ref pos) && !l.letter.solved)
                        {
                            moreThanOne = true;
                        }


                    }
                }
                if (solved)
                {
                    m_wordGame.solveLetter(thisTile);
                    // lock it away in the save/resume state
                    m_saveStateData.SolvedLetterIds.Add(thisTile.letter.getId());
                    // find out if we have finished the puzzle
                    if (m_wordGame.solved())
                    {
                        winSequence();
                        switch (m_saveStateData.Type)
                        {
                            case GameType.Easy:
                                // The score is elapsed ms plus PENALTY per miss, the same formula
                                // drawCurrentScore shows. For example, 95,000 ms with 2 misses
                                // gives 115,000.
                                m_highScores.addEasy(m_saveStateData.GameMilliseconds + PENALTY * m_saveStateData.WrongPlancmentCount);
                                break;
                            case GameType.Medium:
                                m_highScores.addMedium(m_saveStateData.GameMilliseconds + PENALTY * m_saveStateData.WrongPlancmentCount);
                                break;
                            case GameType.Hard:
                                m_highScores.addHard(m_saveStateData.GameMilliseconds + PENALTY * m_saveStateData.WrongPlancmentCount);
                                break;
                        }
                    }

                }
                else if (moreThanOne)
                {

                    // Each miss adds PENALTY to the final score. The tile is knocked away with an
                    // impulse of x in [-50, 50), y in [10, 50) and spin in [-10, 10).
                    m_saveStateData.WrongPlancmentCount += 1; // count as a miss
                    pos = new Vector2(m_random.Next(-50, 50), m_random.Next(10, 50));
                    thisTile.tile.Body.ApplyLinearImpulse(ref pos);
                    thisTile.tile.Body.ApplyAngularImpulse(m_random.Next(-10, 10));
                }


                fingerDragJoint.stopDragging();
            }
        }

        private void winSequence()
        {
            // Update watches this 3000 ms timer to stop the tiles after the win spin.
            afterSolveTileSetUp.start( 3000);

            foreach (LetterTile lt in m_wordGame.letters)
            {
                lt.tile.Body.BodyType = BodyType.Dynamic;
                lt.tile.Body.ApplyAngularImpulse(10.0f);
                lt.tile.Body.Enabled = true;
                // A shared negative group keeps the tiles from colliding with each other while
                // they spin weightless.
                lt.tile.CollisionGroup = -1;
                lt.tile.Body.IgnoreGravity = true;

            }

        }
      
        protected override void OnDeactivated(object sender, EventArgs args)
        {
            // Switching to the menu on deactivation stops the game clock.
            m_currentGameState = GameState.AT_MENU;
            base.OnDeactivated(sender, args);
        }

        const int MAX_HIGH_SCORES = 5;
        /// <summary>
        /// scores needs at least MAX_HIGH_SCORES entries. Zero entries count as empty slots and are
        /// skipped. The entry at highScoreIndex is highlighted, and rows are 28 px apart from y
        /// 488.
        /// </summary>
        private void drawHighScores(SpriteBatch spriteBatch, List<double> scores)
        {
            for (int i = 0; i < MAX_HIGH_SCORES; i++)
            {
                Color colour = Color.Yellow;
                if (scores[i] > 0)
                {
                    String score = getDisplayTime(scores[i]);
                    if (m_highScores.highScoreIndex == i)
                    {
                        colour = Color.LightBlue;
                    }
                    drawText(fontHighScore, "#" + (i + 1) + "  " + score, new Vector2(111.20F, 488 + i * 35 * 0.8F), colour);
                }
            }
        }
        /// <summary>
        /// The "10 seconds" in this text must match PENALTY.
        /// </summary>
        private const String helpText = "The goal is to solve the puzzle in the \n" +
                                        "shortest amount of time with the least\n" +
                                        "mistakes.\n " + 
                                        "\n" +
                                        "Start a new game by selecting  Easy, \n" +
                                        "Medium or Hard from the menu to create\n" +
                                        "a new random puzzle.\n " +
                                        "\n" +
                                        "To solve a letter, touch your finger to\n" +
                                        "a letter tile and drag it to an empty \n" +
                                        "square in the puzzle.  A selected letter\n" +
                                        "will turn light blue and hover just above\n" +
                                        "your finger so that it is easy to see \n" +
                                        "and place.\n" +
                                        "\n" +
                                        "Slide the letter tile to an empty square. \n"+
                                        "Both the letter tile and empty square \n"+
                                        "will turn yellow if you are able to drop\n" +
                                        "the tile onto the location.\n"+

                                        "\n" +
                                        "If the placement is correct, the letter\n"+
                                        "tile will snap to the puzzle and remain\n"+
                                        "there until the puzzle is solved.  If the\n"+
                                        "placement is incorrect, the phone will \n"+
                                        "buzz and the letter tile will fly off in\n"+
                                        "a random direction.  Each incorrect\n"+
                                        "placement will add 10 seconds to your\n"+
                                        "final time.";



    }
}
