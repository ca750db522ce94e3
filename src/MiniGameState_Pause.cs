/*
 * Pause popup with two items, Resume (0) and Quit (1). Up and Down move the clamped selection with
 * a sound, updateBackground restyles both items from it each frame, and customDraw draws them from
 * the menu sprite sheet at the current animation frame. A runs the highlighted item, Back and
 * Start resume, and B is not handled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Guppy_Collects
{
    public class MiniGameState_Pause : MiniGameState
    {
        private static MiniGameState_Pause instance;

        public static MiniGameState_Pause GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new MiniGameState_Pause(game);
            return instance;
        }

        private Texture2D menu;
        private SpriteFont menuFont;
        private Color colorResume;
        private Color colorQuit;
        private float scaleResume;
        private float scaleQuit;

        private int itemSelected = 0;

        private MiniGameState_Pause(Game1 game) : base(game)
        {
        }

        /**
         * Load content
         */
        public override void customLoadContent()
        {
            menu = game.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            menuFont = game.Content.Load<SpriteFont>("Sprites/Pickups/gameFont");
        }

        /// <summary>
        /// Clamped to 0..1, so moving past either end leaves the selection where it is.
        /// </summary>
        public int ItemSelected
        {
            get
            {
                return itemSelected;
            }
            set
            {
                itemSelected = value;
                if (itemSelected < 0)
                    itemSelected = 0;
                if (itemSelected > 1)
                    itemSelected = 1;
            }
        }

        /**
         * Reset the menu
         */
        public override void Reset()
        {
            scaleResume = 1.5f;
            scaleQuit = 1f;
            colorResume = Color.White;
            colorQuit = Color.DarkGray;
            ItemSelected = 0;
            base.Reset();
        }

        /**
         * Update the whatever
         */
        public override void updateBackground(GameTime gameTime)
        {
            // Both items get the plain look first, then the selected one is enlarged to 1.5 and
            // whitened, so the highlight always follows ItemSelected.
            colorResume = Color.DarkGray;
            colorQuit = Color.DarkGray;
            scaleResume = 1f;
            scaleQuit = 1f;
            switch (ItemSelected)
            {
                case 0: scaleResume = 1.5f; colorResume = Color.White; break;
                case 1: scaleQuit = 1.5f; colorQuit = Color.White; break;
            }
            base.updateBackground(gameTime);
        }

        /**
         * Draw whatever
         */
        public override void customDraw(SpriteBatch spriteBatch)
        {
            // Covers the screen with Empty tinted black, then draws the title and items with rows
            // that advance with Game1.AnimFrame (title at 1440 + 160 * frame, items at 240 + 80 *
            // frame). The origin (256, 40) is the centre of each 512x80 item, so scaling grows it
            // around its position; no Begin is called here.
            spriteBatch.Draw(Game1.Empty, new Rectangle(0, 0, 1280, 720), Color.Black);
            spriteBatch.Draw(menu, new Vector2(395, 160), new Rectangle(1024, 1440 + Game1.AnimFrame*160, 512, 160), Color.White);
            spriteBatch.Draw(menu, new Vector2(640, 400), new Rectangle(1024, 240 + 80 * Game1.AnimFrame, 512,80), colorResume, 0f, new Vector2(256, 40), scaleResume, SpriteEffects.None, 0f);
            spriteBatch.Draw(menu, new Vector2(640, 460), new Rectangle(1536, 240 + 80 * Game1.AnimFrame, 512, 80), colorQuit, 0f, new Vector2(256, 40), scaleQuit, SpriteEffects.None, 0f);
        }

        public override void MoveUp()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
            ItemSelected--;
        }

        public override void MoveDown()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
            ItemSelected++;
        }

        private void makeChoice()
        {
            switch (ItemSelected)
            {
                case 0: game.CurrentState.SetMiniState(null);
                    break;
                // Progress is saved before leaving for the main menu.
                case 1: MIRIZOSaveGameEngine.GetInstance().Save();
                    game.ChangeGameState(GameState_MainMenu.GetInstance(game));
                    break;
            }
            // The OK sound plays for either choice.
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
        }

        public override void PressBack()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.CurrentState.SetMiniState(null);
        }

        public override void PressOK()
        {
            makeChoice();
        }

        public override void PressStart()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
            game.CurrentState.SetMiniState(null);
        }
    }
}
