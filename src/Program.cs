// Builds the word game's main object and runs it.
new WordGame.MainGame().Run();
