using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Xunit;

namespace Guppy_Collects.Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    // Game1 stepped by hand, a fixed 16 ms a frame unless told otherwise
    public class TestGame : Game1
    {
        private TimeSpan total;

        public void Step(int milliseconds)
        {
            total += TimeSpan.FromMilliseconds(milliseconds);
            GameTime time = new GameTime(total, TimeSpan.FromMilliseconds(milliseconds));
            FrameworkDispatcher.Update();
            Update(time);
            Draw(time);
        }
    }

    // One game for every test, on one thread, driven through an SDL virtual pad (see shared notes)
    public class GameFixture
    {
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;
        // The pad buttons for InputKey's indexes A, B, X, Y, Up, Down, Left, Right
        public static readonly int[] KeyButtons = { A, B, X, Y, Up, Down, Left, Right };

        public readonly TestGame Game;
        public readonly string SaveFile;
        public int SplashMilliseconds;
        public int[] HighScoresAtStart;

        private readonly IntPtr pad;
        private readonly object platform;
        private readonly MethodInfo pumpEvents;
        private bool started = false;

        private const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(SDL)] private static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public GameFixture()
        {
            string home = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            SaveFile = Path.Combine(home, "Guppy Collects! 2 Save Data", "savegame.sav");
            // A save from an earlier start, which the title screen has to load
            SaveGameData earlier = new SaveGameData();
            earlier.HighScores = new int[] { 31337, 3, 2, 1, 0 };
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            using (Stream stream = File.Create(SaveFile))
                new XmlSerializer(typeof(SaveGameData)).Serialize(stream, earlier);

            Game = new TestGame();
            Game.RunOneFrame();
            platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        public void Step(int frames = 1, int milliseconds = 16)
        {
            for (int i = 0; i < frames; i++)
            {
                pumpEvents.Invoke(platform, null);
                Game.Step(milliseconds);
            }
        }

        public void Hold(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(pad, button, (byte)(down ? 1 : 0));
        }

        public void Press(params int[] buttons)
        {
            foreach (int button in buttons) Hold(button, true);
            Step();
            foreach (int button in buttons) Hold(button, false);
            Step();
        }

        // Pushes the left stick all the way along one axis (0 X, 1 Y; SDL's Y points down) and back
        public void Tilt(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(pad, axis, value);
            Step();
            SDL_JoystickSetVirtualAxis(pad, axis, 0);
            Step();
        }

        // Runs frames until a fade between states is over, and one more: the pad's last state is
        // only kept outside fades, so a button let go during one would still count as held
        public void Settle()
        {
            for (int i = 0; i < 200 && Game.FadeAlpha != 0; i++)
                Step();
            Step();
        }

        // The splash, then Start on the title screen, once for every test
        public void StartUp()
        {
            if (started)
                return;
            started = true;
            Assert.IsType<GameState_Splash>(Game.CurrentState);
            while (!(Game.CurrentState is GameState_PressStart) && SplashMilliseconds < 5000)
            {
                Step();
                SplashMilliseconds += 16;
            }
            Settle();
            Press(Start);
            for (int i = 0; i < 200 && !(Game.CurrentState is GameState_MainMenu); i++)
                Step();
            Settle();
            HighScoresAtStart = (int[])Game1.CurrentData.HighScores.Clone();
        }

        public GameState_MainMenu ToMainMenu()
        {
            StartUp();
            Game.ChangeGameState(GameState_MainMenu.GetInstance(Game));
            Settle();
            return GameState_MainMenu.GetInstance(Game);
        }

        // Moves the main menu's choice to the item and takes it
        public void Choose(int item)
        {
            GameState_MainMenu menu = ToMainMenu();
            while (menu.ItemSelected < item) Press(Down);
            while (menu.ItemSelected > item) Press(Up);
            Press(A);
            Settle();
        }

        // Play from the main menu, with the save data given
        public void StartRun(SaveGameData data)
        {
            StartUp();
            Game1.CurrentData = data;
            Choose(1);
        }

        // Presses what the next pickup asks for, all at once
        public void Answer()
        {
            int[] key = Game1.CurrentLevel.CurrentDesiredInput.Key;
            for (int i = 0; i < 8; i++) Hold(KeyButtons[i], key[i] == 1);
            Step();
            for (int i = 0; i < 8; i++) Hold(KeyButtons[i], false);
            Step();
        }

        // Presses a face button that the next pickup does not ask for, once the last mistake's timeout is over
        public void Miss()
        {
            int[] key = Game1.CurrentLevel.CurrentDesiredInput.Key;
            Step(16);
            Press(KeyButtons[key[0] == 1 ? 1 : 0]);
        }

        // Answers every pickup and waits for the guppy to reach the last one
        public void ClearLevel()
        {
            for (int i = 0; i < 40 && Game1.CurrentLevel.CurrentDesiredInput != null; i++)
                Answer();
            for (int i = 0; i < 300 && Game.CurrentState.CurrentMiniState == null; i++)
                Step();
        }

        // Gives an overlay time to settle, then presses A
        public void Continue()
        {
            Step(25);
            Press(A);
            Settle();
        }

        public bool ExitRequested()
        {
            FieldInfo field = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            bool exit = (bool)field.GetValue(Game);
            field.SetValue(Game, false);
            return exit;
        }

        public Color Pixel(int x, int y)
        {
            Color[] data = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), data, 0, 1);
            return data[0];
        }
    }
}
