/*
 * Checks the startup path and every main-menu screen through the shared fixture: the splash
 * timing, the title loading the save, menu movement at its ends with and without the trial, How to
 * Play, costume browsing with wrap-around, the high-score table, and the save engine's round trip
 * and its fallback to defaults.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Guppy_Collects.Tests
{
    [Collection("game")]
    public class MenuTests
    {
        private readonly GameFixture f;

        public MenuTests(GameFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void StartOpensTheWindowAndTheSplashFadesToTheTitle()
        {
            f.StartUp();
            Assert.Equal(1280, f.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, f.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            // The splash is timed in 16 ms steps until the title shows.
            Assert.InRange(f.SplashMilliseconds, 2250, 2800);
        }

        [Fact]
        public void StartOnTheTitleLoadsTheSaveAndOpensTheMainMenu()
        {
            f.StartUp();
            // Start was pressed on pad one, which makes it the controlling player.
            Assert.Equal(PlayerIndex.One, Game1.ControllingPlayer);
            Assert.True(MIRIZOSaveGameEngine.GetInstance().SaveGamesLoaded);
            // These are the scores of the save the fixture wrote before the game started.
            Assert.Equal(new int[] { 31337, 3, 2, 1, 0 }, f.HighScoresAtStart);
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);
        }

        [Fact]
        public void MainMenuMovesStopsAtTheEndsAndOffersPurchaseInTrial()
        {
            GameState_MainMenu menu = f.ToMainMenu();
            Assert.Equal(1, menu.ItemSelected);
            // SDL's Y points down, so the minimum value tilts the stick up and moves the choice
            // from 1 to 0.
            f.Tilt(1, short.MinValue);
            Assert.Equal(0, menu.ItemSelected);
            f.Press(GameFixture.Up);
            Assert.Equal(0, menu.ItemSelected);

            // Nobody is signed in, so Purchase can only show the can't-buy overlay
            f.Press(GameFixture.A);
            Assert.IsType<MiniGameState_CantBuy>(menu.CurrentMiniState);
            f.Press(GameFixture.Y);
            Assert.Null(menu.CurrentMiniState);

            // Six Downs from item 0 stop at item 5, the last item, which asks the game to exit.
            for (int i = 0; i < 6; i++)
                f.Press(GameFixture.Down);
            Assert.Equal(5, menu.ItemSelected);
            f.Press(GameFixture.A);
            // ExitRequested also clears the flag, so the shared game keeps running for later
            // tests.
            Assert.True(f.ExitRequested());
        }

        [Fact]
        public void MainMenuWithoutTrialHasNoPurchaseEntry()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                GameState_MainMenu menu = f.ToMainMenu();
                f.Press(GameFixture.Up);
                // Without the trial there is nothing above item 1, so Up leaves the choice where
                // it is.
                Assert.Equal(1, menu.ItemSelected);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void HowToPlayGoesBackOnAnyButton()
        {
            f.Choose(2);
            Assert.IsType<GameState_HowToPlay>(f.Game.CurrentState);
            f.Press(GameFixture.X);
            f.Settle();
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);
        }

        [Fact]
        public void CostumesWalkAndWrapAndShowOnlyUnlockedOnes()
        {
            f.StartUp();
            // Default costumes, so which costumes are unlocked does not depend on earlier tests.
            Game1.CurrentData.Costumes = new SaveGameData().Costumes;
            f.Choose(3);
            GameState_Costumes costumes = GameState_Costumes.GetInstance(f.Game);
            Assert.Equal(6, costumes.ItemSelected);
            // The unlocked costume 6 covers the middle of the screen; a locked one shows a dark box
            Assert.Equal(Color.Orange, f.Pixel(530, 340));
            f.Press(GameFixture.Right);
            Assert.Equal(7, costumes.ItemSelected);
            Assert.NotEqual(Color.Orange, f.Pixel(530, 340));

            // Seven Lefts from 7 reach 0 and the eighth wraps to 25, the last costume; a right
            // tilt wraps back to 0.
            for (int i = 0; i < 8; i++)
                f.Press(GameFixture.Left);
            Assert.Equal(25, costumes.ItemSelected);
            f.Tilt(0, short.MaxValue);
            Assert.Equal(0, costumes.ItemSelected);

            f.Press(GameFixture.B);
            f.Settle();
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);
        }

        [Fact]
        public void HighScoresShowsTheTableAndGoesBackOnAnyButton()
        {
            f.Choose(4);
            Assert.IsType<GameState_HiScores>(f.Game.CurrentState);
            // -1 means no new record, as the table was opened from the menu.
            Assert.Equal(-1, GameState_HiScores.GetInstance(f.Game).NewRecord);
            f.Press(GameFixture.Back);
            f.Settle();
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);
        }

        [Fact]
        public void WhatIsSavedIsWhatTheNextLoadGets()
        {
            f.StartUp();
            MIRIZOSaveGameEngine engine = MIRIZOSaveGameEngine.GetInstance();
            SaveGameData saved = new SaveGameData();
            saved.CareerTotal = 77;
            saved.HighScores = new int[] { 9, 8, 7, 6, 5 };
            saved.Costumes[20] = true;
            Game1.CurrentData = saved;
            engine.Save();

            Game1.CurrentData = new SaveGameData();
            engine.Load();
            Assert.Equal(77, Game1.CurrentData.CareerTotal);
            Assert.Equal(saved.HighScores, Game1.CurrentData.HighScores);
            Assert.Equal(saved.Costumes, Game1.CurrentData.Costumes);

            // No save at all, or a broken one, gives the defaults
            File.WriteAllText(f.SaveFile, "not a save");
            engine.Load();
            Assert.Equal(new SaveGameData().HighScores, Game1.CurrentData.HighScores);
            // and leaves the broken file closed
            using (File.Open(f.SaveFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            File.Delete(f.SaveFile);
            Game1.CurrentData = saved;
            // With no file at all, Load replaces data that held 77 with the defaults.
            engine.Load();
            Assert.Equal(0, Game1.CurrentData.CareerTotal);
        }
    }
}
