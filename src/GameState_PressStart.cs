/*
 * Runs the title screen: a scrolling sky scene with an animated guppy, a logo, credits and a
 * press-start prompt. It then waits for saved games to load before opening the main menu.
 * customUpdate moves every layer on each call, then advances a three-step flow: wait for Start on
 * any pad, retry MIRIZOSaveGameEngine.Load on a timer until SaveGamesLoaded is true, then change
 * to GameState_MainMenu. Reset rewinds the scenery and timers but leaves startPressed as it is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Guppy_Collects
{
    public class GameState_PressStart : GameState
    {
        /// <summary>
        /// Milliseconds between repeated load attempts, after the shorter first wait that loadTimer
        /// starts with (250).
        /// </summary>
        const int LOAD_WAIT_TIME = 750;

        private static GameState_PressStart instance = null;

        private bool startPressed = false;

        private Texture2D menuSprites;
        private Texture2D credits;
        private Texture2D logo;

        private int pStartAlpha = 255;

        private Texture2D sky;
        private Texture2D clouds;
        private Texture2D ground;
        private Texture2D guppz;

        private int groundX;
        private int cloud1X;
        private int cloud2X;
        private int cloud3X;

        private int guppzAnimX;
        private int guppzFrame;
        private int guppzTimer;

        private int loadTimer = 250;

        public static GameState_PressStart GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_PressStart(game);
            return instance;
        }

        private GameState_PressStart(Game1 game)
            : base(game)
        {
        }

        public override void Reset()
        {
            MIRIZOAudioEngine.GetInstance().PlayMusic("M_patch");

            loadTimer = 250;

            pStartAlpha = 255;

            groundX = 0;

            guppzAnimX = -300;
            guppzTimer = 0;
            guppzFrame = 0;

            cloud1X = Game1.RandomNumber.Next(0, 1280);
            cloud2X = Game1.RandomNumber.Next(0, 1280);
            cloud3X = Game1.RandomNumber.Next(0, 1280);

            base.Reset();
        }

        public override void customLoadContent()
        {
            credits = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/credits");
            menuSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            sky = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuBG");
            clouds = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuClouds");
            ground = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuMG");
            guppz = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
            logo = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/gLogo");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // The ground moves 5 pixels per update and is drawn twice, 1280 pixels apart. Snapping
            // back to 0 at -1280, after 256 updates, keeps the join between the two copies
            // seamless.
            groundX -= 5;
            if (groundX <= -1280) groundX = 0;
            // Each cloud moves at its own speed. Once it is more than 500 pixels past the left
            // edge, it jumps to x = 1800, beyond the 1280-wide view, and drifts back in.
            cloud1X -= 2;
            if (cloud1X < -500) cloud1X = 1800;
            cloud2X -= 3;
            if (cloud2X < -500) cloud2X = 1800;
            cloud3X -= 4;
            if (cloud3X < -500) cloud3X = 1800;

            // The frame advances once more than 62 ms have built up and cycles from 0 to 5. The
            // timer is set to 0 rather than reduced, so leftover time is dropped.
            guppzTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (guppzTimer > 62)
            {
                guppzFrame++;
                if (guppzFrame > 5) guppzFrame = 0;
                guppzTimer = 0;
            }

            // The guppy moves 4 pixels per update, starting from -300, and restarts there after
            // passing 1300.
            guppzAnimX += 4;
            if (guppzAnimX > 1300) guppzAnimX = -300;

            if (!startPressed)
            {
                // Takes the first pad, checked in order from One to Four, whose Start button is
                // held at this moment. It reads raw GamePad state rather than Game1.gps.
                for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
                {
                    if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
                    {
                        Game1.ControllingPlayer = playerIndex;
                        // The chosen pad becomes Game1.ControllingPlayer, and both gps and pgps
                        // are seeded with the same snapshot of it.
                        Game1.gps = GamePad.GetState(Game1.ControllingPlayer);
                        Game1.pgps = GamePad.GetState(Game1.ControllingPlayer);

                        startPressed = true;
                        pStartAlpha = 0;
                        MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
                        break;
                    }
                }
            }
            else if (!MIRIZOSaveGameEngine.GetInstance().SaveGamesLoaded)
            {
                loadTimer -= gameTime.ElapsedGameTime.Milliseconds;

                // The first attempt comes 250 ms after Start and later ones every 750 ms. While
                // Guide.IsVisible, the attempt is skipped but the timer still restarts.
                if (loadTimer <= 0)
                {
                    if (!Guide.IsVisible)
                        MIRIZOSaveGameEngine.GetInstance().Load();

                    loadTimer = LOAD_WAIT_TIME;
                }
            }
            else
            {
                game.ChangeGameState(GameState_MainMenu.GetInstance(game));
            }
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            spriteBatch.Draw(sky, Vector2.Zero, Color.White);
            spriteBatch.Draw(clouds, new Vector2(cloud1X, -50), new Rectangle(0, Game1.AnimFrame * 280, 420, 280), Color.White);
            spriteBatch.Draw(clouds, new Vector2(cloud2X, 200), new Rectangle(420, Game1.AnimFrame * 280, 420, 280), Color.White);
            spriteBatch.Draw(clouds, new Vector2(cloud3X, 100), new Rectangle(840, Game1.AnimFrame * 280, 420, 280), Color.White);

            spriteBatch.Draw(ground, new Vector2(groundX, 270), Color.White);
            spriteBatch.Draw(ground, new Vector2(groundX + 1280, 270), Color.White);

            spriteBatch.Draw(guppz, new Vector2(guppzAnimX, 425), new Rectangle(1800, 180 * guppzFrame, 300, 180), Color.White);

            spriteBatch.Draw(logo, new Vector2(426, 0), Color.White);

            spriteBatch.Draw(credits, new Vector2(640, 630), null, Color.White, 0.0f, new Vector2(448, 40), 0.75f, SpriteEffects.None, 0.0f);
            // The source rectangle is 512 by 80 and its origin (256, 40) is its centre, so at
            // scale 1.5 the prompt is centred on (640, 420). Its tint alpha is pStartAlpha.
            spriteBatch.Draw(menuSprites, new Vector2(640, 420), new Rectangle(0, 80 * Game1.AnimFrame, 512, 80), new Color(255, 255, 255, pStartAlpha), 0.0f, new Vector2(256, 40), 1.5f, SpriteEffects.None, 0.0f);
            spriteBatch.End();
        }
    }
}
