/*
 * Drives play through the shared fixture's virtual pad and checks Level and the play states:
 * points and lives, the draining timer, pausing and quitting, the high-score table, the inputs
 * each difficulty allows, and the trial's ten levels and what buying it opens. All tests share one
 * game. Most of them start a run from the main menu with fresh save data, and those that turn the
 * trial off set it back in finally blocks.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Guppy_Collects.Tests
{
    [Collection("game")]
    public class GameplayTests
    {
        /// <summary>
        /// The colour the time bar is drawn in; the pixels at x 460 and x 920 on row 110 tell
        /// whether the bar still reaches there.
        /// </summary>
        private static readonly Color TimeBar = new Color(138, 86, 192);
        private readonly GameFixture f;

        public GameplayTests(GameFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void RightInputsScoreAndTheFourthMistakeEndsTheRun()
        {
            SaveGameData data = new SaveGameData();
            f.StartRun(data);
            Assert.IsType<GameState_Playing>(f.Game.CurrentState);
            Assert.Equal(1, Game1.LevelNumber);
            Assert.Equal(LevelType.Junkyard, Game1.LevelType);
            // Level 1 gives 11 + 1 = 12 slots: slot 0 is the start node and 11 are pickups.
            Assert.Equal(12, Game1.CurrentLevel.DesiredInputs.Length);
            Assert.Equal(TimeBar, f.Pixel(460, 110));
            // The guppy stands in front of the level's backgrounds
            Assert.Equal(Color.Orange, f.Pixel(450, 504));

            f.Answer();
            f.Answer();
            Assert.Equal(2, Game1.CurrentLevel.CurrentNodeNumber);
            // Each pickup is worth 10 points at level 1, and each answer adds one to the career
            // total in the save data.
            Assert.Equal(20, Game1.Player.Score);
            Assert.Equal(2, data.CareerTotal);
            // Two frames after its answer, the last answered pickup is Approaching rather than
            // Collected, and the next one still waits.
            Assert.Equal(InputKeyState.Approaching, Game1.CurrentLevel.DesiredInputs[2].State);
            Assert.Equal(InputKeyState.Waiting, Game1.CurrentLevel.DesiredInputs[3].State);

            // Lives start at 3, so three misses take them to 2, 1 and 0 without ending the run.
            // The fourth miss, with no lives left, opens the game-over overlay.
            for (int lives = 2; lives >= 0; lives--)
            {
                f.Miss();
                Assert.Equal(lives, Game1.Player.Lives);
            }
            Assert.Null(f.Game.CurrentState.CurrentMiniState);
            f.Miss();
            Assert.IsType<MiniGameState_GameOver>(f.Game.CurrentState.CurrentMiniState);
        }

        [Fact]
        public void TheTimeBarRunsDownAndTheRunEndsAtZero()
        {
            f.StartRun(new SaveGameData());
            Assert.Equal(TimeBar, f.Pixel(920, 110));
            // Fifty frames of 100 ms take 5 s off the timer, which shortens the bar short of x 920
            // but does not end the run.
            f.Step(50, 100);
            Assert.InRange(Game1.CurrentLevel.Timer, 1, 12000);
            Assert.NotEqual(TimeBar, f.Pixel(920, 110));
            Assert.Null(f.Game.CurrentState.CurrentMiniState);
            // The timer is at most 12000 after 5 s, so it started at no more than 17000. The 12 s
            // more here pass that, and Level clamps the timer to 0 and calls GameOver.
            f.Step(120, 100);
            Assert.Equal(0, Game1.CurrentLevel.Timer);
            Assert.IsType<MiniGameState_GameOver>(f.Game.CurrentState.CurrentMiniState);
        }

        [Fact]
        public void PauseResumesOnStartBackOrResumeAndQuitSaves()
        {
            f.StartRun(new SaveGameData());
            GameState_Playing playing = GameState_Playing.GetInstance(f.Game);
            // Each of Start, Back and A closes the pause overlay.
            foreach (int resume in new int[] { GameFixture.Start, GameFixture.Back, GameFixture.A })
            {
                f.Press(GameFixture.Start);
                Assert.IsType<MiniGameState_Pause>(playing.CurrentMiniState);
                f.Press(resume);
                Assert.Null(playing.CurrentMiniState);
            }

            // The save is deleted first, so its existence afterwards shows that quitting wrote it.
            File.Delete(f.SaveFile);
            f.Press(GameFixture.Start);
            // Down moves the pause overlay's choice from resume to quit.
            f.Press(GameFixture.Down);
            f.Press(GameFixture.A);
            f.Settle();
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);
            Assert.True(File.Exists(f.SaveFile));
        }

        [Fact]
        public void GameOverEntersTheScoreInTheTableAndSavesIt()
        {
            SaveGameData data = new SaveGameData();
            // A score of 10 from one answer beats only the last entry, 5, so it goes into place 4.
            data.HighScores = new int[] { 50, 40, 30, 20, 5 };
            f.StartRun(data);
            f.Answer();
            for (int i = 0; i < 4; i++)
                f.Miss();
            // Buttons do nothing until the overlay has settled
            f.Press(GameFixture.A);
            Assert.IsType<GameState_Playing>(f.Game.CurrentState);

            f.Continue();
            Assert.IsType<GameState_HiScores>(f.Game.CurrentState);
            Assert.Equal(4, GameState_HiScores.GetInstance(f.Game).NewRecord);
            Assert.Equal(new int[] { 50, 40, 30, 20, 10 }, data.HighScores);
            // Clearing the data and loading again shows that the new table reached the disk.
            Game1.CurrentData = new SaveGameData();
            MIRIZOSaveGameEngine.GetInstance().Load();
            Assert.Equal(10, Game1.CurrentData.HighScores[4]);
        }

        [Theory]
        [InlineData(DifficultyLevel.Easy, 4, 1)]
        [InlineData(DifficultyLevel.Normal, 8, 1)]
        [InlineData(DifficultyLevel.Hard, 8, 2)]
        public void PickupsAskForWhatTheDifficultyAllows(DifficultyLevel difficulty, int inputs, int most)
        {
            f.StartUp();
            Game1.LevelNumber = 90;
            Game1.DifficultyLevel = difficulty;
            Level level = new Level();
            Assert.Null(level.DesiredInputs[0]);
            // Level 90 gives 101 slots and 100 pickups. With that many, a missing input is very
            // unlikely: on Easy each of the 4 is absent with chance (3/4)^100, and on Hard no
            // double shows with chance (2/3)^100.
            Assert.Equal(101, level.DesiredInputs.Length);
            int[] seen = new int[8];
            int[] counts = new int[3];
            for (int i = 1; i < level.DesiredInputs.Length; i++)
            {
                InputKey key = level.DesiredInputs[i];
                Assert.Equal(new Vector2(i * Game1.SPACE_BETWEEN_NODES, Game1.Player.Center.Y), key.Center);
                // counts is indexed by how many inputs a pickup asks for, so counts[2] gathers
                // Hard's doubles.
                counts[key.NumberOfDesiredInputs]++;
                for (int k = 0; k < 8; k++)
                    seen[k] += key.Key[k];
            }
            Assert.Equal(0, counts[0]);
            Assert.Equal(most == 2, counts[2] > 0);
            for (int k = 0; k < 8; k++)
                Assert.Equal(k < inputs, seen[k] > 0);
        }

        [Fact]
        public void TrialRunClearsTenLevelsUnlocksItsCostumesAndStopsAtTheTrialsEnd()
        {
            SaveGameData data = new SaveGameData();
            data.CareerTotal = 30;
            f.StartRun(data);
            List<int> unlocked = new List<int>();
            for (int level = 1; level <= 10; level++)
            {
                Assert.Equal(level, Game1.LevelNumber);
                Assert.Equal(11 + level, Game1.CurrentLevel.DesiredInputs.Length);
                // Levels 1 to 5 run on Easy and levels 6 to 10 on Normal.
                Assert.Equal(level > 5 ? DifficultyLevel.Normal : DifficultyLevel.Easy, Game1.DifficultyLevel);
                int score = Game1.Player.Score;
                f.ClearLevel();
                Assert.IsType<MiniGameState_LevelClear>(f.Game.CurrentState.CurrentMiniState);
                // A level has 10 + level pickups worth 10 × level each, plus Timer / 50 as a
                // bonus. At level 3 that is 13 × 30 = 390 points, plus 200 if 10000 ms are left.
                Assert.Equal(score + 10 * level * (10 + level) + Game1.CurrentLevel.Timer / 50, Game1.Player.Score);
                // -1 means the clear unlocked no costume.
                int costume = MiniGameState_LevelClear.GetInstance(f.Game).CostumeUnlocked;
                if (costume != -1)
                    unlocked.Add(costume);
                f.Continue();
            }
            // The costumes unlocked across the ten clears, in the order they were unlocked.
            Assert.Equal(new int[] { 12, 18, 3, -99 }, unlocked);
            Assert.Equal(LevelType.Junkyard, Game1.LevelType);

            GameState_TrialOver trialOver = GameState_TrialOver.GetInstance(f.Game);
            Assert.Same(trialOver, f.Game.CurrentState);
            // Nobody is signed in, so choosing to buy can only show the can't-buy overlay, which B
            // closes.
            f.Press(GameFixture.A);
            Assert.IsType<MiniGameState_CantBuy>(trialOver.CurrentMiniState);
            f.Press(GameFixture.B);
            Assert.Null(trialOver.CurrentMiniState);
            f.Press(GameFixture.Down);
            f.Press(GameFixture.A);
            f.Settle();
            Assert.IsType<GameState_MainMenu>(f.Game.CurrentState);

            // Once bought, the trial's end goes on to level 11, in the next theme and harder
            Guide.SimulateTrialMode = false;
            try
            {
                // With the trial bought, entering the trial-over state again goes straight on into
                // play.
                f.Game.ChangeGameState(trialOver);
                f.Settle();
                f.Step();
                f.Settle();
                Assert.IsType<GameState_Playing>(f.Game.CurrentState);
                Assert.Equal(11, Game1.LevelNumber);
                Assert.Equal(LevelType.Supermarket, Game1.LevelType);
                Assert.Equal(DifficultyLevel.Hard, Game1.DifficultyLevel);
                f.ClearLevel();
                Assert.IsType<MiniGameState_LevelClear>(f.Game.CurrentState.CurrentMiniState);
            }
            finally
            {
                // Guide is static and shared by every test, so the trial is turned back on even
                // when an assertion fails.
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
