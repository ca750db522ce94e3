using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Guppy_Collects
{
    /// <summary>
    /// One run of pickups for the current level number, difficulty and theme, with its timer and
    /// its two background layers.
    /// </summary>
    public class Level
    {
        private InputKey[] desiredInputs;
        private int currentNodeNumber = 0;
        private int timer;
        private bool finished = false;

        private Background farLayer;
        private Background nearLayer;

        public Level()
        {
            timer = (int)Game1.TIMER_LENGTH;

            // Slot 0 is the node the guppy starts on, so pickup i sits i nodes along the track.
            desiredInputs = new InputKey[11 + Game1.LevelNumber];
            for (int i = 1; i < desiredInputs.Length; i++)
            {
                desiredInputs[i] = makeInput();
                desiredInputs[i].Center = new Vector2(i * Game1.SPACE_BETWEEN_NODES, Game1.Player.Center.Y);
            }

            string theme = "junk";
            switch (Game1.LevelType)
            {
                case LevelType.Supermarket: theme = "food";
                    break;
                case LevelType.Graveyard: theme = "grave";
                    break;
                case LevelType.Snow: theme = "snow";
                    break;
            }
            farLayer = new Background("Sprites/Backgrounds/" + theme + "_bg", Vector2.Zero, 50, Vector2.Zero, BGTileSettings.Both);
            nearLayer = new Background("Sprites/Backgrounds/" + theme + "_mg", new Vector2(0, 720), 2, Vector2.Zero, BGTileSettings.Horizontal);
        }

        // Easy asks for one face button, Normal for one of all eight inputs, and Hard also asks
        // for two different inputs at once about one time in three.
        private InputKey makeInput()
        {
            int[] key = new int[8];
            int inputs = Game1.DifficultyLevel == DifficultyLevel.Easy ? 4 : 8;
            int first = Game1.RandomNumber.Next(0, inputs);
            key[first] = 1;
            if (Game1.DifficultyLevel == DifficultyLevel.Hard && Game1.RandomNumber.Next(0, 3) == 0)
                key[(first + Game1.RandomNumber.Next(1, 8)) % 8] = 1;
            return new InputKey(key[0], key[1], key[2], key[3], key[4], key[5], key[6], key[7]);
        }

        public InputKey[] DesiredInputs { get { return desiredInputs; } }

        public int CurrentNodeNumber
        {
            get { return currentNodeNumber; }
            set { currentNodeNumber = value; }
        }

        // The pickup the player has to answer next, or null once every pickup has been answered
        public InputKey CurrentDesiredInput
        {
            get
            {
                if (currentNodeNumber + 1 >= desiredInputs.Length)
                    return null;
                return desiredInputs[currentNodeNumber + 1];
            }
        }

        // Milliseconds left; what is left once every pickup is answered is the time bonus
        public int Timer { get { return timer; } }

        public void CustomUpdate(GameTime gameTime)
        {
            if (!finished && CurrentDesiredInput != null)
            {
                timer -= gameTime.ElapsedGameTime.Milliseconds;
                if (timer <= 0)
                {
                    timer = 0;
                    finished = true;
                    Game1.INSTANCE.GameOver();
                }
            }

            farLayer.customUpdate(gameTime.ElapsedGameTime.Milliseconds);
            nearLayer.customUpdate(gameTime.ElapsedGameTime.Milliseconds);
            for (int i = 1; i < desiredInputs.Length; i++)
                desiredInputs[i].CustomUpdate(gameTime);

            if (!finished && desiredInputs[desiredInputs.Length - 1].State == InputKeyState.Collected)
            {
                finished = true;
                Game1.Player.YouWin();
            }
        }

        public void CustomDraw(SpriteBatch spriteBatch)
        {
            farLayer.customDraw(spriteBatch);
            nearLayer.customDraw(spriteBatch);
            for (int i = 1; i < desiredInputs.Length; i++)
                desiredInputs[i].CustomDraw(spriteBatch);
        }
    }
}
