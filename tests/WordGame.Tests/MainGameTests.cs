/*
 * Drives a real MainGame one frame at a time and checks its main menu, puzzle building, focus
 * loss, camera mapping, win animation, time format, resume across starts, high scores and the
 * error path of a whole process. The helpers get and call reach non-public instance members by
 * name through reflection, so renaming such a member breaks a test only when it runs. Most tests
 * begin with start, which runs one frame so that content, fonts and menu bodies exist. newGame
 * then waits for the puzzle's set-up to finish off the game thread and runs one more frame. The
 * resume test calls UnloadContent before each game is disposed, so the next start sees what was
 * saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using WordGame.MenuSystem;
using WordGame.WordGameCore;
using Xunit;

namespace WordGame.Tests
{
    // MainGame run frame by frame under Xvfb; its private steps are reached as its own input handlers reach them.
    public class MainGameTests
    {
        /// <summary>
        /// Reads a private instance field of MainGame by name and casts it to T. A wrong name makes
        /// GetField return null, so GetValue throws a NullReferenceException; a wrong T throws an
        /// InvalidCastException.
        /// </summary>
        private static T get<T>(MainGame game, string field)
        {
            return (T)typeof(MainGame).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        /// <summary>
        /// Looks up the method by name only on the runtime type of target, so an overloaded name
        /// throws AmbiguousMatchException. Exceptions thrown inside the method arrive wrapped in a
        /// TargetInvocationException.
        /// </summary>
        private static void call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Single throws unless exactly one button on the Main screen has that ID, so this check
        /// also fails on a missing or duplicated button.
        /// </summary>
        private static bool visible(MainGame game, MenuButtons id)
        {
            return get<MenuManager>(game, "m_menuManager").getScreen("Main").buttons.Single(b => b.ID == id).Visible;
        }

        /// <summary>
        /// One frame must run before a test reads any state, because the tests expect the menu,
        /// fonts and button bodies to exist right after it.
        /// </summary>
        private static MainGame start()
        {
            MainGame game = new MainGame();
            game.RunOneFrame();
            return game;
        }

        private static WordGameInterface newGame(MainGame game, GameType type)
        {
            get<MenuManager>(game, "m_menuManager").setActiveScreen(null); // as the menu's choice does
            // The enum travels boxed in the args array, and reflection unboxes it to match the
            // parameter of newGame.
            call(game, "newGame", type);
            WordGameInterface puzzle = get<WordGameInterface>(game, "m_wordGame");
            // Set-up finishes on another thread, so this waits at most ten seconds on gameIsReady
            // and fails the assert, rather than hanging, if the flag never becomes true.
            Assert.True(SpinWait.SpinUntil(() => puzzle.gameIsReady, 10000));
            // One frame after readiness lets callers see the game as it is once play begins, for
            // example the PLAYING state.
            game.RunOneFrame();
            return puzzle;
        }

        [Fact]
        public void StartShowsTheMainMenu()
        {
            using (MainGame game = start())
            {
                Assert.Equal(GameState.AT_MENU, game.m_currentGameState);
                Assert.NotNull(game.fontTextSmall);
                Assert.All(new[] { MenuButtons.Easy, MenuButtons.Medium, MenuButtons.Hard }, id => Assert.True(visible(game, id)));
                // Continue stays hidden on a fresh start because no game is in progress yet.
                Assert.False(visible(game, MenuButtons.Continue));
                // the active screen's buttons are enabled bodies, clicked through TestPoint
                Button easy = get<MenuManager>(game, "m_menuManager").getScreen("Main").buttons.Single(b => b.ID == MenuButtons.Easy);
                // The position is copied into a local because TestPoint takes it by ref. The
                // centre of a box lies inside its own convex fixture, so this holds whenever the
                // body sits where it was placed.
                Microsoft.Xna.Framework.Vector2 centre = easy.Fixture.Body.Position;
                Assert.True(easy.Fixture.Body.Enabled);
                Assert.True(easy.Fixture.TestPoint(ref centre));
            }
        }

        /// <summary>
        /// Easy uses a 5-cell grid and the easy list and must give at least 2 words. Hard uses a
        /// 9-cell grid and the common list and must give at least 6.
        /// </summary>
        [Theory]
        [InlineData(GameType.Easy, 5)]
        [InlineData(GameType.Hard, 9)]
        public void NewGameBuildsACrosswordFromTheWordList(GameType type, int gridSize)
        {
            using (MainGame game = start())
            {
                WordGameInterface puzzle = newGame(game, type);
                WordList list = get<WordList>(game, type == GameType.Easy ? "m_easyWordList" : "m_commonWordList");
                Assert.Equal(GameState.PLAYING, game.m_currentGameState);
                Assert.NotEmpty(puzzle.unsolvedLetters);
                Assert.True(puzzle.GameWords.Count >= (type == GameType.Easy ? 2 : 6));
                foreach (Word word in puzzle.GameWords)
                {
                    Assert.InRange(word.letters.Count, 3, gridSize);
                    // getWords is indexed by word length, and each entry holds newline-separated
                    // words, so a 4-letter word must appear among the entry at index 4.
                    Assert.Contains(word.ToString(), list.getWords()[word.letters.Count].Split('\n'));
                    // Each word must start with at least one unsolved letter, or there would be
                    // nothing left to place in it.
                    Assert.True(word.lettersSolvedCount() < word.letters.Count);
                    Letter first = word.letters[0];
                    // Direction is read from the second letter. If it is one column right of the
                    // first, the word runs across, otherwise down. For example, a first letter at
                    // (1,2) and a second at (2,2) mean letter i must sit at (1+i, 2).
                    bool across = word.letters.Count > 1 && word.letters[1].x == first.x + 1;
                    for (int i = 0; i < word.letters.Count; i++)
                    {
                        Assert.Equal(across ? first.x + i : first.x, word.letters[i].x);
                        Assert.Equal(across ? first.y : first.y + i, word.letters[i].y);
                        Assert.InRange(word.letters[i].x, 0, gridSize - 1);
                        Assert.InRange(word.letters[i].y, 0, gridSize - 1);
                    }
                }
            }
        }

        [Fact]
        public void LosingFocusGoesBackToTheMenuWithContinue()
        {
            using (MainGame game = start())
            {
                newGame(game, GameType.Easy);
                // The handler is invoked directly with the game as sender, as the window would
                // invoke it on losing focus.
                call(game, "OnDeactivated", game, EventArgs.Empty);
                Assert.Equal(GameState.AT_MENU, game.m_currentGameState);
                // Continue appears because a game was in progress when focus went.
                Assert.True(visible(game, MenuButtons.Continue));
            }
        }

        [Fact]
        public void FollowingABodyMapsThePointerAsFollowingItsPosition()
        {
            using (MainGame game = start())
            {
                Body body = BodyFactory.CreateRectangle(game.world, 1, 1, 1, new Microsoft.Xna.Framework.Vector2(3, -2));
                // Pointer mappings are captured while following the body and compared while
                // looking at its position, so both ways of aiming the camera must give the same
                // view.
                game.lookAt(body);
                Microsoft.Xna.Framework.Vector2 mouse = game.getMouseWorldPosition(), finger = game.getFingerWorldPosition();
                game.lookAt(body.Position);
                Assert.Equal(game.getMouseWorldPosition(), mouse);
                Assert.Equal(game.getFingerWorldPosition(), finger);
            }
        }

        [Fact]
        public void WonTilesSpinAndSettleBackIntoTheGrid()
        {
            using (MainGame game = start())
            {
                WordGameInterface puzzle = newGame(game, GameType.Easy);
                foreach (LetterTile tile in puzzle.unsolvedLetters.ToList())
                    puzzle.solveLetter(tile);
                // Every tile is solved first, so the win sequence runs on a finished puzzle.
                call(game, "winSequence");
                game.RunOneFrame();
                // One frame after the win starts, every tile must already be spinning, which shows
                // as a non-zero angular velocity.
                Assert.All(puzzle.letters, tile => Assert.NotEqual(0, tile.tile.Body.AngularVelocity));
                Stopwatch clock = Stopwatch.StartNew();
                // Frames run for about 3.3 seconds of wall-clock time, so how far the animation
                // gets depends on real elapsed time rather than on a count of frames.
                while (clock.ElapsedMilliseconds < 3300)
                    game.RunOneFrame();
                Assert.All(puzzle.letters, tile =>
                {
                    // Each tile must end within 0.1 m of its solve box and within 0.1 rad of
                    // upright.
                    Assert.True(Microsoft.Xna.Framework.Vector2.Distance(tile.tile.Body.Position, tile.solveBox.Body.Position) < 0.1f);
                    Assert.InRange(tile.tile.Body.Rotation, -0.1f, 0.1f);
                });
            }
        }

        [Fact]
        public void DisplayTime()
        {
            // No frame is run, because formatting needs no loaded content.
            using (MainGame game = new MainGame())
            {
                // 65999 ms is 65.999 s and shows as 01:05, so part seconds are dropped, not
                // rounded. 3725000 ms is 1 h 2 min 5 s and gains an hours field.
                Assert.Equal("01:05", game.getDisplayTime(65999));
                Assert.Equal("01:02:05", game.getDisplayTime(3725000));
            }
        }

        [Fact]
        public void UnfinishedPuzzleResumesAtTheNextStart()
        {
            string placed;
            using (MainGame game = start())
            {
                WordGameInterface puzzle = newGame(game, GameType.Medium);
                // The save state is edited directly so the next start has known values to restore:
                // one placed letter, one wrong placement and five seconds of play.
                SaveStateData state = get<SaveStateData>(game, "m_saveStateData");
                LetterTile tile = puzzle.unsolvedLetters[0];
                puzzle.solveLetter(tile);
                placed = tile.letter.getId();
                state.SolvedLetterIds.Add(placed);
                state.WrongPlancmentCount = 1;
                state.GameMilliseconds = 5000;
                // UnloadContent is called explicitly so the unfinished puzzle is written out
                // before the game is disposed.
                call(game, "UnloadContent");
            }
            using (MainGame game = start())
            {
                // Resume shows on the second start because the saved puzzle was left unfinished.
                Assert.True(visible(game, MenuButtons.Resume));
                // what pressing Resume does
                get<MenuManager>(game, "m_menuManager").setActiveScreen(null);
                call(game, "createNewGame");
                // Setting RESUME_GAME after createNewGame makes the following frames restore the
                // saved state. The loop runs frames until the state turns to PLAYING, for at most
                // ten seconds.
                game.m_currentGameState = GameState.RESUME_GAME;
                WordGameInterface puzzle = get<WordGameInterface>(game, "m_wordGame");
                Assert.True(SpinWait.SpinUntil(() => { game.RunOneFrame(); return game.m_currentGameState == GameState.PLAYING; }, 10000));
                // Exactly one solved tile must carry the saved id, and that tile must no longer be
                // among the unsolved ones.
                Assert.Equal(new[] { placed }, puzzle.letters.Where(t => t.solved && t.letter.getId() == placed).Select(t => t.letter.getId()));
                Assert.DoesNotContain(puzzle.unsolvedLetters, t => t.letter.getId() == placed);
                SaveStateData state = get<SaveStateData>(game, "m_saveStateData");
                Assert.Equal(1, state.WrongPlancmentCount);
                // Play time can grow while the frames run, so only a lower bound is checked.
                Assert.True(state.GameMilliseconds >= 5000);

                // once solved, nothing is left to resume
                foreach (LetterTile tile in puzzle.unsolvedLetters.ToList())
                    puzzle.solveLetter(tile);
                // Saving once every tile is placed must leave nothing for the third start to
                // offer.
                call(game, "UnloadContent");
            }
            using (MainGame game = start())
                Assert.False(visible(game, MenuButtons.Resume));
        }

        [Fact]
        public void HighScoresKeepTheirOrderWhenReadBack()
        {
            HighScores scores = new HighScores();
            scores.addEasy(3000);
            scores.addEasy(1000);
            scores.addEasy(2000);
            // Scores are kept ascending, so 2000 lands between 1000 and 3000 at index 1, which
            // highScoreIndex reports for the last add.
            Assert.Equal(1, scores.highScoreIndex);
            // Only the first five entries are compared; slots not yet filled read as 0.
            Assert.Equal(new double[] { 1000, 2000, 3000, 0, 0 }, scores.easyScores.Take(5));

            // a new settings object reads the file back, as the next start does
            IsolatedStorageSettings settings = (IsolatedStorageSettings)Activator.CreateInstance(typeof(IsolatedStorageSettings), true);
            // The value under "scores" must come back as a HighScores; anything else stored under
            // that key makes this cast throw.
            HighScores read = (HighScores)settings["scores"];
            Assert.Equal(scores.easyScores, read.easyScores);
            Assert.Equal(scores.hardScores, read.hardScores);
        }

        [Fact]
        public void AnEscapingErrorShowsTheMessage()
        {
            // the game without its content fails in LoadContent
            string folder = Path.Combine(Path.GetTempPath(), "WordGameNoContent" + Environment.ProcessId);
            // The process id in the folder name keeps separate runs apart. Only files at the top
            // of the output folder are copied, without subfolders, which is how Content is left
            // behind.
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            // Standard error is redirected because MessageBox.Show writes the caption and the text
            // there.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "WordGame.dll") { WorkingDirectory = folder, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                // Reading all of standard error before WaitForExit keeps the child from blocking
                // on a full pipe while the test waits for it to exit.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Contains("Letter Glide has encountered an internal error and must now exit.", error);
                // The error must also end the process with a non-zero exit code, not only print
                // the message.
                Assert.NotEqual(0, process.ExitCode);
            }
            Directory.Delete(folder, true);
        }
    }
}
