/*
 * Shows a single full-screen how-to-play picture and returns to the main menu when a button is
 * pressed. The state is a lazily created singleton. customLoadContent loads the picture, Reset
 * restarts the menu music, customUpdate watches Game1.gps and Game1.pgps, and customDraw paints
 * the picture over a cleared screen.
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
    public class GameState_HowToPlay : GameState
    {
        private static GameState_HowToPlay instance = null;

        Texture2D howToPlay;

        /// <summary>
        /// Creates the one instance on the first call; later calls ignore the game argument and
        /// return the same object.
        /// </summary>
        public static GameState_HowToPlay GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_HowToPlay(game);
            return instance;
        }

        private GameState_HowToPlay(Game1 game)
            : base(game)
        {
        }

        public override void customLoadContent()
        {
            howToPlay = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/how2play");
        }

        public override void Reset()
        {
            MIRIZOAudioEngine.GetInstance().PlayMusic("M_patch");

            base.Reset();
        }

        public override void customUpdate(GameTime gameTime)
        {
            // A button counts only when it is pressed in Game1.gps and not pressed in Game1.pgps,
            // so a button shown as held in both does not leave the screen.
            if (Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A != ButtonState.Pressed ||
               Game1.gps.Buttons.B == ButtonState.Pressed && Game1.pgps.Buttons.B != ButtonState.Pressed ||
               Game1.gps.Buttons.X == ButtonState.Pressed && Game1.pgps.Buttons.X != ButtonState.Pressed ||
               Game1.gps.Buttons.Y == ButtonState.Pressed && Game1.pgps.Buttons.Y != ButtonState.Pressed ||
               Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start != ButtonState.Pressed ||
               Game1.gps.Buttons.Back == ButtonState.Pressed && Game1.pgps.Buttons.Back != ButtonState.Pressed)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
                game.ChangeGameState(GameState_MainMenu.GetInstance(game));
            }
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            // The picture is drawn unscaled at the top-left corner, so the image's own size sets
            // how much of the screen it covers.
            spriteBatch.Draw(howToPlay, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }
}
