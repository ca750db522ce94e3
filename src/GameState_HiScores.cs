/*
 * Shows the five stored high scores over a scrolling sky and ground, with a costumed guppy walking
 * across the screen, and returns to the main menu on any newly pressed face button, Start or Back.
 * The one instance is reached through GetInstance. Reset restarts the music and animation and
 * clears NewRecord, so a caller that wants a rank highlighted must set NewRecord after Reset.
 * customUpdate advances every scroll position and the walk animation each call. customDraw reads
 * those positions and Game1.CurrentData to draw the screen back to front.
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
    public class GameState_HiScores : GameState
    {
        /// <summary>
        /// Created on the first GetInstance call; later calls return the same object and ignore
        /// their game argument.
        /// </summary>
        private static GameState_HiScores instance = null;
        public static GameState_HiScores GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_HiScores(game);
            return instance;
        }

        Texture2D menuSprites;
        SpriteFont hudFont;
        Texture2D sky, clouds, ground, guppz;

        int groundX;
        int cloud1X, cloud2X, cloud3X;
        int guppzAnimX, guppzFrame, guppzTimer, guppzCostume;
        /// <summary>
        /// Row index 0 to 4 that gets the new-record badge in customDraw; -1 or any other value
        /// draws no badge.
        /// </summary>
        public int NewRecord = -1;

        private GameState_HiScores(Game1 game)
            : base(game)
        { }

        /// <summary>
        /// Puts the guppy 300 px off the left edge with costume 6 and frame 0, and scatters the
        /// three clouds at random x positions in 0 to 1279.
        /// </summary>
        public override void Reset()
        {
            MIRIZOAudioEngine.GetInstance().PlayMusic("M_patch");
            groundX = 0;
            guppzAnimX = -300;
            guppzTimer = 0;
            guppzFrame = 0;
            guppzCostume = 6;
            cloud1X = Game1.RandomNumber.Next(0, 1280);
            cloud2X = Game1.RandomNumber.Next(0, 1280);
            cloud3X = Game1.RandomNumber.Next(0, 1280);
            NewRecord = -1;
            base.Reset();
        }

        /// <summary>
        /// Draws random indices 0 to 25 until one whose Game1.CurrentData.Costumes entry is true,
        /// so at least one of those 26 entries must be true or the loop never ends.
        /// </summary>
        private void randomCostume()
        {
            guppzCostume = -1;
            while (guppzCostume < 0 || guppzCostume > 25)
            {
                guppzCostume = Game1.RandomNumber.Next(0, 26);
                // A locked costume sets the index back to -1, which fails the range check and
                // forces another draw.
                if (!Game1.CurrentData.Costumes[guppzCostume]) guppzCostume = -1;
            }
        }

        public override void customLoadContent()
        {
            hudFont = Game1.INSTANCE.Content.Load<SpriteFont>(@"Sprites/Pickups/gameFont");
            menuSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
            sky = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuBG");
            clouds = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuClouds");
            ground = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuMG");
            guppz = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
        }


        /// <summary>
        /// Movement is a fixed number of pixels per call, not scaled by elapsed time; only the
        /// guppy's frame rate uses gameTime.
        /// </summary>
        public override void customUpdate(GameTime gameTime)
        {
            groundX -= 5;
            // The ground is drawn twice, 1280 px apart, so jumping from -1280 back to 0 gives the
            // same picture and the scroll looks endless.
            if (groundX <= -1280) groundX = 0;
            cloud1X -= 2;
            if (cloud1X < -500) cloud1X = 1800;
            cloud2X -= 3;
            if (cloud2X < -500) cloud2X = 1800;
            cloud3X -= 4;
            if (cloud3X < -500) cloud3X = 1800;
            guppzTimer += gameTime.ElapsedGameTime.Milliseconds;
            // Once more than 62 ms have built up the frame advances through 0 to 5 and the timer
            // restarts at 0, dropping any extra milliseconds.
            if (guppzTimer > 62)
            {
                guppzFrame++;
                if (guppzFrame > 5) guppzFrame = 0;
                guppzTimer = 0;
            }
            guppzAnimX += 4;
            // Starting at -300 and moving 4 px per call, the guppy passes 1300 on the 401st call,
            // then re-enters from the left in a new unlocked costume.
            if (guppzAnimX > 1300)
            {
                randomCostume();
                guppzAnimX = -300;
            }
            // A button counts only when Game1.gps shows it pressed and Game1.pgps shows it
            // released; any one of the six is enough.
            if (Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A == ButtonState.Released ||
                Game1.gps.Buttons.B == ButtonState.Pressed && Game1.pgps.Buttons.B == ButtonState.Released ||
                Game1.gps.Buttons.X == ButtonState.Pressed && Game1.pgps.Buttons.X == ButtonState.Released ||
                Game1.gps.Buttons.Y == ButtonState.Pressed && Game1.pgps.Buttons.Y == ButtonState.Released ||
                Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start == ButtonState.Released ||
                Game1.gps.Buttons.Back == ButtonState.Pressed && Game1.pgps.Buttons.Back == ButtonState.Released)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
                game.ChangeGameState(GameState_MainMenu.GetInstance(game));
            }
        }


        public override void customDraw(SpriteBatch spriteBatch)
        {
            Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            spriteBatch.Draw(sky, Vector2.Zero, Color.White);
            // Each cloud uses its own 420-px-wide column of the cloud sheet, and Game1.AnimFrame
            // picks the 280-px-tall row.
            spriteBatch.Draw(clouds, new Vector2(cloud1X, -50.0f), new Rectangle(0, Game1.AnimFrame * 280, 420, 280), Color.White);
            spriteBatch.Draw(clouds, new Vector2(cloud2X, 200.0f), new Rectangle(420, Game1.AnimFrame * 280, 420, 280), Color.White);
            spriteBatch.Draw(clouds, new Vector2(cloud3X, 100.0f), new Rectangle(840, Game1.AnimFrame * 280, 420, 280), Color.White);
            spriteBatch.Draw(ground, new Vector2(groundX, 270.0f), Color.White);
            spriteBatch.Draw(ground, new Vector2(groundX + 1280, 270.0f), Color.White);
            // The costume sheet has 13 columns of 300 px, and each costume stacks its 6 frames of
            // 180 px into a 1080-px block; costume 20 at frame 2 gives px 7, py 1 and source
            // (2100, 1440).
            int px = guppzCostume % 13, py = guppzCostume / 13;
            spriteBatch.Draw(guppz, new Vector2(guppzAnimX, 425.0f), new Rectangle(px * 300, py * 1080 + 180 * guppzFrame, 300, 180), Color.White);
            // The origin (256, 40) is the centre of the 512x80 title, so it is centred on x 640
            // and doubled in size around that point.
            spriteBatch.Draw(menuSprites, new Vector2(640.0f, 150.0f), new Rectangle(512, 1200 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 2.0f, SpriteEffects.None, 0.0f);
            // Game1.Empty is stretched over a 380x380 box and tinted black at alpha 128 to sit
            // behind the score list.
            spriteBatch.Draw(Game1.Empty, new Rectangle(450, 230, 380, 380), new Color(0, 0, 0, 128));
            // Rows sit 70 px apart from y 280, so HighScores needs at least five entries.
            game.DrawStringCentered(hudFont, "1: " + Game1.CurrentData.HighScores[0].ToString(), new Vector2(640.0f, 280.0f), Color.White);
            game.DrawStringCentered(hudFont, "2: " + Game1.CurrentData.HighScores[1].ToString(), new Vector2(640.0f, 350.0f), Color.White);
            game.DrawStringCentered(hudFont, "3: " + Game1.CurrentData.HighScores[2].ToString(), new Vector2(640.0f, 420.0f), Color.White);
            game.DrawStringCentered(hudFont, "4: " + Game1.CurrentData.HighScores[3].ToString(), new Vector2(640.0f, 490.0f), Color.White);
            game.DrawStringCentered(hudFont, "5: " + Game1.CurrentData.HighScores[4].ToString(), new Vector2(640.0f, 560.0f), Color.White);

            // Each badge sits 35 px above its score row (280 becomes 245, 350 becomes 315) and is
            // drawn at 0.75 scale.
            if (NewRecord == 0) spriteBatch.Draw(menuSprites, new Vector2(640.0f, 245.0f), new Rectangle(1536, 960 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);
            else if (NewRecord == 1) spriteBatch.Draw(menuSprites, new Vector2(640.0f, 315.0f), new Rectangle(1536, 960 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);
            else if (NewRecord == 2) spriteBatch.Draw(menuSprites, new Vector2(640.0f, 385.0f), new Rectangle(1536, 960 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);
            else if (NewRecord == 3) spriteBatch.Draw(menuSprites, new Vector2(640.0f, 455.0f), new Rectangle(1536, 960 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);
            else if (NewRecord == 4) spriteBatch.Draw(menuSprites, new Vector2(640.0f, 525.0f), new Rectangle(1536, 960 + Game1.AnimFrame * 80, 512, 80), Color.White, 0.0f, new Vector2(256, 40), 0.75f, SpriteEffects.None, 0.0f);

            spriteBatch.End();
        }
    }
}
