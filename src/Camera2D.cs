using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Guppy_Collects
{
	/// <summary>
	/// Simple camera class that that defines a 2D camera to allow for scrolling arround.
	/// </summary>
	public class Camera2D
	{
		//VARIABLE DECLARATION DUMPING GROUNDS

		public const float DEFAULT_ZOOM = 0.8f;
		private const float MIN_ZOOM = 0.35f;
		private const float MAX_ZOOM = 2f;

		private const int VIEW_AREA_PADDING_HOR = 192;
		private const int VIEW_AREA_PADDING_VER = 192;

		private Matrix transform; // Matrix Data


		private float backBufferWidth = 200f;
		private float backBufferHeight = 200f;
		private float rotation = 0f;

		//Zoom stuff.
		private float targetZoom   = DEFAULT_ZOOM;
		private float finalZoom    = 1f;

		//Target and Final Position
		private Vector2 targetPosition = Vector2.Zero;
		private Vector2 finalPosition  = Vector2.Zero;
		
		//The amount of zoom added due to a particular "Zoom Push"
		private float pushAmount = 0f;

		//Any positoin/zoom overrides we want to preform
		//Used for things like frydisks
		private Vector2 overridePosition = Vector2.Zero;
		private float overrideZoom = 1f;
		private float overrideLerp = 0f;
		private float overrideROCin = 0.05f, overrideROCout = 0.05f; //how fast we zoom in and out. 0.05f to fade in 1 second.

		private bool overridden = false;

		//The direction the camera will shake towards before it's intensity is lowered to 0
		private Vector2 shakeDirection   = Vector2.Zero,
		//The final direction to offset the camera's view by when shaking
						shakeOffset      = Vector2.Zero;
		//The intensity of the shaking (out of 1), gets multiplied by the final zoom.
		private float   shakeIntensity   = 0.0f;
		//The intensity downgrade factor of the shaking.  Should be within range 0.01f -> 0.99f
		private float shakeDegredation   = 0.95f;

		private System.Random randomNumber = new System.Random();

		//The view area of the camera, everything IN this area should be rendered.
		//Anything oustie of it can be virtually ignored
		private Rectangle viewArea = new Rectangle();
		public Rectangle ViewArea { get { return viewArea; } }
		
		public int HorizontalPadding { get { return VIEW_AREA_PADDING_HOR; } }
		public int VerticalPadding { get { return VIEW_AREA_PADDING_VER; } }

		//
		//START CONSTRUCTORS
		//

		/// <summary>
		/// Constructor for the Camera2D class
		/// </summary>
		/// <param name="backBufferWidth">width of back buffer ( if not known currently, set to 0)</param>
		/// <param name="backBufferHeight">height of backbuffer (if not known currently, set to 0)</param>
		public Camera2D(float backBufferWidth, float backBufferHeight)
		{
			this.backBufferWidth = backBufferWidth;
			this.backBufferHeight = backBufferHeight;
		}
		
		//
		//END CONSTRUCTORS
		//

		//
		//START PROPERTIES
		//

		public float Zoom
		{
			get { return targetZoom; }
			// Clamped to 0.35..2; Snap assigns targetZoom directly and bypasses this clamp.
			set { targetZoom = value; if (targetZoom < MIN_ZOOM) targetZoom = MIN_ZOOM; if (targetZoom > MAX_ZOOM) targetZoom = MAX_ZOOM; }
		}

		public float Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public Vector2 Position
		{
			get { return targetPosition; }
			set { targetPosition = value; }
		}

		public Vector2 FinalPosition
		{
			get { return finalPosition; }
		}
		//
		//END PROPERTIES
		//
		//
		// START METHODS
		//

		public Matrix getTransformation()
		{
			transform = //For the way we WANT it to be drawn, we need to take it apart into sections and work outwards from there. :) 
						// (This is read in reverse order)

					// Step 3: translate it by the target x/y position so that the center of the camera is in the middle of the world.
					Matrix.CreateTranslation(new Vector3(-(int)finalPosition.X, -(int)finalPosition.Y, 0)) *
					// Step 2: scale our singular matrix by the zoomLevel so that it's zoomed in/out by the correct ammount.
					Matrix.CreateScale(new Vector3(finalZoom, finalZoom, 0)) *
					// Step 1: translate our singular matrix by the camera's rotation. shouldn't need to worry too much bout this.
					//(other then Creating a matrix with this option may cripple framerate. go lower on the order)
					Matrix.CreateRotationZ(Rotation) *
					// 'Backbuffer' Translation Step:
					//   After all of our manipulation is done, translate it by half the resolution of the back buffer (usually the screen)
					//   so that the camera being on the center of the world puts it right in the middle of the screen
					Matrix.CreateTranslation(new Vector3(backBufferWidth / 2.0f, backBufferHeight / 2.0f, 0)) *
					// Shake effect
					Matrix.CreateTranslation(new Vector3((int)shakeOffset.X, (int)shakeOffset.Y, 0));
			//so yeah, read things in oder from the bottom up, 3 -> 2 -> 1.
			//The reason this is add/subbed ORDER-WISE is because each step 'undos' the previous so that the contextual variable returns to it's original state.
			return transform; //THIS IS THE OUTPUT!
		}

		/// <summary>
		/// 'Snaps' the camera to the position provided (Will not initiate a LERP)
		/// </summary>
		public void Snap(Vector2 snapPosition)
		{
		    targetPosition = snapPosition;
			finalPosition = snapPosition;
			// The parameterless update is used so a follow target does not overwrite the snapped
			// position; the zoom overload instead passes the player centre.
			customUpdate();
		}

		/// <summary>
		/// 'Snaps' the camera to the position and zoom provided (Will not initiate a LERP)
		/// </summary>
		public void Snap(Vector2 snapPosition, float snapZoom)
		{
			targetPosition = snapPosition;
			finalPosition = snapPosition;
			targetZoom = snapZoom;
			finalZoom = snapZoom;
			customUpdate(Game1.Player.Center);
		}

		public void Shake(Vector2 shakeDirection, float shakeIntensity)
		{
			Shake(shakeDirection, shakeIntensity, 0.95f);
		}

		public void Shake(Vector2 shakeDirection, float shakeIntensity, float shakeDegredation)
		{
			// A weaker shake never replaces a stronger one still running. The stored intensity flips
			// sign each update, so its size is compared.
			if (shakeIntensity > Math.Abs(this.shakeIntensity))
			{
				this.shakeDirection = shakeDirection;
				this.shakeIntensity = shakeIntensity;
				// Degradation outside 0 up to but not including 1 falls back to 0.95, so the shake
				// always decays.
				if (shakeDegredation < 0 || shakeDegredation >= 1.0f)
					shakeDegredation = 0.95f;
				this.shakeDegredation = shakeDegredation;
			}
		}

		public void Override(Vector2? overridePosition, float? overrideZoom)
		{
			Override(overridePosition, overrideZoom, 0.05f, 0.05f);
		}

		public void Override(Vector2? overridePosition, float? overrideZoom, float overrideROCin, float overrideROCout)
		{
			this.overrideROCin = overrideROCin;
			this.overrideROCout = overrideROCout;
			if (!overridePosition.HasValue)
				this.overridePosition = targetPosition;
			else
				this.overridePosition = overridePosition.Value;
			if (!overrideZoom.HasValue)
				this.overrideZoom = targetZoom;
			else
			{
				if (overrideZoom < MIN_ZOOM)
					overrideZoom = MIN_ZOOM;
				if (overrideZoom > MAX_ZOOM)
					overrideZoom = MAX_ZOOM;
				this.overrideZoom = overrideZoom.Value;
			}
			overridden = true;
			// When no override blend is in progress, the base position is frozen at the current
			// view so the blend starts from where the camera is.
			if (overrideLerp <= 0)
				targetPosition = finalPosition;
		}

		
		/// <summary>
		/// Updates Camera instance (Lerps its zoom and position to where the variables say it should be over time)
		/// </summary>
		public void customUpdate(Vector2 targetPosition)
		{
			// An active override locks the follow target for this frame.
			if (!overridden)
				this.targetPosition = targetPosition;
			customUpdate();
		}

		public void customUpdate()
		{
			if (overridden)
			{
				finalPosition = Vector2.Lerp(targetPosition, overridePosition, overrideLerp);
				finalZoom = MathHelper.Lerp(targetZoom + pushAmount, overrideZoom + pushAmount, overrideLerp);
				if (overrideLerp < 1.0f)
				{
					// With the default 0.05 rate the blend reaches 1 in 20 updates, about a third
					// of a second at 60 updates per second.
					overrideLerp += overrideROCin;
					if (overrideLerp >= 1)
						overrideLerp = 1;
				}
			}
			else if (overrideLerp > 0)
			{
				finalPosition = Vector2.Lerp(targetPosition, overridePosition, overrideLerp);
				finalZoom = MathHelper.Lerp(targetZoom + pushAmount, overrideZoom + pushAmount, overrideLerp);
				if (overrideLerp > 0)
				{
					overrideLerp -= overrideROCout;
					if (overrideLerp <= 0)
						overrideLerp = 0;
				}
			}
			else
			{
				// Eases 7.5% of the remaining distance per update, so the camera trails the target
				// and never quite reaches it.
				finalPosition = Vector2.Lerp(finalPosition, targetPosition, 0.075f);
				finalZoom = targetZoom + pushAmount;
			}
			
			//Shaking
			if (Math.Abs(shakeIntensity) > 0)
			{
				shakeOffset = shakeDirection;
				if (shakeOffset != Vector2.Zero)
					shakeOffset.Normalize();
				else
				{
					shakeOffset.X += (float)(randomNumber.NextDouble() - 0.5);
					shakeOffset.Y += (float)(randomNumber.NextDouble() - 0.5);
				}
				shakeOffset *= shakeIntensity * finalZoom;
				// The sign flips each update so the offset swings back and forth; e.g. 1, -0.95,
				// 0.9025 and so on until the magnitude drops to 0.01.
				shakeIntensity *= -shakeDegredation;
				if (Math.Abs(shakeIntensity) <= 0.01f)
					shakeIntensity = 0;
			}

			//Set view area variables
			viewArea.X = (int)(finalPosition.X - ((backBufferWidth / 2 + VIEW_AREA_PADDING_HOR) / finalZoom));
			viewArea.Y = (int)(finalPosition.Y - ((backBufferHeight / 2 + VIEW_AREA_PADDING_VER) / finalZoom));
			viewArea.Width = (int)((backBufferWidth + (VIEW_AREA_PADDING_HOR * 2)) / finalZoom);
			viewArea.Height = (int)((backBufferHeight + (VIEW_AREA_PADDING_VER * 2)) / finalZoom);

            // Overrides last only one update, so callers must call Override every frame to hold
            // it; afterwards the blend eases back out.
            overridden = false;
		}

		public void Reset()
		{
			overridden = false;
			overrideLerp = 0;
		}
		//
		//END METHODS
		//
	}
}
