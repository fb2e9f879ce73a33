using System.Linq;

namespace WordGame.WordGameCore
{
    /// <summary>
    /// Wrapping game setup in this class, this means its not done in the wordgame class
    /// </summary>
    public class GameSetUp
    {
         /// <summary>
         /// If setUpGame or createHints throws, gameIsReady is never set, so no manager starts on
         /// half-built data.
         /// </summary>
         public void create(WordGameInterface wordGame, int seed)
        {
            //Generate the crossword puzzle data from the seed
            wordGame.setUpGame(seed);
            //create the lettertiles in the physics engin based on the crossword puzzle
            wordGame.createHints();
            //Everying is ready for the game managers to start working
            wordGame.gameIsReady = true;
        }

    }
}
