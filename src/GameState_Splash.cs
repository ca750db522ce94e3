/*
 * Plays the opening logo animation for about two and a quarter seconds, then queues the
 * press-start screen. customUpdate adds elapsed time to splashTimer: after 500 ms it slides three
 * logo pieces into place, after 1250 ms it tilts the last one, and at 2250 ms it calls
 * ChangeGameState. customDraw paints the pieces on a white background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Guppy_Collects
{
    class GameState_Splash : GameState
    {
        private static GameState_Splash instance;

        private Texture2D logo_ho;
        private Texture2D logo_hum;
        private Texture2D logo_games;
        private int splashTimer = 0;

        /// <summary>
        /// The pieces start off screen: above, to the right and below, respectively.
        /// </summary>
        private Vector2 pos_ho = new Vector2(300-68, 0-407);
        private Vector2 pos_hum = new Vector2(1280, 159);
        private Vector2 pos_games = new Vector2(419, 720);

        private float rot_games = 0;

        public static GameState_Splash GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_Splash(game);
            return instance;
        }

        private GameState_Splash(Game1 game)
            : base(game)
        {
        }

        /**
         * Load the content
         */
        public override void customLoadContent()
        {
            logo_ho = game.Content.Load<Texture2D>("Common/Logo/logo_HO");
            logo_hum = game.Content.Load<Texture2D>("Common/Logo/logo_HUM");
            logo_games = game.Content.Load<Texture2D>("Common/Logo/logo_GAMES");
        }

        /**
         * Reset the state
         */
        public override void Reset()
        {
            MIRIZOAudioEngine.GetInstance().PlayMusic("Silence");
            base.Reset();
        }

        /**
         * Update the state custom-like!
         */
        public override void customUpdate(GameTime gameTime)
        {
            splashTimer += gameTime.ElapsedGameTime.Milliseconds;
            // Movement is per update, not scaled by elapsed time; e.g. pos_hum needs 18 steps of
            // 48 to go from 1280 to 419.
            if (splashTimer > 500)
            {
                if (pos_ho.Y < 159)
                {
                    pos_ho.Y += 30;
                    if (pos_ho.Y >= 159)
                        pos_ho.Y = 150;
                }
                if (pos_hum.X > 419)
                {
                    pos_hum.X -= 48;
                    if (pos_hum.X <= 419)
                        pos_hum.X = 419;
                }
                if (pos_games.Y > 455)
                {
                    pos_games.Y -= 14;
                    if (pos_games.Y <= 455)
                        pos_games.Y = 455;
                }
            }

            if (splashTimer > 1250)
            {
                if (pos_games.Y <= 455)
                {
                    rot_games += 0.75f;
                    if (rot_games > 7.5f)
                        rot_games = 7.5f;
                }
            }

            // Game1 calls only minimalUpdate while the fade runs and then makes the new state
            // current, so this call takes effect once.
            if (splashTimer >= 2250)
                game.ChangeGameState(GameState_PressStart.GetInstance(game));
        }

        /**
         * Draw the state
         */
        public override void customDraw(SpriteBatch spriteBatch)
        {
            game.GraphicsDevice.Clear(Color.White);
            spriteBatch.Begin();
            spriteBatch.Draw(logo_ho, pos_ho, Color.White);
            spriteBatch.Draw(logo_hum, pos_hum, Color.White);
            // rot_games is in degrees and turns about the texture's top-left corner.
            spriteBatch.Draw(logo_games, pos_games, null, Color.White, MathHelper.ToRadians(rot_games), Vector2.Zero, Vector2.One, SpriteEffects.None, 0); 
            
            spriteBatch.End();
        }
    }
}
