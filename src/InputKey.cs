/*
 * Represents one collectible pickup tied to a combination of inputs, stored as eight 0/1 flags in
 * the order A, B, X, Y, Up, Down, Left, Right. The constructor checks the flags, keeps the first
 * two set indices as icons, and randomizes the sprite frame and bob offset. The static GetKeyIndex
 * helpers map gamepad buttons and keyboard keys into that same order so callers can test them
 * against Key. CustomUpdate bobs the sprite and switches from Approaching to Collected near the
 * player, and CustomDraw draws nothing once Collected and shows icons only while Waiting.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Guppy_Collects
{
    public class InputKey
    {
        private const float PICKUP_FLOAT_RANGE = 32.0f;
        /// <summary>
        /// Shared by every instance; each constructor loads it again into the same static field.
        /// </summary>
        private static Texture2D PickupTexture;
        private int[] key; // 0=A, 1=B, 2=X, 3=Y, 4=U, 5=D, 6=L, 7=R
        public int[] Key
        {
            get
            {
                return key;
            }
        }
        /// <summary>
        /// Each flag is 0 or 1, so the sum is the number of required inputs; flags
        /// (1,0,0,0,1,0,0,0) give 2.
        /// </summary>
        public int NumberOfDesiredInputs
        {
            get
            {
                int c = 0;
                for (int i = 0; i < 8; i++) c += key[i];
                return c;
            }
        }

        public InputKey(int A, int B, int X, int Y, int Up, int Down, int Left, int Right)
        {
            PickupTexture = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Pickups/pickups");
            key = new int[8] { A, B, X , Y, Up, Down, Left, Right };
            // The texture is already loaded when this throws on any flag outside 0 to 1.
            foreach (int i in key) if (i < 0 || i > 1) throw new Exception("The only acceptable values for integers in an Input Key array are zero and one.");

            // Field initializers set both icons to -1 before this loop runs; A plus Left gives
            // iconSprite1 0 and iconSprite2 6, and flags after the second set one get no icon.
            for (int i = 0; i < 8; i++)
                if (key[i] != 0)
                {
                    if (iconSprite1 == -1) iconSprite1 = i;
                    else
                    {
                        iconSprite2 = i;
                        break;
                    }
                }
            // Frame falls in 0 to 3 and the starting offset in -32 to 31, because Next excludes
            // its upper bound.
            pickupFrame = Game1.RandomNumber.Next(0, 4);
            pickupFloat = Game1.RandomNumber.Next((int)-PICKUP_FLOAT_RANGE, (int)PICKUP_FLOAT_RANGE);
        }

        private int pickupFrame = 0;
        /// <summary>
        /// Sits far off-screen until a caller assigns a position.
        /// </summary>
        public Vector2 Center = new Vector2(-9999.0f);
        private int iconSprite1 = -1, iconSprite2 = -1;
        private float pickupFloat = 0.0f;
        private float desiredPickupFloat = PICKUP_FLOAT_RANGE;
        private InputKeyState state = InputKeyState.Waiting;

        // Converts button IDs into indexes used in this class.
        public static int GetKeyIndexFromButton(Buttons button)
        {
            switch (button)
            {
                case Buttons.A:
                    return 0;
                case Buttons.B:
                    return 1;
                case Buttons.X:
                    return 2;
                case Buttons.Y:
                    return 3;
                case Buttons.DPadUp:
                    return 4;
                case Buttons.DPadDown:
                    return 5;
                case Buttons.DPadLeft:
                    return 6;
                case Buttons.DPadRight:
                    return 7;
            }
            // Any other button maps to 0, which cannot be told apart from A.
            return 0;
        }



        // Converts keys into indexes used in this class.
        public static int GetKeyIndexFromKey(Keys key)
        {
            switch (key)
            {
                case Keys.A:
                    return 0;
                case Keys.B:
                    return 1;
                case Keys.X:
                    return 2;
                case Keys.Y:
                    return 3;
                case Keys.Up:
                    return 4;
                case Keys.Down:
                    return 5;
                case Keys.Left:
                    return 6;
                case Keys.Right:
                    return 7;
            }
            // Any other key maps to 0, the same as Keys.A.
            return 0;
        }


        // Checks to see if two InputKey classes contain the same combination.
        public bool IsEqualTo(InputKey other)
        {
            for (int i = 0; i < 8; i++)
                if (Key[i] != other.Key[i]) return false;
            return true;
        }

        public InputKeyState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        public void CustomUpdate(GameTime gameTime)
        {
            // Moves 1.5% of the way to the target each call (0 to 32 steps to 0.48), and within 10
            // px the target flips sign, so the sprite bobs between about -32 and 32.
            pickupFloat = MathHelper.Lerp(pickupFloat, desiredPickupFloat, 0.015f);
            if (Math.Abs(desiredPickupFloat - pickupFloat) <= 10.0f) desiredPickupFloat = -desiredPickupFloat;
            if (state == InputKeyState.Approaching)
            {
                // The difference is signed, so a pickup at or behind the player's x also counts as
                // within 75 px.
                if (Center.X - Game1.Player.Center.X < 75.0f) State = InputKeyState.Collected;
            }
        }


        public void CustomDraw(SpriteBatch spriteBatch)
        {
            if (state == InputKeyState.Collected) return;
            spriteBatch.Draw(PickupTexture, Center + new Vector2(-18.0f, -25.0f), new Rectangle(480, 80, 160, 180), Color.White, 0.0f, new Vector2(80, 90), 0.9f, SpriteEffects.None, 0.0f);
            // pickupFrame picks the 120-px column and Game1.LevelType picks the 180-px row below
            // the 80-px icon strip.
            spriteBatch.Draw(PickupTexture, Center + new Vector2(-17.0f, -57.0f + pickupFloat), new Rectangle(120 * pickupFrame, 80 + (int)Game1.LevelType * 180, 120, 180), Color.White, 0.0f, new Vector2(60, 90), 0.9f, SpriteEffects.None, 0.0f);
            if (state == InputKeyState.Waiting)
            {
                // Icons are 80x80 cells in the top strip, indexed by input order; the second icon
                // is drawn 60 px above the first.
                if (iconSprite2 > -1) spriteBatch.Draw(PickupTexture, Center + new Vector2(52.0f, -71.0f), new Rectangle(iconSprite2 * 80, 0, 80, 80), Color.White, 0.0f, new Vector2(40, 40), 1.0f, SpriteEffects.None, 0.0f);
                if (iconSprite1 > -1) spriteBatch.Draw(PickupTexture, Center + new Vector2(52.0f, -11.0f), new Rectangle(iconSprite1 * 80, 0, 80, 80), Color.White, 0.0f, new Vector2(40, 40), 1.0f, SpriteEffects.None, 0.0f);
            }
        }
    }
}
