/*
 * Runs the player's side of the rhythm game: each update edge-detects new button, d-pad and
 * thumbstick presses, gathers the ones the level's current desired input expects into
 * currentInput, and judges them once inputTimer reaches 0. A match calls success, which advances
 * the level node, moves the guppy's target x, adds score and spawns particles. A wrong button or a
 * failed judgment calls failure, which costs a life at most once per 250 ms and ends the game when
 * lives drop below zero. The same update slides and animates the guppy and bounces the kitteh life
 * markers that CustomDraw renders. The constructor loads the textures, then HardReset and
 * LightReset set the starting state and snap the camera.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Guppy_Collects
{
    // A player entity the user controls
    public class Player : Entity
    {
        private const int INPUT_WINDOW_MILSEC = 150; // how long after the first button press that we will
                                                     // still accept the second button. 
        private const float THUMBSTICK_THRESHHOLD = 0.75f; // 0..1 the thumbstick has to pass to count as a button press
        /// <summary>
        /// Caps the kitteh fall speed, and is also reused in success as the score multiplier,
        /// giving 10 points per level number.
        /// </summary>
        private const int KITTEH_MAX_VEL = 10;
        /// <summary>
        /// With integer division, 1000 / 16 gives a frame time of 62 ms.
        /// </summary>
        private const int FPS = 16; // The frames per sec of the player
        private const int FAILURE_TIMEOUT = 250; // The length of time before you can fail again in milliseconds

        /// <summary>
        /// Holds a 1 for each accepted button of the current node; it is compared as a whole with
        /// the desired input when judged.
        /// </summary>
        private InputKey currentInput;

        /// <summary>
        /// -1 means no accepted press yet, a positive value means the window for a second button is
        /// open, and 0 means the input is ready to judge this update.
        /// </summary>
        private int inputTimer = -1; // count down how long until we take the keypresses as a single input

        // current number of lives the player has
        private int lives = 3;

        // player position 
        private float xPosition = 0.0f;
        /// <summary>
        /// Set to node number times SPACE_BETWEEN_NODES on each success; xPosition eases toward it.
        /// </summary>
        private float desiredXPosition;

        // sprite variables
        private Texture2D guppyCostumes;
        private Texture2D kittehSprites;
        private Texture2D pickupSprites;
        private int animTimer;
        private int frameX;
        private int frameY = 0;
        private int kittehAnimTimer;
        private int kittehFrameY = 0;
        /// <summary>
        /// X, Y and Z are the vertical offsets of the kittehs drawn 190, 280 and 370 px left of the
        /// guppy, for lives 1, 2 and 3. Negative is above Center, and the staggered starts keep
        /// them hopping out of step.
        /// </summary>
        private Vector3 kittehYPos = new Vector3(-50.0f, -100.0f, -150.0f);
        /// <summary>
        /// Per-kitteh vertical speed; positive values move down toward the bounce line at 0.
        /// </summary>
        private Vector3 kittehYVel = new Vector3(10.0f);

        // game score
        private int score = 0;

        // Timer for failures
        private int failureTimer = 0;

        // Create the player
        public Player()
        {
            guppyCostumes = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
            kittehSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/kittehSprites");
            pickupSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Pickups/pickups");

            HardReset();
        }
        /// <summary>
        /// Restores lives and score, which LightReset leaves alone, then does the light reset.
        /// </summary>
        public void HardReset()
        {
            lives = 3;
            score = 0;

            LightReset();
        }
        public void LightReset()
        {
            resetInputKey();
            failureTimer = 0;

            animTimer = 0;
            frameX = 0;
            frameY = 0;

            xPosition = 0.0f;
            desiredXPosition = 0.0f;

            // -1 is out of range, so setCostume picks a random unlocked costume.
            setCostume(-1);

            // Snapping keeps the camera from sliding back from the old position after xPosition
            // returns to 0.
            Game1.Camera.Snap(Center + new Vector2(300f, -180f));
        }

        private void setCostume(int costumeNumber)
        {
            // Any number outside 0..25 triggers random draws until one lands on a true entry in
            // Costumes. The loop relies on at least one costume being unlocked, and the default
            // data unlocks only index 6.
            while (costumeNumber < 0 || costumeNumber > 25) // should we randomize
            {
                costumeNumber = Game1.RandomNumber.Next(0, 26);

                // If the new costume number is not active, then choose an active one
                if (!Game1.CurrentData.Costumes[costumeNumber])
                    costumeNumber = -1; // Make it keep looking for another one
            }
            // The sheet holds 13 costumes per row, and costumes 13 to 25 use the animation rows
            // from 6 up. For example, costume 19 gives frameX 6 and frameY 6.
            frameX = costumeNumber % 13;
            if (costumeNumber > 12)
                frameY = 6;
            else
                frameY = 0;
        }
        public int Lives { get { return lives; } }
        /// <summary>
        /// The y of 500 is fixed; only x moves.
        /// </summary>
        public Vector2 Center { get { return new Vector2(xPosition, 500.0f); } }
        public int Score { get { return score; } }
        public void AddScore(int amount)
        {
            score += amount;
        }

        public override void CustomLoadContent() { }
        public override void CustomUpdate(GameTime gameTime)
        {
            // check to see if we have passed all the desired inputs
            if (Game1.CurrentLevel.CurrentDesiredInput != null)
            {
                // check for inputs
                if (inputTimer != 0) // if we havent failed/succeeded uet
                {
                    // A press counts only on the update where it goes from up to down, so holding
                    // a button gives one press.
                    if (Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A != ButtonState.Pressed)
                        buttonPressed(Buttons.A);
                    if (Game1.gps.Buttons.B == ButtonState.Pressed && Game1.pgps.Buttons.B != ButtonState.Pressed)
                        buttonPressed(Buttons.B);
                    if (Game1.gps.Buttons.X == ButtonState.Pressed && Game1.pgps.Buttons.X != ButtonState.Pressed)
                        buttonPressed(Buttons.X);
                    if (Game1.gps.Buttons.Y == ButtonState.Pressed && Game1.pgps.Buttons.Y != ButtonState.Pressed)
                        buttonPressed(Buttons.Y);
                    // && binds tighter than ||, so either the stick crossing past -0.75 since the
                    // last update or a fresh d-pad press counts. For example, X going from -0.5 to
                    // -0.8 fires once, and staying at -0.8 does not fire again.
                    if (Game1.gps.ThumbSticks.Left.X < -THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.X >= -THUMBSTICK_THRESHHOLD || Game1.gps.DPad.Left == ButtonState.Pressed && Game1.pgps.DPad.Left != ButtonState.Pressed) // Only update the input for left thumbstick/dpad
                        buttonPressed(Buttons.DPadLeft);
                    if (Game1.gps.ThumbSticks.Left.X > THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.X <= THUMBSTICK_THRESHHOLD || Game1.gps.DPad.Right == ButtonState.Pressed && Game1.pgps.DPad.Right != ButtonState.Pressed)// Only update the input for left thumbstick/dpad
                        buttonPressed(Buttons.DPadRight);
                    if (Game1.gps.ThumbSticks.Left.Y > THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.Y <= THUMBSTICK_THRESHHOLD || Game1.gps.DPad.Up == ButtonState.Pressed && Game1.pgps.DPad.Up != ButtonState.Pressed)// Only update the input for left thumbstick/dpad
                        buttonPressed(Buttons.DPadUp);
                    if (Game1.gps.ThumbSticks.Left.Y < -THUMBSTICK_THRESHHOLD && Game1.pgps.ThumbSticks.Left.Y >= -THUMBSTICK_THRESHHOLD || Game1.gps.DPad.Down == ButtonState.Pressed && Game1.pgps.DPad.Down != ButtonState.Pressed)// Only update the input for left thumbstick/dpad
                        buttonPressed(Buttons.DPadDown);

                    // Counts the two-button window down and clamps it at 0, so judgment happens on
                    // this same update.
                    if (inputTimer > 0)
                    {
                        inputTimer -= gameTime.ElapsedGameTime.Milliseconds;
                        if (inputTimer <= 0)
                            inputTimer = 0;
                    }
                }

                // Reached either right after a completing press or when the window expires. In the
                // expired case only the buttons gathered so far are compared.
                if (inputTimer == 0) // if we timed out waiting for a second input
                {
                    // check the current input matches the desired input
                    if (currentInput.IsEqualTo(Game1.CurrentLevel.CurrentDesiredInput))
                        success();
                    else
                        failure();
                }
            }

            // The failure cooldown counts down and clamps at 0, which allows failures again.
            if (failureTimer > 0)
            {
                failureTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (failureTimer <= 0)
                    failureTimer = 0;
            }

            // Do the lerp for controlling the movement along x
            xPosition = MathHelper.Lerp(xPosition, desiredXPosition, 0.05f);

            // Do the texture flicker animation
            if (Math.Abs(xPosition - desiredXPosition) > 16)
            {
                // While the guppy is more than 16 px from its target, frames advance every 62 ms
                // and wrap inside the costume's block. Frame 5 goes to -1 and then 0, and frame 11
                // goes to 5 and then 6.
                animTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (animTimer > (1000 / FPS))
                {
                    animTimer = 0;
                    if (frameY == 5)
                        frameY = -1;
                    if (frameY == 11)
                        frameY = 5;
                    frameY++;
                }
            }
            else
            {
                // Once settled, the guppy returns to the first frame of its block: 0 for the top
                // costumes and 6 for the lower ones.
                animTimer = 0;
                if (frameY < 6)
                    frameY = 0;
                else
                    frameY = 6;
            }

            // Scaling by 0.4 slows the kitteh loop. With 16 ms updates each adds 6 (6.4
            // truncated), so a frame change comes after 11 updates.
            kittehAnimTimer += (int)(gameTime.ElapsedGameTime.Milliseconds * 0.4f);
            if (kittehAnimTimer > (1000 / FPS))
            {
                kittehAnimTimer = 0;
                // Kitteh animation loops over frames 0 to 3.
                kittehFrameY++;
                if (kittehFrameY > 3)
                    kittehFrameY = 0;
            }

            // move kittehYPos
            kittehYVel += new Vector3(0.628f);
            // Each component gains 0.628 per update as gravity, and the speed is capped at 10
            // downward.
            if (kittehYVel.X > KITTEH_MAX_VEL)
                kittehYVel.X = KITTEH_MAX_VEL;
            if (kittehYVel.Y > KITTEH_MAX_VEL)
                kittehYVel.Y = KITTEH_MAX_VEL;
            if (kittehYVel.Z > KITTEH_MAX_VEL)
                kittehYVel.Z = KITTEH_MAX_VEL;
            kittehYPos += kittehYVel;
            // On reaching 0 the position is clamped and launched upward at full speed, so each
            // kitteh hops repeatedly.
            if (kittehYPos.X >= 0) // Bounce!
            {
                kittehYPos.X = 0;
                kittehYVel.X = -KITTEH_MAX_VEL;
            }
            if (kittehYPos.Y >= 0) // Bounce!
            {
                kittehYPos.Y = 0;
                kittehYVel.Y = -KITTEH_MAX_VEL;
            }
            if (kittehYPos.Z >= 0) // Bounce!
            {
                kittehYPos.Z = 0;
                kittehYVel.Z = -KITTEH_MAX_VEL;
            }

            // Check for pause
            if (Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start != ButtonState.Pressed)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
                // Sets the pause state as the current state's mini state.
                Game1.INSTANCE.CurrentState.SetMiniState(MiniGameState_Pause.GetInstance(Game1.INSTANCE));
            }
        }

        // Button Pressed
        private void buttonPressed(Buttons button)
        {
            // Maps the button to its slot in the eight-entry key array.
            int buttonIndex = InputKey.GetKeyIndexFromButton(button);
            // A button outside the desired input fails at once, even partway through a two-button
            // input.
            if (Game1.CurrentLevel.CurrentDesiredInput.Key[buttonIndex] == 1)
            {
                currentInput.Key[buttonIndex] = 1;
                // One-button inputs are judged on the same update. For two-button inputs the first
                // press opens a 150 ms window, and a second press while it is open closes it for
                // judging.
                if (Game1.CurrentLevel.CurrentDesiredInput.NumberOfDesiredInputs == 1)
                    inputTimer = 0;
                else if (Game1.CurrentLevel.CurrentDesiredInput.NumberOfDesiredInputs == 2)
                {
                    // A second press of the same button also closes the window, leaving only one
                    // key set.
                    if (inputTimer > 0)
                        inputTimer = 0;
                    else if (inputTimer < 0)
                        inputTimer = INPUT_WINDOW_MILSEC;
                }
            }
            else
            {
                failure();
            }
        }

        // Resets the current input key back to 0 and resets the input window timer
        private void resetInputKey()
        {
            // Eight zeros, one per key slot. Setting -1 returns the timer to its idle state.
            currentInput = new InputKey(0, 0, 0, 0, 0, 0, 0, 0);
            inputTimer = -1;
        }

        // Called when the player input correctly
        private void success()
        {
            // Move the guppy along
            Game1.CurrentLevel.CurrentNodeNumber++;
            // The pickup sound depends on which music track is playing.
            if (MIRIZOAudioEngine.GetInstance().CurrentMusic == "M_grave")
                MIRIZOAudioEngine.GetInstance().PlaySound("item_keyOfASharp");
            else
                MIRIZOAudioEngine.GetInstance().PlaySound("item_keyOfC");

            // Trigger the appropriate nodes to become active
            for (int i = 0; i <= Game1.CurrentLevel.CurrentNodeNumber; i++)
            {
                // Moves every still-waiting input up to the new current node to the Approaching
                // state.
                if (Game1.CurrentLevel.DesiredInputs[i] != null && Game1.CurrentLevel.DesiredInputs[i].State == InputKeyState.Waiting)
                    Game1.CurrentLevel.DesiredInputs[i].State = InputKeyState.Approaching;
            }

            // Sets the target the guppy lerps toward; the particles below spawn there rather than
            // at the guppy's current x.
            desiredXPosition = Game1.CurrentLevel.CurrentNodeNumber * Game1.SPACE_BETWEEN_NODES;

            // For example, on level 3 each success adds 10 × 3 = 30.
            score += KITTEH_MAX_VEL * Game1.LevelNumber;

            Game1.CurrentData.CareerTotal++;

            // In trial mode CareerTotal is pulled back to 140 each time it reaches 180.
            if (Guide.IsTrialMode)
                if (Game1.CurrentData.CareerTotal >= 180)
                    Game1.CurrentData.CareerTotal = 140;

            // Create the particles
            ParticleFactory.getInstance().MakeGenericParticle(new Vector2(desiredXPosition, Center.Y), Vector2.Zero, pickupSprites, new Rectangle(480, 261, 160, 160), 1, 1.025f, 192, 5, 0, 0, new Vector2(80, 80), 1, 0, false, 0, Color.White);
            Vector2 dir = Vector2.Zero;
            // i runs from 0 to 8, giving nine small particles that start 32 px out in random
            // directions with speeds from 4 to 11.
            for (int i = 0; i <= 8; i++)
            {
                dir = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(Game1.RandomNumber.Next(0, 360)));
                dir.Normalize();
                ParticleFactory.getInstance().MakeGenericParticle(new Vector2(desiredXPosition, Center.Y) + dir * 32, dir * Game1.RandomNumber.Next(4, 12), pickupSprites, new Rectangle(480, 441, 32, 32), 1, 0.9f, 192, 5, 0, 0, new Vector2(16, 16), 1, 0, false, 0, Color.White);
            }
            // Picks one of five 58-px-tall strips starting at y 508 and floats it upward.
            ParticleFactory.getInstance().MakeGenericParticle(new Vector2(desiredXPosition, Center.Y) - new Vector2(0, 32), new Vector2(0, -4), pickupSprites, new Rectangle(480, 508 + Game1.RandomNumber.Next(0, 5) * 58, 220, 58), 1, 1f, 255, 4, 0, 0.1f, new Vector2(110, 29), 1, 0, false, 0.25f, Color.White);

            // Reset input key
            resetInputKey();
        }

        // Called when the player input incorrectly
        private void failure()
        {
            // Several wrong presses on one update, or a bad judgment soon after, cost only one
            // life within 250 ms.
            if (failureTimer > 0) // if we are still in timeout
                return; // break out

            failureTimer = FAILURE_TIMEOUT;

            // The particle starts where the kitteh for the current life count is drawn, using the
            // same offset and bounce component as CustomDraw.
            if (Lives > 0) // If we do not have to end the game
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("kittyDie");
                Vector2 particlePos = Vector2.Zero;
                switch (Lives)
                {
                    case (1):
                        particlePos = new Vector2(190, -kittehYPos.X);
                        break;
                    case (2):
                        particlePos = new Vector2(280, -kittehYPos.Y);
                        break;
                    case (3):
                        particlePos = new Vector2(370, -kittehYPos.Z);
                        break;
                }
                ParticleFactory.getInstance().MakeGenericParticle(Center - particlePos, new Vector2(-3, -6), kittehSprites, new Rectangle(130, 0, 130, 120), 1, 1f, 255, 2, 0, -4f, new Vector2(65, 60), 1, 0, false, 2, Color.White);
            }

            // Lives go to -1 before gameOver, so from 3 lives the fourth failure ends the game.
            lives--;
            if (lives < 0)
            {
                // end the game
                gameOver();
            }

            // Clears partial input so the same node is attempted fresh.
            resetInputKey();
        }

        // Called when the player beats the level
        public void YouWin()
        {
            // Level completion is handled entirely by Game1.LevelClear.
            Game1.INSTANCE.LevelClear();
        }

        private void gameOver()
        {
            Game1.INSTANCE.GameOver();
        }

        public override void CustomDraw(SpriteBatch spriteBatch)
        {
            // Costume cells are 300×180 and drawn centred on Center.
            spriteBatch.Draw(guppyCostumes, Center, new Rectangle(frameX * 300, frameY * 180, 300, 180), Color.White, 0, new Vector2(150, 90), 1, SpriteEffects.None, 0);
            // One kitteh per remaining life, from the outermost inward. Each draws an animated
            // 130×120 frame at its bouncing height and a 130×45 piece from y 480 at a fixed 57 px
            // below Center.
            if (lives >= 3)
            {
                spriteBatch.Draw(kittehSprites, Center - new Vector2(370, -kittehYPos.Z), new Rectangle(0, kittehFrameY * 120, 130, 120), Color.White, 0, new Vector2(65, 60), 1.1f, SpriteEffects.None, 0);
                spriteBatch.Draw(kittehSprites, Center - new Vector2(370, -57), new Rectangle(0, 480, 130, 45), Color.White, 0, new Vector2(65, 22), 0.9f, SpriteEffects.None, 0);
            }
            if (lives >= 2)
            {
                spriteBatch.Draw(kittehSprites, Center - new Vector2(280, -kittehYPos.Y), new Rectangle(0, kittehFrameY * 120, 130, 120), Color.White, 0, new Vector2(65, 60), 1.1f, SpriteEffects.None, 0);
                spriteBatch.Draw(kittehSprites, Center - new Vector2(280, -57), new Rectangle(0, 480, 130, 45), Color.White, 0, new Vector2(65, 22), 0.9f, SpriteEffects.None, 0);
            }
            if (lives >= 1)
            {
                spriteBatch.Draw(kittehSprites, Center - new Vector2(190, -kittehYPos.X), new Rectangle(0, kittehFrameY * 120, 130, 120), Color.White, 0, new Vector2(65, 60), 1.1f, SpriteEffects.None, 0);
                spriteBatch.Draw(kittehSprites, Center - new Vector2(190, -57), new Rectangle(0, 480, 130, 45), Color.White, 0, new Vector2(65, 22), 0.9f, SpriteEffects.None, 0);
            }
        }
    }
}
