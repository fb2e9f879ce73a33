/*
 * Builds ClassicWordGame puzzles straight on a physics World, with no window. It checks that a
 * seed fixes the puzzle, that a puzzle counts as solved exactly at its last tile, that falling
 * tiles settle into an upright pile, and that a finger drag brings a tile to rest over its box.
 * loadList reads a word list from the Content folder beside the WordGame assembly, and build waits
 * for the puzzle's background set-up. newWorld gives a world with gravity inside a border sized to
 * the 384 by 640 pixel screen. Parallel tests are turned off for the whole assembly because tests
 * set static values such as PIXELS_IN_1METER and share saved state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using WordGame.WordGameCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordGame.Tests
{
    // The puzzle and its tiles, joined as MainGame joins them, without the window.
    public class Puzzles
    {
        internal static WordList loadList(string name)
        {
            using (Stream stream = Application.GetResourceStream(new Uri("/WordGame;component/Content/" + name, UriKind.Relative)).Stream)
            {
                WordList list = (WordList)new XmlSerializer(typeof(WordList)).Deserialize(stream);
                // The list is prepared with a fixed 12345, so it comes out the same in every test,
                // whatever seed the puzzle later uses.
                list.loadList(12345);
                return list;
            }
        }

        internal static ClassicWordGame build(World world, int seed, string list, GameType type)
        {
            ClassicWordGame game = new ClassicWordGame(world);
            game.newGame(seed, loadList(list), type);
            // Set-up runs off the calling thread; waiting here lets callers read GameWords and
            // unsolvedLetters straight away.
            Assert.True(SpinWait.SpinUntil(() => game.gameIsReady, 10000));
            return game;
        }

        private static World newWorld()
        {
            BrirariaGame.PIXELS_IN_1METER = 28.16f; // as MainGame.Initialize sets it
            World world = new World(new Vector2(0, -10f));
            // The scale must be set before this line, because the border and the tests' bounds are
            // all sized through toMeters.
            new Border(world, BrirariaGame.toMeters(384), BrirariaGame.toMeters(640), BrirariaGame.toMeters(3));
            return world;
        }

        private static void run(World world, float seconds)
        {
            // Fixed steps of 1/60 s, sixty per simulated second, so 8 seconds is 480 steps.
            for (int i = 0; i < seconds * 60; i++)
                world.Step(1 / 60f);
        }

        [Fact]
        public void SamePuzzleFromTheSameSeed()
        {
            // Each build gets a fresh world, so the seed 4242 is all the two puzzles share.
            Func<ClassicWordGame> make = () => build(newWorld(), 4242, "CommonEnglish.xml", GameType.Hard);
            ClassicWordGame first = make(), second = make();
            Assert.Equal(first.GameWords.Select(w => w.ToString()), second.GameWords.Select(w => w.ToString()));
            Assert.Equal(first.unsolvedLetters.Select(t => t.letter.getId()), second.unsolvedLetters.Select(t => t.letter.getId()));
        }

        // With a few hundred words a length, about 2 puzzles in 100 once had a word whose hint
        // was taken back while it still counted as solved.
        [Fact]
        public void SolvedOnlyWhenTheLastTileIsPlaced()
        {
            for (int seed = 1; seed <= 150; seed++)
            {
                // Gravity is zero here because only the words and their solved flags are checked,
                // not any motion.
                ClassicWordGame game = build(new World(Vector2.Zero), seed, "CommonEnglish.xml", GameType.Medium);
                // Before any tile is placed, a word must count as solved exactly when all of its
                // letters are solved.
                Assert.All(game.GameWords, word => Assert.Equal(word.lettersSolvedCount() == word.letters.Count, word.solved));
                foreach (LetterTile tile in game.unsolvedLetters.ToList())
                {
                    // At least one tile is still unplaced before each placement, so the puzzle
                    // must not yet report itself solved.
                    Assert.False(game.solved(), "seed " + seed);
                    game.solveLetter(tile);
                }
                Assert.True(game.solved());
            }
        }

        [Fact]
        public void TilesFallIntoAnUprightPileOnScreen()
        {
            World world = newWorld();
            ClassicWordGame game = build(world, 7, "CommonEnglish.xml", GameType.Hard);
            run(world, 8);

            float tile = BrirariaGame.toMeters(40), wall = BrirariaGame.toMeters(3);
            // Tiles are 40 px and walls 3 px. side and floor are the farthest a tile centre can
            // reach inside the border, and each is checked with 0.05 m of slack.
            float side = BrirariaGame.toMeters(384) / 2 - wall - tile / 2, floor = -BrirariaGame.toMeters(640) / 2 + wall + tile / 2;
            List<Body> bodies = game.unsolvedLetters.Select(t => t.tile.Body).ToList();
            foreach (Body body in bodies)
            {
                Assert.InRange(body.Position.X, -side - 0.05f, side + 0.05f);
                Assert.True(body.Position.Y > floor - 0.05f);
                Assert.InRange(body.Rotation, -0.05f, 0.05f);
                Assert.True(body.LinearVelocity.Length() < 0.2f);
                List<Body> others = bodies.Where(other => other != body).ToList();
                // No two tiles overlap: their centres differ by nearly a full tile width along at
                // least one axis.
                Assert.All(others, other =>
                    Assert.True(Math.Abs(body.Position.X - other.Position.X) > tile * 0.95f || Math.Abs(body.Position.Y - other.Position.Y) > tile * 0.95f));
                // it lies on the floor or on another tile
                Assert.True(body.Position.Y < floor + 0.05f || others.Any(other =>
                    Math.Abs(body.Position.X - other.Position.X) < tile && Math.Abs(body.Position.Y - other.Position.Y - tile) < 0.05f));
            }
        }

        [Fact]
        public void DraggedTileComesToRestOverItsBox()
        {
            World world = newWorld();
            ClassicWordGame game = build(world, 99, "KidsEnglish.xml", GameType.Easy);
            run(world, 4);
            LetterTile tile = game.unsolvedLetters[0];
            // The tile is picked at its own centre and the drag target is then moved onto its
            // solve box.
            FingerDragJoint finger = new FingerDragJoint(world);
            finger.startDragging(tile, tile.tile.Body.Position);
            finger.move(tile.solveBox.Body.Position);
            run(world, 2);

            Vector2 position = tile.tile.Body.Position;
            Assert.True(Vector2.Distance(position, tile.solveBox.Body.Position) < 0.05f);
            // The position is copied into a local because TestPoint takes it by ref; the tile's
            // centre must lie inside the solve box's fixture.
            Assert.True(tile.solveBox.TestPoint(ref position));
            finger.stopDragging();
            // Stopping the drag must clear the tile's picked flag.
            Assert.False(tile.isPicked);
        }
    }
}
