using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Guppy_Collects
{
	public class ParticleFactory
	{
		private static ParticleFactory instance = null;

		/// <summary>
		/// The pool only grows; dead particles stay in the list and are reused rather than removed.
		/// </summary>
		private static List<Particle> particles = new List<Particle>();
		private static Game1 game;

		//
		//START SINGLETON FUNCTIONS
		//
		public static ParticleFactory getInstance(Game1 game)
		{
			// The game passed on the first call is kept; later calls ignore their argument.
			if (instance == null)
			{
				ParticleFactory.game = game;
				instance = new ParticleFactory();
			}
			return instance;
		}

		public static ParticleFactory getInstance()
		{
			// Returns null until the overload taking a game has been called once.
			return instance;
		}
		
		private ParticleFactory() { }

		public static void ClearParticles()
		{
			particles.Clear();
		}

		public static List<Particle> Particles { get { return particles; } }

		public static List<Particle> GetActiveParticles()
		{
			List<Particle> result = new List<Particle>();
			foreach (Particle p in particles)
			{
				if (p.Alive)
					result.Add(p);
			}
			return result;
		}

		public static List<Particle> GetActiveParticlesInView()
		{
			List<Particle> result = new List<Particle>();
			foreach (Particle p in particles)
			{
				if (p.Alive)
				{
					// The rectangle uses the particle's position as its top-left corner and its
					// Width and Height, with no scale applied.
					if (Game1.Camera.ViewArea.Intersects(
						   new Rectangle((int)p.Position.X, 
						   (int)p.Position.Y, 
						   p.Width,
						   p.Height)))
					{
						result.Add(p);
					}
				}
			}
			return result;
		}

		//
		//END SINGLETON FUNCTIONS
		//
		
		/// <summary>
		/// Finds a sleeping particle to use in MakeParticle()
		/// </summary>
		/// <returns>First sleeping particle in particleList | NULL</returns>
		private Particle getParticle()
		{
			// Linear search, so spawning cost grows with the pool size.
			foreach (Particle p in particles)
			{
				if (!p.Alive)
				{
					return p;
				}
			}
			return null;

		}
		
		/// <summary>
		/// Call this and it'll create a particle somewhere into the particles list and set it to its desired params:
		/// </summary>
		/// <param name="position">The world position of the upper-left hand corner of the sprite</param>
		/// <param name="velocity">px/s velocity for the object</param>
		/// <param name="texture">Texture2D sprite sheet (from Content)</param>
		/// <param name="sourceRectangle">source rectangle for width/height</param>
		/// <param name="initScale"> 1.0f = 100%, 2.0f = 200% etc.</param>
		/// <param name="scaleFactor">should be negative.  larger value = faster fade</param>
		/// <param name="initAlpha">255 = 100% opaque, 0 = translucent</param>
		/// <param name="fadeSpeed">larger value = faster fade</param>
		/// <param name="initRot">in radians, 0 means no initial rotation</param>
		/// <param name="rotationSpeed">in radians, make positive for clockwise</param>
		/// <param name="origin">point offset [from the top left] where the particle should rotate around.  Takes the origin off the sprite and puts it elsewhere.
		/// with the origin in the middle of the sprite, particles should rotate about their centre.
		/// </param>
		/// <param name="FPS">lower FPS means faster animation</param>
		/// <param name="maxFrame">longest the particle goes on for in seconds. 0 = forever.</param>
		/// <param name="oneShot">if set to true, the particle will die after one spritesheet loop complete.</param>
		/// <param name="weight">gravity</param>
		/// <param name="color">the colour of the sprite! (multiplied)</param>
		public void MakeGenericParticle(Vector2 position, Vector2 velocity, Texture2D texture,
			Rectangle sourceRectangle,
			float initScale, float scaleFactor,
			byte initAlpha, byte fadeSpeed,
			float initRot, float rotationSpeed, Vector2 origin,
			int FPS, int maxFrame, bool oneShot, float weight, Color color)
		{
			//No sleeping particle in the list, so add a new one.
			Particle p = getParticle();
			// Only when every pooled particle is alive does the pool grow.
			if (p == null)
			{
				p = new Particle(game);
				particles.Add(p);
			}
            //Always re-Initialize paricle data in to those values!
            p.setParameters(
                sourceRectangle,
                initScale, scaleFactor,
                initAlpha, fadeSpeed,
                initRot, rotationSpeed, origin,
                FPS, maxFrame, oneShot, weight,
                velocity, color, texture
                );
            // Position is set after the parameters, so the reused particle does not keep its old
            // location.
            p.Teleport(position);
        }
	}
}
