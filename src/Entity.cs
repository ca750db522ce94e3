using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Guppy_Collects
{
    // Base of every object that loads, updates and draws itself
    public abstract class Entity
    {
        public abstract void CustomLoadContent();
        public abstract void CustomUpdate(GameTime gameTime);
        public abstract void CustomDraw(SpriteBatch spriteBatch);
    }
}
