/*
 * Runs the end-of-trial screen, which offers a purchase or a return to the main menu. Each update
 * first checks Guide.IsTrialMode and, if the trial has ended, hands control to
 * game.ResumeFromPurchase. Otherwise an active mini-state takes all input, and when there is none
 * the menu reads up, down and accept edges from Game1.gps against Game1.pgps. The selected item is
 * redrawn white at 1.5 scale and the other dark gray at 1.0; these fields are rebuilt every update
 * from ItemSelected. A failed purchase opens the MiniGameState_CantBuy mini-state, and customDraw
 * paints it over the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Guppy_Collects
{
    public class GameState_TrialOver : GameState
    {
        /// <summary>
        /// The stick counts as one up or down press only on the update when Left.Y crosses 0.5 or
        /// -0.5, compared with Game1.pgps.
        /// </summary>
        private const float MENU_THUMBSTICK_THRESHHOLD = 0.5f;
        private static GameState_TrialOver instance = null;
        public static GameState_TrialOver GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_TrialOver(game);
            return instance;
        }


        Texture2D menuSprites;
        SpriteFont menuFont;
        Color colorPurchase, colorQuit;
        float scalePurchase, scaleQuit;

        int itemSelected = 0;
        /// <summary>
        /// The setter clamps to 0 and 1 without wrapping, so pressing up on item 0 leaves it at 0,
        /// though the move sound still plays first.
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
                if (itemSelected < 0) itemSelected = 0;
                if (itemSelected > 1) itemSelected = 1;
            }
        }

        /// <summary>
        /// Starts on Purchase and matches the case 0 styling that customUpdate would compute.
        /// </summary>
        public override void Reset()
        {
            ItemSelected = 0;
            scalePurchase = 1.5f;
            scaleQuit = 1.0f;
            colorPurchase = Color.White;
            colorQuit = Color.DarkGray;
            base.Reset();
        }

        private GameState_TrialOver(Game1 game)
            : base(game)
        { }

        public override void customLoadContent()
        {
            menuSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            menuFont = game.Content.Load<SpriteFont>(@"Sprites/Pickups/gameFont");
        }


        public override void customUpdate(GameTime gameTime)
        {
            if (!Guide.IsTrialMode)
            {
                // While the trial flag stays false, this call is repeated every update and no menu
                // logic runs.
                game.ResumeFromPurchase();
            }
            else
            {
                // If we have a minigame, update and override the controls.
                if (CurrentMiniState != null)
                {
                    // In this branch the menu ignores input and base.customUpdate is not called.
                    CurrentMiniState.customUpdate(gameTime);
                }
                else
                {
                    // Check D-Pad UP.
                    if (Game1.gps.DPad.Up == ButtonState.Pressed && Game1.pgps.DPad.Up == ButtonState.Released ||
                        Game1.gps.ThumbSticks.Left.Y >= MENU_THUMBSTICK_THRESHHOLD &&
                        Game1.pgps.ThumbSticks.Left.Y < MENU_THUMBSTICK_THRESHHOLD)
                    {
                        MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
                        ItemSelected--;
                    }
                    // Check D-Pad DOWN.
                    if (Game1.gps.DPad.Down == ButtonState.Pressed && Game1.pgps.DPad.Down == ButtonState.Released ||
                        Game1.gps.ThumbSticks.Left.Y <= -MENU_THUMBSTICK_THRESHHOLD &&
                        Game1.pgps.ThumbSticks.Left.Y > -MENU_THUMBSTICK_THRESHHOLD)
                    {
                        MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
                        ItemSelected++;
                    }
                    // Check ACCEPT key.
                    if (Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A == ButtonState.Released ||
                        Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start == ButtonState.Released)
                    {
                        switch (ItemSelected)
                        {
                            case 0: // Purchase
                                // PurchaseGame returning false opens the can't-buy mini-state,
                                // which then takes over the following updates.
                                if (!game.PurchaseGame()) SetMiniState(MiniGameState_CantBuy.GetInstance(game));
                                break;
                            case 1: // Main Menu
                                game.ChangeGameState(GameState_MainMenu.GetInstance(game));
                                break;
                        }
                        // Plays after either choice, including after the state change to the main
                        // menu.
                        MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
                    }

                    // Update these values constantly (based on the current selected item).
                    colorPurchase = Color.DarkGray;
                    colorQuit = Color.DarkGray;
                    scalePurchase = 1.0f;
                    scaleQuit = 1.0f;
                    switch (ItemSelected)
                    {
                        case 0:
                            scalePurchase = 1.5f;
                            colorPurchase = Color.White;
                            break;
                        case 1:
                            scaleQuit = 1.5f;
                            colorQuit = Color.White;
                            break;
                    }



                    // Only reached when no mini-state was active at the start of this update.
                    base.customUpdate(gameTime);
                }
            }
        }


        public override void customDraw(SpriteBatch spriteBatch)
        {
            Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // The banner and both labels use origin (256, 40), the centre of a 512x80 cell, so
            // scaling by 1.5 grows each label around its own centre.
            spriteBatch.Draw(menuSprites, new Vector2(640.0f, 170.0f), new Rectangle(1024, 1200 + 80 * Game1.AnimFrame, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 2.0f, SpriteEffects.None, 0.0f);
            game.DrawStringCentered(menuFont, "PURCHASE THE GAME FOR", new Vector2(640.0f, 300.0f), Color.White);
            game.DrawStringCentered(menuFont, "MORE COSTUMES AND AREAS!", new Vector2(640.0f, 350.0f), Color.White);
            spriteBatch.Draw(menuSprites, new Vector2(640.0f, 500.0f), new Rectangle(1536, 1200 + 80 * Game1.AnimFrame, 512, 80), colorPurchase, 0.0f, new Vector2(256, 40), scalePurchase, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(menuSprites, new Vector2(640.0f, 560.0f), new Rectangle(1536, 240 + 80 * Game1.AnimFrame, 512, 80), colorQuit, 0.0f, new Vector2(256, 40), scaleQuit, SpriteEffects.None, 0.0f);

            // Drawn inside the same Begin/End and after the menu, so the mini-state appears on top
            // of it.
            if (CurrentMiniState != null) CurrentMiniState.customDraw(spriteBatch);
            spriteBatch.End();
        }
    }
}
