/*
 * Hosts the XNA game loop and the static game-wide state that other classes read through Game1:
 * level number and theme, difficulty, volumes, pad states, camera, player, current level and save
 * data. Update steps a three-frame animation counter, ticks the audio and rumble engines, samples
 * the controlling pad, then either runs a fade transition or hands the frame to the current
 * GameState. Draw renders that state and lays the fade overlay on top. ChangeGameState only queues
 * a state, and it becomes current when the fade reaches full black. A run starts with BeginGame,
 * each level ends in LevelClear or GameOver, and PlayNextLevel advances; costume unlocks and the
 * five-entry high-score table live in CurrentData.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Guppy_Collects
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// How many levels make up one theme: the theme changes every 10 levels and trial mode
        /// stops at level 10.
        /// </summary>
        private const int LEVELS_PER_THEME = 10;

        /// <summary>
        /// Career-total step per costume: another costume is earned once CurrentData.CareerTotal
        /// exceeds the number already unlocked times this value, e.g. with 2 unlocked and 40, above
        /// 80.
        /// </summary>
        public static int UNLOCK_EVERY = 40;
        public static float TIMER_LENGTH = 16500;
        public static LevelType LevelType = LevelType.Snow;
        public static DifficultyLevel DifficultyLevel = DifficultyLevel.Normal;

        private static int levelNumber = 1;

        /// <summary>
        /// The setter clamps to at least 1 and only ever raises DifficultyLevel, by the enum's
        /// ordering: past level 5 it becomes at least Normal, past level 10 at least Hard. Going
        /// from 10 to 11 lifts Easy or Normal to Hard, while setting 1 leaves difficulty as it is.
        /// </summary>
        public static int LevelNumber
        {
            get
            {
                return levelNumber;
            }
            set
            {
                levelNumber = value;
                if (levelNumber < 1)
                    levelNumber = 1;
                if (levelNumber > 5 && DifficultyLevel < DifficultyLevel.Normal)
                    DifficultyLevel = DifficultyLevel.Normal;
                if (levelNumber > 10 && DifficultyLevel < DifficultyLevel.Hard)
                    DifficultyLevel = DifficultyLevel.Hard;
            }
        }

        /// <summary>
        /// Pad whose state is sampled into gps each frame; PurchaseGame also uses it to find the
        /// signed-in gamer.
        /// </summary>
        public static PlayerIndex ControllingPlayer = PlayerIndex.One;

        public static int SPACE_BETWEEN_NODES = 250;

        public static Random RandomNumber = new Random();
        private static int sfxVolume = 9;
        private static int musicVolume = 9;

        /// <summary>
        /// Clamped to 0..10, so setting 12 stores 10 and setting -3 stores 0.
        /// </summary>
        public static int SFXVolume
        {
            get
            {
                return sfxVolume;
            }
            set
            {
                sfxVolume = value;
                if (sfxVolume < 0)
                    sfxVolume = 0;
                if (sfxVolume > 10)
                    sfxVolume = 10;
            }
        }

        /// <summary>
        /// Clamped to 0..10 in the same way as SFXVolume.
        /// </summary>
        public static int MusicVolume
        {
            get
            {
                return musicVolume;
            }
            set
            {
                musicVolume = value;
                if (musicVolume < 0)
                    musicVolume = 0;
                if (musicVolume > 10)
                    musicVolume = 10;
            }
        }

        /// <summary>
        /// Milliseconds accumulated toward the next AnimFrame step.
        /// </summary>
        private int animTimer = 0;
        /// <summary>
        /// Shared animation frame in 0..2 that menus use to pick sprite-sheet rows.
        /// </summary>
        public static int AnimFrame = 0;

        /// <summary>
        /// True while fading to black toward a queued state; false with fadeAlpha above 0 means
        /// fading back in.
        /// </summary>
        private bool fadeOut = false;
        /// <summary>
        /// Alpha of the black overlay; 0 means no transition is running.
        /// </summary>
        private byte fadeAlpha = 0;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// gps is sampled at the start of each Update, and pgps is the copy kept from the last
        /// frame in which the state ran its full update, so comparing the two detects fresh
        /// presses.
        /// </summary>
        public static GamePadState gps;
        public static GamePadState pgps;

        /// <summary>
        /// Set by the constructor so code without a Game1 reference can reach the running game.
        /// </summary>
        public static Game1 INSTANCE;

        public static Camera2D Camera;
        public static Player Player;
        public static Level CurrentLevel;

        public static Texture2D Empty;
        public static SpriteFont GameFont;

        private MIRIZORumbleEngine rumbleEngine;
        public static SaveGameData CurrentData;

        private MIRIZOAudioEngine audioEngine;
        private ParticleFactory pFactory;

        /// <summary>
        /// Makes LevelClear award its sound, unlock check and timer bonus once per level; BeginGame
        /// and PlayNextLevel clear it.
        /// </summary>
        private bool timerScoreAdded = false;

        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The back buffer is fixed at 1280x720, the size the states and the fade overlay draw
            // against.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            graphics.ApplyChanges();

            INSTANCE = this;

            // The Guide and Gamer APIs used for trial mode, purchase and sign-in need this
            // component registered.
            Components.Add(new GamerServicesComponent(this));
        }

        /**
         * Initialize the game state
         */
        protected override void Initialize()
        {
            // These are obtained before base.Initialize because XNA calls LoadContent from there,
            // and Update uses the audio and rumble engines from the first frame.
            audioEngine = MIRIZOAudioEngine.GetInstance();
            rumbleEngine = MIRIZORumbleEngine.GetInstance();
            pFactory = ParticleFactory.getInstance(this);
            CurrentData = new SaveGameData();
            
            base.Initialize();
        }

        /**
         * Load the content required
         */
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Empty backs the fade overlay and full-screen fills; GameFont is the default font for
            // DrawStringCentered.
            Empty = Content.Load<Texture2D>("Common/fade");
            GameFont = Content.Load<SpriteFont>("Common/Arial");
            Camera = new Camera2D(1280f, 720f);
            Player = new Player();
            CurrentLevel = new Level();

            //Preload content that I need
            
            Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
            // Loading these now fills the ContentManager cache, so later Load calls with the same
            // names return the cached asset instead of reading it mid-game.
            Content.Load<Texture2D>("Sprites/Costumes/costumeNames");
            Content.Load<Texture2D>("Sprites/Costumes/kittehSprites");
            Content.Load<Texture2D>("Sprites/Pickups/pickups");
            Content.Load<Texture2D>("Sprites/Pickups/HUD");
            Content.Load<Texture2D>("Sprites/Menus/menuSprites");

            Content.Load<Texture2D>("Sprites/Backgrounds/junk_bg");
            Content.Load<Texture2D>("Sprites/Backgrounds/junk_mg");
            Content.Load<Texture2D>("Sprites/Backgrounds/snow_bg");
            Content.Load<Texture2D>("Sprites/Backgrounds/snow_mg");
            Content.Load<Texture2D>("Sprites/Backgrounds/grave_bg");
            Content.Load<Texture2D>("Sprites/Backgrounds/grave_mg");
            Content.Load<Texture2D>("Sprites/Backgrounds/food_bg");
            Content.Load<Texture2D>("Sprites/Backgrounds/food_mg");
            Content.Load<Texture2D>("Sprites/Menus/menuBG");
            Content.Load<Texture2D>("Sprites/Menus/menuClouds");
            Content.Load<Texture2D>("Sprites/Menus/menuMG");
            Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");

            // Calling each GetInstance here creates every state singleton now rather than on first
            // use; for the MiniGameState ones this also loads their content, because that
            // constructor calls customLoadContent.
            MiniGameState_GameOver.GetInstance(this);
            MiniGameState_LevelClear.GetInstance(this);
            MiniGameState_Pause.GetInstance(this);
            MiniGameState_CantBuy.GetInstance(this);
            GameState_HowToPlay.GetInstance(this);
            GameState_HiScores.GetInstance(this);
            GameState_Splash.GetInstance(this);
            GameState_Playing.GetInstance(this);
            GameState_PressStart.GetInstance(this);
            GameState_MainMenu.GetInstance(this);
            GameState_TrialOver.GetInstance(this);
            GameState_Costumes.GetInstance(this);

            // The first state is assigned directly rather than through ChangeGameState, so the
            // game starts with no fade and without calling its Reset.
            currentState = GameState_Splash.GetInstance(this);
        }

        /**
         * Unload the content loaded
         */
        protected override void UnloadContent()
        {
        }

        /**
         * Update the game!
         */
        protected override void Update(GameTime gameTime)
        {
            // AnimFrame cycles 0, 1, 2, stepping once per frame in which the total passes 100 ms;
            // the timer returns to 0 rather than keeping the excess, so at 16 ms frames a step
            // takes 7 frames (112 ms).
            animTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (animTimer > 100)
            {
                AnimFrame++;
                if (AnimFrame > 2)
                    AnimFrame = 0;
                animTimer = 0;
            }
            audioEngine.customUpdate(gameTime);
            rumbleEngine.customUpdate(gameTime);
            // Dead-zone-filtered state of the controlling pad, read before the state update so
            // handlers can compare it with pgps.
            gps = GamePad.GetState(ControllingPlayer, GamePadDeadZone.Circular);
            // While a fade runs, the state gets only minimalUpdate and pgps is left unchanged;
            // otherwise the state runs its full update and the current pad state is then kept as
            // pgps for the next frame's edge checks.
            if (updateTransition(gameTime))
            {
                currentState.minimalUpdate(gameTime);
                base.Update(gameTime);
            }
            else
            {
                currentState.customUpdate(gameTime);
                pgps = gps;
                base.Update(gameTime);
            }
            
        }

        /**
         * Render the game!
         */
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            currentState.customDraw(spriteBatch);

            // The overlay is drawn after the state so it darkens everything, and it is skipped
            // entirely at alpha 0.
            if (fadeAlpha != 0)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(Empty, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, (int)fadeAlpha));
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }

        private GameState currentState;
        private GameState newState;

        public GameState CurrentState
        {
            get
            {
                return currentState;
            }
        }

        public byte FadeAlpha
        {
            get
            {
                return fadeAlpha;
            }
            set
            {
                fadeAlpha = value;
            }
        }

        /**
         * Change a game state
         */
        public void ChangeGameState(GameState gameState)
        {
            // A null state is ignored, leaving any transition already in progress.
            if (gameState == null)
                return;

            newState = gameState;
            // Reset runs immediately while the old state is still on screen; the swap itself waits
            // until updateTransition reaches full black.
            newState.Reset();
            fadeOut = true;
            fadeAlpha = 1;
        }

        /**
         * Update the transition between states
         */
        private bool updateTransition(GameTime gameTime)
        {
            // Returns true while any fade runs. Alpha moves 0.65 per elapsed millisecond, so at 16
            // ms frames a step is (byte)10.4 = 10: from 1, the fade-out reaches 255 in 26 frames
            // and swaps in newState, and the fade-in takes 26 more. The sum is checked as an int
            // first so the byte never wraps past 255 or below 0.
            if (fadeOut)
            {
                if ((int)(fadeAlpha + gameTime.ElapsedGameTime.Milliseconds * 0.65f) >= 255)
                {
                    fadeAlpha = 255;
                    fadeOut = false;
                    if (newState != null)
                    {
                        currentState = newState;
                        newState = null;
                    }
                }
                else
                {
                    fadeAlpha += (byte)(gameTime.ElapsedGameTime.Milliseconds * 0.65f);
                }
                // Rumbles are stopped on every transition frame so none carry across the state
                // change.
                rumbleEngine.StopAllRumbles();
                return true;
            }
            else 
            {
                if (fadeAlpha > 0)
                {
                    if ((int)(fadeAlpha - gameTime.ElapsedGameTime.Milliseconds * 0.65f) <= 0)
                    {
                        fadeAlpha = 0;
                    }
                    else
                    {
                        fadeAlpha -= (byte)(gameTime.ElapsedGameTime.Milliseconds * 0.65f);
                    }
                    rumbleEngine.StopAllRumbles();
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Returns true once the Marketplace has been shown, not when a purchase completes. It
        /// returns false without showing anything when no gamer is signed in on the controlling pad
        /// or the gamer may not purchase content.
        /// </summary>
        public bool PurchaseGame()
        {
            PlayerIndex playerIndex = ControllingPlayer;
            SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];

            // SignedInGamer is null if the player is not signed in 
            if (gamer == null)
                return false;

            if (!gamer.Privileges.AllowPurchaseContent)
                return false;

            // This will throw a GamerPrivilegeException if the gamer 
            // is not properly signed in. 

            try
            {
                // Make a Marketplace call! 
                
                Guide.ShowMarketplace(playerIndex);

                return true;
            }
            catch (GamerPrivilegeException)
            {
                // The marketplace purchase requires the player to be properly signed in to Xbox LIVE
                Guide.ShowSignIn(1, false);
                // ShowSignIn(1, false) opens a one-pane sign-in that also accepts local profiles;
                // false tells the caller the Marketplace was not shown.
                return false;
            }
        }

        public bool TimerScoreAdded
        {
            get { return timerScoreAdded; }
        }

        /// <summary>
        /// Difficulty is set to Easy before LevelNumber = 1 because the setter only raises
        /// difficulty, so it stays at Easy. Trial mode always starts in the Junkyard; otherwise one
        /// of the theme values 0..3 is drawn. The new Level and the player reset are built on this
        /// same frame, while the fade toward the playing state is only starting.
        /// </summary>
        public void BeginGame()
        {
            playRandomMusic();
            DifficultyLevel = DifficultyLevel.Easy;
            timerScoreAdded = false;
            LevelNumber = 1;
            if (Guide.IsTrialMode)
                LevelType = LevelType.Junkyard;
            else
                LevelType = (LevelType)RandomNumber.Next(0, 4);
            ChangeGameState(GameState_Playing.GetInstance(this));
            ParticleFactory.ClearParticles();
            CurrentLevel = new Level();
            Player.HardReset();
        }

        /// <summary>
        /// Only the first call for a level plays the win sound, checks unlocks and adds the timer
        /// bonus (Timer / 50, so a Timer of 5000 adds 100); later calls pass -1 as CostumeUnlocked,
        /// so the popup reports no unlock.
        /// </summary>
        public void LevelClear()
        {
            int costumeUnlocked = -1;
            if (!timerScoreAdded)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("win");
                costumeUnlocked = checkForUnlocks();
                Player.AddScore(CurrentLevel.Timer / 50);
                timerScoreAdded = true;
            }
            currentState.SetMiniState(MiniGameState_LevelClear.GetInstance(this));
            MiniGameState_LevelClear.GetInstance(this).CostumeUnlocked = costumeUnlocked;
        }

        /// <summary>
        /// Returns the unlocked index; -1 when all 26 are owned or the career total is not yet past
        /// howMany * UNLOCK_EVERY; or -99 in trial mode when no fixed costume applies. In trial
        /// mode costumes 12, 18 and 3 are granted as the second, third and fourth unlocks, and with
        /// 0 or 4+ owned nothing is unlocked. A full game picks a random locked costume.
        /// </summary>
        private int checkForUnlocks()
        {
            int howMany = HowManyCostumesUnlocked();
            if (howMany >= 26)
                return -1; 
            if (CurrentData.CareerTotal > howMany*UNLOCK_EVERY) 
            {
                if (Guide.IsTrialMode)
                {
                    if (howMany == 1)
                        return UnlockCostume(12);
                    else if (howMany == 2)
                        return UnlockCostume(18);
                    else if (howMany == 3)
                        return UnlockCostume(3);
                    else return -99;
                }
                else return UnlockCostume(-1);
            }
            else return -1;
        }

        /// <summary>
        /// Does nothing while still in trial mode; otherwise queues the playing state and advances
        /// to the next level.
        /// </summary>
        public void ResumeFromPurchase()
        {
            if (Guide.IsTrialMode)
                return;
            ChangeGameState(GameState_Playing.GetInstance(this));
            PlayNextLevel();
        }

        private void playRandomMusic()
        {
            // Draws until the pick differs from the track now playing, so new music never repeats
            // the current track; if the current track is none of the four, the first draw is kept.
            string music = MIRIZOAudioEngine.GetInstance().CurrentMusic;

            while (music == MIRIZOAudioEngine.GetInstance().CurrentMusic)
            {
                int level = RandomNumber.Next(0, 4);
                switch (level)
                {
                    case 0: music = "M_patch";
                        break;
                    case 1: music = "M_snow";
                        break;
                    case 2: music = "M_super";
                        break;
                    case 3: music = "M_grave";
                        break;
                }
            }

            MIRIZOAudioEngine.GetInstance().PlayMusic(music);
        }

        /// <summary>
        /// In trial mode, play stops at LEVELS_PER_THEME and the trial-over screen is queued
        /// instead. The theme test runs before LevelNumber++, so finishing level 10 (10 % 10 == 0)
        /// puts level 11 in the next theme with new music, cycling Junkyard, Supermarket,
        /// Graveyard, Snow; any other value goes to Supermarket.
        /// </summary>
        public void PlayNextLevel()
        {
            if (Guide.IsTrialMode && levelNumber >= LEVELS_PER_THEME)
            {
                ChangeGameState(GameState_TrialOver.GetInstance(this));
            }
            else
            {
                timerScoreAdded = false;
                if (LevelNumber % LEVELS_PER_THEME == 0)
                {
                    playRandomMusic();
                    switch (LevelType)
                    {
                        case LevelType.Junkyard: LevelType = LevelType.Supermarket;
                            break;
                        case LevelType.Supermarket: LevelType = LevelType.Graveyard;
                            break;
                        case LevelType.Graveyard: LevelType = LevelType.Snow;
                            break;
                        case LevelType.Snow: LevelType = LevelType.Junkyard;
                            break;
                        default:
                            LevelType = LevelType.Supermarket;
                            break;
                    }
                }

                // Closes the level-clear popup before building a fresh Level; between levels the
                // player gets LightReset, not BeginGame's HardReset.
                currentState.SetMiniState(null);
                LevelNumber++;
                ParticleFactory.ClearParticles();
                CurrentLevel = new Level();
                Player.LightReset();
            }
        }

        /// <summary>
        /// Plays the game-over cues and opens the game-over popup over the current state without
        /// changing the state.
        /// </summary>
        public void GameOver()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("uglyChord");
            MIRIZOAudioEngine.GetInstance().PlayMusic("M_GameOver");
            currentState.SetMiniState(MiniGameState_GameOver.GetInstance(this));
        }

        public void DrawStringCentered(string text, Vector2 textPosition, Color color)
        {
            DrawStringCentered(GameFont, text, textPosition, color);
        }

        /// <summary>
        /// Centres text on textPosition by subtracting half its measured size and truncating to
        /// whole pixels, e.g. a 200x40 string at (640, 360) is drawn from (540, 340). It draws
        /// through the shared spriteBatch without calling Begin, so the batch must already be open.
        /// </summary>
        public void DrawStringCentered(SpriteFont drawFont, string text, Vector2 textPosition, Color color)
        {
            Vector2 textSize = drawFont.MeasureString(text) / 2;
            textPosition.X = (int)(textPosition.X - textSize.X);
            textPosition.Y = (int)(textPosition.Y - textSize.Y);
            spriteBatch.DrawString(drawFont, text, textPosition, color);
        }

        /// <summary>
        /// Counts the set entries among the first 26 of CurrentData.Costumes.
        /// </summary>
        public int HowManyCostumesUnlocked()
        {
            int result = 0;
            for (int i = 0; i < 26; i++)
            {
                if (CurrentData.Costumes[i])
                    result++;
            }
            return result;
        }

        /// <summary>
        /// A costumeNumber outside 0..25 requests a random locked costume: draws repeat until one
        /// is not yet unlocked, and the all-26 check above keeps that loop from running forever. A
        /// number in range is unlocked directly, even if it is already owned.
        /// </summary>
        public int UnlockCostume(int costumeNumber)
        {
            if (HowManyCostumesUnlocked() >= 26)
                return -1;
            while (costumeNumber < 0 || costumeNumber > 25)
            {
                costumeNumber = Game1.RandomNumber.Next(0, 26);
                if (CurrentData.Costumes[costumeNumber])
                    costumeNumber = -1;
            }
            CurrentData.Costumes[costumeNumber] = true;
            return costumeNumber;
        }

        /// <summary>
        /// Inserts Player.Score into the descending five-entry table and returns its rank, or -1 if
        /// it beats no entry; ties do not displace. With [500,400,300,200,100] and 350, i = 2, 300
        /// and 200 shift down and 100 drops out, leaving [500,400,350,300,200], and 2 is returned.
        /// </summary>
        public int UpdateHighScores()
        {
            int newScore = Player.Score;
            for (int i = 0; i <= 4; i++)
            {
                if (newScore > CurrentData.HighScores[i])
                {
                    for (int j = 4; j >= i; j--)
                    {
                        if (j == i)
                            CurrentData.HighScores[j] = newScore;
                        else
                            CurrentData.HighScores[j] = CurrentData.HighScores[j - 1];
                    }
                    return i;
                }
            }
            return -1;
        }
    }
}
