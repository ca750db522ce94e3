/*
 * Moves a pooled sprite by fixed steps and fades it until it dies. setParameters revives it with
 * new motion and looks, Teleport places it, customUpdate advances it one step and customDraw
 * paints it at its current alpha. Drift, fall, growth, turn and fade are applied once per call,
 * and only age uses the elapsed time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Guppy_Collects
{
	/// <summary>
	/// One pooled sprite that ParticleFactory hands out: it drifts, falls, scales, turns and fades
	/// every update until it is invisible or its time is up.
	/// </summary>
	public class Particle
	{
		private Game1 game;
		private Texture2D texture;
		private Rectangle sourceRectangle;
		private Vector2 position, velocity, origin;
		private float scale, scaleFactor, rotation, rotationSpeed, weight;
		private byte alpha, fadeSpeed;
		private int maxFrame;
		private float age;
		private Color color;
		private bool alive = false;

		public Particle(Game1 game)
		{
			this.game = game;
		}

		public bool Alive { get { return alive; } }
		public Vector2 Position { get { return position; } }
		public int Width { get { return sourceRectangle.Width; } }
		public int Height { get { return sourceRectangle.Height; } }

		public void setParameters(Rectangle sourceRectangle,
			float initScale, float scaleFactor,
			byte initAlpha, byte fadeSpeed,
			float initRot, float rotationSpeed, Vector2 origin,
			int FPS, int maxFrame, bool oneShot, float weight,
			Vector2 velocity, Color color, Texture2D texture)
		{
			this.sourceRectangle = sourceRectangle;
			this.scale = initScale;
			this.scaleFactor = scaleFactor;
			this.alpha = initAlpha;
			this.fadeSpeed = fadeSpeed;
			this.rotation = initRot;
			this.rotationSpeed = rotationSpeed;
			this.origin = origin;
			this.maxFrame = maxFrame;
			this.weight = weight;
			this.velocity = velocity;
			this.color = color;
			this.texture = texture;
			// Position is not reset here, so a reused particle keeps its last spot until Teleport
			// moves it.
			age = 0;
			alive = true;
		}

		public void Teleport(Vector2 position)
		{
			this.position = position;
		}

		public void customUpdate(float elapsedTimeMilliseconds)
		{
			position += velocity;
			velocity.Y += weight;
			scale *= scaleFactor;
			rotation += rotationSpeed;
			// maxFrame is in seconds, and 0 means the particle lives until it has faded out.
			age += elapsedTimeMilliseconds;
			// Comparing alpha with fadeSpeed before subtracting keeps the byte from wrapping.
			// Alpha 10 with fadeSpeed 4 goes 6, then 2, and then the particle dies instead of
			// wrapping to 254.
			if (alpha <= fadeSpeed || (maxFrame > 0 && age >= maxFrame * 1000))
			{
				alpha = 0;
				alive = false;
			}
			else
				alpha -= fadeSpeed;
		}

		public void customDraw(SpriteBatch spriteBatch)
		{
			spriteBatch.Draw(texture, position, sourceRectangle, new Color(color.R, color.G, color.B, alpha), rotation, origin, scale, SpriteEffects.None, 0);
		}
	}
}
