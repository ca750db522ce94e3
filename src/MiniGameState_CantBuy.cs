/*
 * Shows a single-image popup saying a purchase cannot be made; A, B, X, Y, Back and Start each
 * close it by clearing the current state's mini state, and directions are ignored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Guppy_Collects
{
    public class MiniGameState_CantBuy : MiniGameState
    {
        private static MiniGameState_CantBuy instance;

        public static MiniGameState_CantBuy GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new MiniGameState_CantBuy(game);
            return instance;
        }

        private Texture2D menu;

        private MiniGameState_CantBuy(Game1 game) : base(game)
        {
        }

        /**
         * Load content
         */
        public override void customLoadContent()
        {
            menu = game.Content.Load<Texture2D>("Sprites/Menus/cantBuy");
        }

        /**
         * Reset the state
         */
        public override void Reset()
        {
            base.Reset();
        }

        /**
         * Draw whatever
         */
        public override void customDraw(SpriteBatch spriteBatch)
        {
            // Draws without its own Begin and End, so the owning state must already have the
            // sprite batch open.
            spriteBatch.Draw(menu, new Vector2(226, 162), Color.White);
        }

        public override void PressB()
        {
            game.CurrentState.SetMiniState(null);
        }

        public override void PressBack()
        {
            game.CurrentState.SetMiniState(null);
        }

        public override void PressOK()
        {
            game.CurrentState.SetMiniState(null);
        }

        public override void PressOther()
        {
            game.CurrentState.SetMiniState(null);
        }

        public override void PressStart()
        {
            game.CurrentState.SetMiniState(null);
        }
    }
}
