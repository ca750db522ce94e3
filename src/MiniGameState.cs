/*
 * Base class for pop-up overlays that a GameState shows through SetMiniState, such as the pause
 * and level-clear screens. The constructor runs the subclass override of customLoadContent.
 * customUpdate turns fresh controller presses into calls to the virtual handlers, then runs
 * updateBackground. Subclasses override only the handlers and drawing they need, and the rest do
 * nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Guppy_Collects
{
    public class MiniGameState
    {
        protected Game1 game;
        protected string menuMusic = "Silence";

        public MiniGameState(Game1 game)
        {
            // game is assigned before customLoadContent runs because overrides load through
            // game.Content.
            this.game = game;
            customLoadContent();
        }

        public virtual void customLoadContent()
        {
        }

        private const float MENU_THUMBSTICK_THRESHHOLD = 0.5f;

        /**
         * Update the object
         */
        public void customUpdate(GameTime gameTime)
        {
            processInput();
            updateBackground(gameTime);
        }

        private void processInput()
        {
            // Each check fires only on the frame an input goes from released in pgps to pressed in
            // gps, so holding a button triggers it once; several handlers can fire in the same
            // frame.
            if (Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A != ButtonState.Pressed)
            {
                PressOK();
            }
            // X and Y both lead to PressOther.
            if (Game1.gps.Buttons.X == ButtonState.Pressed && Game1.pgps.Buttons.X != ButtonState.Pressed ||
                Game1.gps.Buttons.Y == ButtonState.Pressed && Game1.pgps.Buttons.Y != ButtonState.Pressed)
            {
                PressOther();
            }
            if (Game1.gps.Buttons.B == ButtonState.Pressed && Game1.pgps.Buttons.B != ButtonState.Pressed)
            {
                PressB();
            }
            if (Game1.gps.Buttons.Back == ButtonState.Pressed && Game1.pgps.Buttons.Back != ButtonState.Pressed)
            {
                PressBack();
            }
            if (Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start != ButtonState.Pressed)
            {
                PressStart();
            }

            // The left stick counts as a press when it crosses MENU_THUMBSTICK_THRESHHOLD since
            // the last frame: Y moving from 0.3 to 0.6 calls MoveUp once, and holding it at 0.9
            // does not repeat the call.
            if (Game1.gps.DPad.Up == ButtonState.Pressed && Game1.pgps.DPad.Up != ButtonState.Pressed ||
                Game1.gps.ThumbSticks.Left.Y >= MENU_THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.Y < MENU_THUMBSTICK_THRESHHOLD)
            {
                MoveUp();
            }
            if (Game1.gps.DPad.Down == ButtonState.Pressed && Game1.pgps.DPad.Down != ButtonState.Pressed ||
                Game1.gps.ThumbSticks.Left.Y <= -MENU_THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.Y > -MENU_THUMBSTICK_THRESHHOLD)
            {
                MoveDown();
            }
            if (Game1.gps.DPad.Left == ButtonState.Pressed && Game1.pgps.DPad.Left != ButtonState.Pressed ||
                Game1.gps.ThumbSticks.Left.X <= -MENU_THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.X > -MENU_THUMBSTICK_THRESHHOLD)
            {
                MoveLeft();
            }
            if (Game1.gps.DPad.Right == ButtonState.Pressed && Game1.pgps.DPad.Right != ButtonState.Pressed||
                Game1.gps.ThumbSticks.Left.X >= MENU_THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.X < MENU_THUMBSTICK_THRESHHOLD)
            {

                MoveRight();
            }
        }

        /**
         * The update background method for each mini state!
         */
        public virtual void updateBackground(GameTime gameTime)
        {
        }

        /**
         * The custom draw method of the individual state
         */
        public virtual void customDraw(SpriteBatch spriteBatch)
        {

        }

        public virtual void MoveUp()
        {

        }

        public virtual void MoveDown()
        {
        }

        public virtual void MoveLeft()
        {

        }

        public virtual void MoveRight()
        {

        }

        public virtual void PressOK()
        {
        }

        public virtual void PressB()
        {
        }

        public virtual void PressBack()
        {
        }

        public virtual void PressStart()
        {
        }

        public virtual void PressOther()
        {

        }

        public virtual void Reset()
        {
        }

    }
}
