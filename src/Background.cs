using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Guppy_Collects
{
    /// <summary>
    /// Creates backgrounds that can scroll vertically and/or horizontally.
    /// </summary>
    public class Background
    {
        /// <summary>
        /// Used as one tile repeated on the axes chosen by the tiling setting.
        /// </summary>
        private Texture2D backgroundImage;

        private Vector2 position = Vector2.Zero;
        private int scrollSpeed = 1;
        private Vector2 offset = Vector2.Zero;

        // Auto scrolling stuff
        private Vector2 autoScrollSpeed = Vector2.Zero;
        private Vector2 autoScrollOffset = Vector2.Zero;

        // The direction in which the background will be tiling
        private BGTileSettings bgTileSettings = BGTileSettings.Both;

        /// <summary>
        /// Constructor of the background that draws it and scrolls it in a specified direction 
        /// and with a specified speed.
        /// </summary>
        /// <param name="assetName">The asset to be used for the background texture.</param>
        /// <param name="position">The draw position of the background.</param>
        /// <param name="scrollSpeed">The scroll speed of the background. 50 is a good number.</param>
        /// <param name="autoScrollSpeed">The direction and speed of the automatic scroll.</param>
        /// <param name="bgTileSettings">The axes on which the background is tiled.</param>
        public Background(string assetName, Vector2 position, int scrollSpeed, Vector2 autoScrollSpeed, BGTileSettings bgTileSettings)
        {
            // Load the content
            customLoadContent(assetName);
            // Start the background one image size up and to the left
            this.position = new Vector2(-backgroundImage.Width, -backgroundImage.Height);
            // Add the given position offset
            this.position += position;
            // Save the scrollspeed for use in the update automatically based on the camera's movement
            this.scrollSpeed = scrollSpeed;
            // Save the autoscroll speed and direction so that the program knows how/if to scroll automatically
            this.autoScrollSpeed = autoScrollSpeed;
            // Determines horizontal and vertical tiling of the background
            this.bgTileSettings = bgTileSettings;
        }

        /// <summary>
        /// Takes effect on the next update; the accumulated auto-scroll offset is kept.
        /// </summary>
        public void ChangeAutoScrollSpeed(Vector2 autoScrollSpeed)
        {
            this.autoScrollSpeed = autoScrollSpeed;
        }

        /// <summary>
        /// Loads the content of the background given the name of the background image's asset.
        /// </summary>
        /// <param name="assetName">The name of the background's asset.</param>
        public void customLoadContent(string assetName)
        {
            this.backgroundImage = Game1.INSTANCE.Content.Load<Texture2D>(assetName);
        }

        /// <summary>
        /// Updates the background each gameloop. Will factor the speed the camera moves and
        /// scroll speed.
        /// </summary>
        /// <param name="elapsedTimeMilliseconds">Millisecond difference between each "frame"</param>
        public void customUpdate(float elapsedTimeMilliseconds)
        {
            // If the scrollspeed is tied to the camera, factor this into how fast the background moves
            if (scrollSpeed != 0)
                offset = Game1.Camera.FinalPosition / -scrollSpeed;
            // Else, offset the background by half its size
            else
                offset = new Vector2(backgroundImage.Width / 2, backgroundImage.Height / 2);

            // Auto-scroll offset is kept within one image size so it never grows without bound; a
            // step bigger than the image is only reduced once per update.
            if (autoScrollSpeed != Vector2.Zero)
            {
                autoScrollOffset += autoScrollSpeed;

                if (autoScrollOffset.X > backgroundImage.Width)
                    autoScrollOffset.X -= backgroundImage.Width;
                else if (autoScrollOffset.X < 0)
                    autoScrollOffset.X += backgroundImage.Width;

                if (autoScrollOffset.Y > backgroundImage.Height)
                    autoScrollOffset.Y -= backgroundImage.Height;
                else if (autoScrollOffset.Y < 0)
                    autoScrollOffset.Y += backgroundImage.Height;

                offset += autoScrollOffset;
            }

            // If the background is scrolling on the horizontal axis
            if (bgTileSettings == BGTileSettings.Horizontal || bgTileSettings == BGTileSettings.Both)
            {
                // Removes whole image widths so the offset stays near one tile. With width 512,
                // 1300 becomes 276. Negative values only gain whole widths, so -700 becomes -188,
                // which stays in range because drawing adds a spare tile each side.
                if (offset.X > this.backgroundImage.Width)
                    offset.X -= this.backgroundImage.Width * (int)(offset.X/this.backgroundImage.Width);
                else if (offset.X < 0)
                    offset.X += this.backgroundImage.Width * (int)((-offset.X)/this.backgroundImage.Width);
            }

            // If the background is scrolling in the vertical axis
            if (bgTileSettings == BGTileSettings.Vertical || bgTileSettings == BGTileSettings.Both)
            {
                if (offset.Y > this.backgroundImage.Height)
                    offset.Y -= this.backgroundImage.Height*(int)(offset.Y/this.backgroundImage.Height);
                else if (offset.Y < 0)
                    offset.Y += this.backgroundImage.Height*(int)((-offset.Y)/this.backgroundImage.Height);
            }
        }

        /// <summary>
        /// Draws the background given the sprite of the background based on the view area of the camera.
        /// Will draw how many sprites in the specified directions necessary to fill the camera's view.
        /// </summary>
        /// <param name="spriteBatch">The spritebatch the draw method uses to draw.</param>
        public void customDraw(SpriteBatch spriteBatch)
        {
            // Default values

            int horizontalCount = 0;
            int verticalCount = 0;

            int horizontalExtra = 0;
            int verticalExtra = 0;

            // If the background is scrolling horizontally
            if (bgTileSettings == BGTileSettings.Horizontal || bgTileSettings == BGTileSettings.Both)
            {
                horizontalExtra = 1;
                // Tiles needed on each side of centre to cover half the padded view, plus one;
                // e.g. width 1280, padding 0, image 512 gives 1280/512/2 + 1 = 2.
                horizontalCount = (Game1.Camera.ViewArea.Width - Game1.Camera.HorizontalPadding) / (backgroundImage.Width) / 2 + 1;
            }
            // If the background is scrolling vertically
            if (bgTileSettings == BGTileSettings.Vertical || bgTileSettings == BGTileSettings.Both)
            {
                verticalExtra = 1;
                verticalCount = (Game1.Camera.ViewArea.Height - Game1.Camera.VerticalPadding) / (backgroundImage.Height) / 2 + 1;
            }

            // With both axes set, the grid is (2*(count+extra)+1) squared; an axis without tiling
            // draws a single row or column.
            for (int i = -horizontalCount - horizontalExtra; i <= horizontalCount + horizontalExtra; i++)
                for (int j = -verticalCount - verticalExtra; j <= verticalCount + verticalExtra; j++)
                    spriteBatch.Draw(
                      backgroundImage,
                      Game1.Camera.FinalPosition + this.offset + new Vector2(i * backgroundImage.Width, j * backgroundImage.Height) + this.position,
                      Color.White);
        }

    }
}
