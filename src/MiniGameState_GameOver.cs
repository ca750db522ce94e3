/*
 * Overlays the game-over screen on a minigame: a dark veil fades in, a banner slides down, and the
 * final score is shown. updateBackground advances both animations on each call. Every button
 * handler goes through returnToMenu, which does nothing until both animations have finished, then
 * updates high scores, saves, and opens GameState_HiScores.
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
    public class MiniGameState_GameOver : MiniGameState
    {
        private static MiniGameState_GameOver instance = null;

        Texture2D menu;
        SpriteFont menuFont;

        int alpha;
        int gameOverY;

        public static MiniGameState_GameOver GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new MiniGameState_GameOver(game);
            return instance;
        }

        private MiniGameState_GameOver(Game1 game)
            : base(game)
        {
        }

        public override void customLoadContent()
        {
            menu = game.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            menuFont = game.Content.Load<SpriteFont>("Sprites/Pickups/gameFont");
        }

        public override void Reset()
        {
            alpha = 0;
            gameOverY = -200;

            base.Reset();
        }

        public override void updateBackground(GameTime gameTime)
        {
            // Alpha rises by 10 per call and stops at 200, which it reaches after 20 calls.
            if (alpha < 200)
            {
                alpha += 10;
                if (alpha >= 200) alpha = 200;
            }

            // Starting at -200 and stepping by 16, the banner would overshoot to 152 on the 22nd
            // call, so it is clamped to 140.
            if (gameOverY < 140)
            {
                gameOverY += 16;
                if (gameOverY >= 140) gameOverY = 140;
            }

            base.updateBackground(gameTime);
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Game1.Empty, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, alpha));
            // The 1024-pixel banner placed at x = 128 sits centred across the 1280-wide veil drawn
            // above it.
            spriteBatch.Draw(menu, new Vector2(128, gameOverY), new Rectangle(0, 480 + Game1.AnimFrame * 160, 1024, 160), Color.White);

            game.DrawStringCentered(menuFont, "FINAL SCORE: " + Game1.Player.Score.ToString(), new Vector2(640, 300), Color.White);
            game.DrawStringCentered(menuFont, "PRESS ANY BUTTON TO CONTINUE!", new Vector2(640, 600), Color.White);
        }

        private void returnToMenu()
        {
            if (alpha < 200 || gameOverY < 140) return;

            // UpdateHighScores runs before Save. Its int result is stored as NewRecord on the same
            // GameState_HiScores singleton that was just passed to ChangeGameState.
            int newRecord = game.UpdateHighScores();
            MIRIZOSaveGameEngine.GetInstance().Save();

            game.ChangeGameState(GameState_HiScores.GetInstance(game));
            GameState_HiScores.GetInstance(game).NewRecord = newRecord;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
        }

        /// <summary>
        /// Each press handler, including PressOther, calls returnToMenu, which matches the
        /// any-button prompt.
        /// </summary>
        public override void PressB()
        {
            returnToMenu();
        }

        public override void PressBack()
        {
            returnToMenu();
        }

        public override void PressOK()
        {
            returnToMenu();
        }

        public override void PressOther()
        {
            returnToMenu();
        }

        public override void PressStart()
        {
            returnToMenu();
        }
    }
}
