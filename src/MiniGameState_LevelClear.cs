/*
 * Overlays the level-clear screen: a fading veil, a sliding banner, the time bonus and score, and
 * an optional costume reward, then moves on with game.PlayNextLevel. updateBackground runs the two
 * animations. Every press handler repeats the same guard, so input is ignored until alpha reaches
 * 200 and the banner reaches y = 70.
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
    public class MiniGameState_LevelClear : MiniGameState
    {
        private static MiniGameState_LevelClear instance = null;

        Texture2D menu;
        Texture2D costumes;
        SpriteFont menuFont;

        int alpha;
        int levelClearY;

        /// <summary>
        /// Public field read by customDraw: -1 shows no reward, -99 shows the trial-mode message,
        /// and 0 to 25 draw that costume; any other value draws nothing. Reset puts it back to -1,
        /// so a value must be set after Reset to appear.
        /// </summary>
        public int CostumeUnlocked = -1;

        public static MiniGameState_LevelClear GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new MiniGameState_LevelClear(game);
            return instance;
        }

        private MiniGameState_LevelClear(Game1 game)
            : base(game)
        {
        }

        public override void customLoadContent()
        {
            menu = game.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            costumes = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
            menuFont = game.Content.Load<SpriteFont>("Sprites/Pickups/gameFont");
        }

        public override void Reset()
        {
            alpha = 0;
            levelClearY = -200;
            CostumeUnlocked = -1;

            base.Reset();
        }

        public override void updateBackground(GameTime gameTime)
        {
            if (alpha < 200)
            {
                alpha += 10;
                if (alpha >= 200) alpha = 200;
            }

            // Starting at -200 and stepping by 16, the banner reaches 72 on the 17th call and is
            // clamped to 70.
            if (levelClearY < 70)
            {
                levelClearY += 16;
                if (levelClearY >= 70) levelClearY = 70;
            }

            base.updateBackground(gameTime);
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            int X, Y;
            X = Y = 0;
            spriteBatch.Draw(Game1.Empty, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, alpha));
            // Uses the same sheet as the game-over banner, but takes the column starting at x =
            // 1024.
            spriteBatch.Draw(menu, new Vector2(128, levelClearY), new Rectangle(1024, 480 + Game1.AnimFrame * 160, 1024, 160), Color.White);

            game.DrawStringCentered(menuFont, "TIME BONUS: " + (Game1.CurrentLevel.Timer / 50).ToString(), new Vector2(640, 230), Color.White);
            game.DrawStringCentered(menuFont, "CURRENT SCORE: " + Game1.Player.Score.ToString(), new Vector2(640, 280), Color.White);

            if (CostumeUnlocked == -99)
            {
                game.DrawStringCentered(menuFont, "YOU WOULD HAVE UNLOCKED A SWEET", new Vector2(640, 410), Color.MediumPurple);
                game.DrawStringCentered(menuFont, "COSTUME, BUT YOU'RE IN TRIAL MODE!", new Vector2(640, 450), Color.MediumPurple);
            }
            else if (CostumeUnlocked >= 0 && CostumeUnlocked <= 25)
            {
                // Costumes sit 13 per row. Each cell is 300 wide and 1080 tall, which is six
                // 180-pixel frames as in the title-screen guppy sheet, and only the first 180 rows
                // are drawn. For 15, X = 2 and Y = 1, giving a source of (600, 1080).
                X = CostumeUnlocked % 13;
                Y = CostumeUnlocked / 13;
                // The origin (150, 90) is the centre of the 300 by 180 cell, so at scale 0.75 the
                // costume is centred on (640, 420). The 512 by 80 label from the menu sheet is
                // centred below it at (640, 500).
                spriteBatch.Draw(costumes, new Vector2(640, 420), new Rectangle(X * 300, Y * 1080, 300, 180), Color.White, 0.0f, new Vector2(150, 90), 0.75f, SpriteEffects.None, 0.0f);
                spriteBatch.Draw(menu, new Vector2(640, 500), new Rectangle(0, 1200, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);
            }

            game.DrawStringCentered(menuFont, "PRESS ANY BUTTON TO CONTINUE!", new Vector2(640, 600), Color.White);
        }

        public override void PressB()
        {
            // Returns early while either animation is still running, so an early press is dropped
            // rather than kept for later.
            if (alpha < 200 || levelClearY < 70) return;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.PlayNextLevel();
        }

        public override void PressBack()
        {
            if (alpha < 200 || levelClearY < 70) return;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.PlayNextLevel();
        }

        public override void PressOK()
        {
            if (alpha < 200 || levelClearY < 70) return;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.PlayNextLevel();
        }

        public override void PressOther()
        {
            if (alpha < 200 || levelClearY < 70) return;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.PlayNextLevel();
        }

        public override void PressStart()
        {
            if (alpha < 200 || levelClearY < 70) return;

            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.PlayNextLevel();
        }
    }
}
