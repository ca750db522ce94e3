/*
 * Defines a base screen state and two screens built on it: the in-game play screen and the main
 * menu. A state loads its content when constructed, is then updated and drawn each frame through
 * customUpdate and customDraw, and can host a MiniGameState that replaces the normal update and
 * draws on top. Both screens are singletons made on the first GetInstance call; game arguments
 * passed on later calls are ignored. The menu compares current and previous gamepad states to step
 * a selection index, highlights that entry and runs its action.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Guppy_Collects
{
	public class GameState
	{
		public GameState(Game1 game)
		{
			this.game = game;
			// This is a virtual call, so a derived override runs here, before the derived
			// constructor's own body.
			customLoadContent();
		}

		public virtual void customLoadContent() {
			
		}
		public virtual void Reset() {
			SetMiniState(null);
		}
		
		public MiniGameState CurrentMiniState { get { return currentMiniState; } }
		/// <summary>
		/// Setting the state already current does nothing, so that state is not Reset again; a
		/// non-null newcomer is Reset before it takes over, and null returns control to the screen
		/// itself.
		/// </summary>
		public void SetMiniState(MiniGameState newMiniState) {
			if (newMiniState == currentMiniState)
				return;
			if (newMiniState != null)
				newMiniState.Reset();
			currentMiniState = newMiniState;
		}
		/// <summary>
		/// Empty by default; a screen overrides it for updates it needs while something else drives
		/// the frame.
		/// </summary>
		public virtual void minimalUpdate(GameTime gameTime) {}
		public virtual void customUpdate(GameTime gameTime) {
		}

		public virtual void customDraw(SpriteBatch spriteBatch) {		
		}
		
		protected Game1 game;
		private MiniGameState currentMiniState = null;

		protected string menuMusic = "Silence";
	}

	public class GameState_Playing : GameState
	{
		private static GameState_Playing instance = null;
		private Texture2D HUD;
		private SpriteFont hudFont;
		private SpriteFont bigFont;

		private GameState_Playing(Game1 game) : base(game) { }


		public static GameState_Playing GetInstance(Game1 game)
		{
			if (instance == null)
				instance = new GameState_Playing(game);
			return instance;
		}
		
		public override void Reset()
		{
			base.Reset();
		}

		public override void customLoadContent()
		{
			HUD = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Pickups/HUD");
			hudFont = Game1.INSTANCE.Content.Load<SpriteFont>("Sprites/Pickups/gameFont");
			bigFont = Game1.INSTANCE.Content.Load<SpriteFont>("Sprites/Pickups/bigFont");

			base.customLoadContent();
		}

		public override void minimalUpdate(GameTime gameTime)
		{
			// Keeps the camera and level moving without updating the player or particles; the
			// camera is aimed 200 px right of and 180 px above the player's centre.
			Game1.Camera.customUpdate(Game1.Player.Center + new Vector2(200, -180));
			Game1.CurrentLevel.CustomUpdate(gameTime);
		}

		public override void customUpdate(GameTime gameTime)
		{
			// While a mini state is active it alone is updated, so the player, level, particles
			// and camera all stay frozen.
			if (CurrentMiniState != null)
			{
				
				CurrentMiniState.customUpdate(gameTime);
			}
			else
			{
				foreach (Particle p in ParticleFactory.GetActiveParticles())
					p.customUpdate(gameTime.ElapsedGameTime.Milliseconds);
				// The camera is updated before the player moves, so it eases toward the position
				// from the previous frame.
				Game1.Camera.customUpdate(Game1.Player.Center + new Vector2(200, -180));
				Game1.Player.CustomUpdate(gameTime);
				Game1.CurrentLevel.CustomUpdate(gameTime);
			}
		}

		public override void customDraw(SpriteBatch spriteBatch)
		{
			//Draw Stuff 
			//using Game1.Camera.getTransformation() cripples pixelshaders, so we're
			//forced to use a second spritebatch after we're done drawing stuff that
			//would need the matrix so it doesn't draw the background oddly.
			//every sprite here is drawn at depth 0, so they are kept in the order drawn;
			//MonoGame's BackToFront sort would shuffle equal depths.
			spriteBatch.Begin(	SpriteSortMode.Deferred, 
								BlendState.NonPremultiplied, 
								SamplerState.PointClamp, 
								DepthStencilState.None, 
								RasterizerState.CullNone,
								null,
								Game1.Camera.getTransformation());

			// With deferred sorting the level, player and particles layer in call order, so
			// particles end up on top.
			Game1.CurrentLevel.CustomDraw(spriteBatch);
			Game1.Player.CustomDraw(spriteBatch);

			foreach (Particle p in ParticleFactory.GetActiveParticles())
				p.customDraw(spriteBatch);

			spriteBatch.End();
			
			//Draw HUD HERE
			spriteBatch.Begin();

			spriteBatch.Draw(HUD, Vector2.Zero, Color.White);

			//Display score
			spriteBatch.DrawString(hudFont, Game1.Player.Score.ToString(), new Vector2(300, 165), Color.White);

			//Display lives
			spriteBatch.DrawString(bigFont, Game1.Player.Lives.ToString(), new Vector2(250, 85), Color.White);

			//Display timer
			float timerWidth = ((Game1.CurrentLevel.Timer / Game1.TIMER_LENGTH) * 500);
			// The bar width follows the ratio of Timer to TIMER_LENGTH and reaches the full 500 px
			// when Timer equals TIMER_LENGTH.
			spriteBatch.Draw(Game1.Empty, new Rectangle(452, 93, (int)timerWidth, 46), new Color(138, 86, 192));

			// Drawn inside the screen-space HUD batch, so the mini state is unaffected by the
			// camera and appears above the HUD.
			if(CurrentMiniState != null)
				CurrentMiniState.customDraw(spriteBatch);
			spriteBatch.End();
		}
	}

	public class GameState_MainMenu : GameState
	{
		private GameState_MainMenu(Game1 game) : base(game) { }

		private const float MENU_THUMBSTICK_THRESHHOLD = 0.5f;
		private static GameState_MainMenu instance = null;
		private Texture2D menuSprites;
		private Texture2D sky;
		private Texture2D clouds;
		private Texture2D ground;
		private Texture2D guppz;
		private Texture2D logo;

		//These vars are for the main menu scrolling background stuff.
		private int groundX, cloud1X, cloud2X, cloud3X;
		private int guppzAnimX, guppzFrame, guppzTimer, guppzCostume;

		/// <summary>
		/// Only colorQuit takes the initializer; the other colours start at the default Color until
		/// Reset assigns them.
		/// </summary>
		private Color colorPurchase,
					  colorPlay,
					  colorHowTo, 
					  colorCostumes,
					  colorScores, 
					  colorQuit = Color.DarkGray;

		/// <summary>
		/// Likewise only scaleQuit starts at 1.0f; the other scales start at 0 until Reset sets
		/// them.
		/// </summary>
		private float scalePurchase,
					  scalePlay,
					  scaleHowTo, 
					  scaleCostumes, 
					  scaleScores, 
					  scaleQuit = 1.0f;

		/// <summary>
		/// Indices follow the draw order from the top: 0 purchase, 1 play, 2 how to play, 3
		/// costumes, 4 scores, 5 quit.
		/// </summary>
		private int itemSelected = 1;

		public static GameState_MainMenu GetInstance(Game1 game)
		{
			if (instance == null)
				instance = new GameState_MainMenu(game);
			return instance;
		}

		public override void Reset()
		{
			MIRIZOAudioEngine.GetInstance().PlayMusic("M_patch");
			ItemSelected = 1;

			scalePurchase = 1.0f;
			scalePlay = 1.5f;
			scaleHowTo = 1.0f;
			scaleCostumes = 1.0f;
			scaleScores = 1.0f;
			scaleQuit = 1.0f;

			colorPurchase = Color.DarkGray;
			colorPlay = Color.White;
			colorHowTo = Color.DarkGray;
			colorCostumes = Color.DarkGray;
			colorScores = Color.DarkGray;
			colorQuit = Color.DarkGray;

			//Reset Initial animation values
			groundX = 0;
			// Starts the guppy 300 px left of the screen, one sprite width, so it walks in from
			// off screen.
			guppzAnimX = 0 - 300;
			guppzTimer = 0;
			guppzFrame = 0;
			guppzCostume = 6;

			//Positional stuff.
			cloud1X = Game1.RandomNumber.Next(0, 1280);
			cloud2X = Game1.RandomNumber.Next(0, 1280);
			cloud3X = Game1.RandomNumber.Next(0, 1280);

			base.Reset();
		}

		private void randomCostume()
		{
			guppzCostume = -1;
			// A value of -1 marks a rejected draw; drawing repeats until it lands on a costume
			// whose Costumes flag is set.
			while (guppzCostume < 0 || guppzCostume > 25)
			{
				guppzCostume = Game1.RandomNumber.Next(0, 26);
			    if (!Game1.CurrentData.Costumes[guppzCostume])
					guppzCostume = -1;
			}
		}

		public override void customLoadContent()
		{
			menuSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
			sky = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuBG");
			clouds = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuClouds");
			ground = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuMG");
			guppz = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
			logo = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/gLogo");
		}

		public int ItemSelected
		{
			set
			{
				itemSelected = value;
				// Clamps to 0..5 in trial mode and 1..5 otherwise, so the purchase entry can only
				// be selected during a trial. For example, pressing up on Play outside a trial
				// tries 0 and is pushed back to 1.
				if (itemSelected > 5)
					itemSelected = 5;
				if(Guide.IsTrialMode) {
					if (itemSelected < 0)
						itemSelected = 0;
				} else {
					if (itemSelected < 1)
						itemSelected = 1;
				}
			}

			get { return itemSelected; }
		}

		public override void customUpdate(GameTime gameTime)
		{
			//Move Ground
			groundX -= 5;
			// The ground is drawn twice, 1280 px apart, so jumping back from -1280 to 0 leaves the
			// strip seamless.
			if (groundX <= -1280)
				groundX = 0;

			//Move Clouds
			cloud1X -= 2;
			if (cloud1X < -500)
				cloud1X = 1800;
			cloud2X -= 3;
			if (cloud2X < -500)
				cloud2X = 1800;
			cloud3X -= 4;
			if (cloud3X < -500)
				cloud3X = 1800;

			//Move Guppz
			guppzTimer += gameTime.ElapsedGameTime.Milliseconds;
			// Advances one of six walk frames (0..5) after more than 62 ms have built up.
			if (guppzTimer > 62)
			{
				guppzFrame++;
				if (guppzFrame > 5)
					guppzFrame = 0;
				guppzTimer = 0;
			}
			guppzAnimX += 4;
			if (guppzAnimX > 1280 + 20)
			{
				randomCostume();
				guppzAnimX = 0 - 300;
			}

			if(CurrentMiniState != null)
				CurrentMiniState.customUpdate(gameTime);
			else {
				// Re-applies the clamp each frame, so a selection of 0 moves to Play once trial
				// mode ends.
				ItemSelected = ItemSelected;
				// Acts only on the frame a button is first pressed or the stick first crosses 0.5,
				// so holding input moves the selection one step.
				if ((Game1.gps.DPad.Up == ButtonState.Pressed && Game1.pgps.DPad.Up != ButtonState.Pressed)
				  || (Game1.gps.ThumbSticks.Left.Y >= GameState_MainMenu.MENU_THUMBSTICK_THRESHHOLD &&
					 Game1.pgps.ThumbSticks.Left.Y < GameState_MainMenu.MENU_THUMBSTICK_THRESHHOLD))
				{
					MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
					// Up lowers the index because entries are drawn top to bottom at rising y.
					ItemSelected -= 1;
				}
				if ((Game1.gps.DPad.Down == ButtonState.Pressed && Game1.pgps.DPad.Down != ButtonState.Pressed)
				  || (Game1.gps.ThumbSticks.Left.Y <= -GameState_MainMenu.MENU_THUMBSTICK_THRESHHOLD &&
					 Game1.pgps.ThumbSticks.Left.Y > -GameState_MainMenu.MENU_THUMBSTICK_THRESHHOLD))
				{
					MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
					ItemSelected += 1;
				}

				//If user presses A or Start, do the thing that they've selected.
				if ((Game1.gps.Buttons.A == ButtonState.Pressed && Game1.pgps.Buttons.A != ButtonState.Pressed)
				  || (Game1.gps.Buttons.Start == ButtonState.Pressed && Game1.pgps.Buttons.Start != ButtonState.Pressed))
				{
					switch (ItemSelected)
					{
						case 0:
							// When the purchase does not go through, a CantBuy mini state opens
							// over the menu and takes its input until it is cleared.
							if (!game.PurchaseGame())
								SetMiniState(MiniGameState_CantBuy.GetInstance(game));
							break;
						case 1:
							//Start The Game
							game.BeginGame();
							break;
						case 2:
							//Go To How To Play Screen
							game.ChangeGameState(GameState_HowToPlay.GetInstance(game));
							break;
						case 3:
							//Go To Costume Select Screen
							game.ChangeGameState(GameState_Costumes.GetInstance(game));
							break;
						case 4:
							//Go To Hi Scores
							game.ChangeGameState(GameState_HiScores.GetInstance(game));
							break;
						case 5:
							//Exit The Game
							game.Exit();
							break;
					}
					// The confirm sound plays after whichever action ran, quitting included.
					MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
				}
				// All entries go back to grey at normal size, then only the selected one is
				// enlarged to 1.5 and turned white.
				colorPurchase = Color.DarkGray;
				colorPlay = Color.DarkGray;
				colorHowTo = Color.DarkGray;
				colorCostumes = Color.DarkGray;
				colorScores = Color.DarkGray;
				colorQuit = Color.DarkGray;
				scalePurchase = 1.0f;
				scalePlay = 1.0f;
				scaleHowTo = 1.0f;
				scaleCostumes = 1.0f;
				scaleScores = 1.0f;
				scaleQuit = 1.0f;
				switch(ItemSelected) {
					case 0:
						scalePurchase = 1.5f;
						colorPurchase = Color.White;
						break;
					case 1:
						scalePlay = 1.5f;
						colorPlay = Color.White;
						break;
					case 2:
						scaleHowTo = 1.5f;
						colorHowTo = Color.White;
						break;
					case 3:
						scaleCostumes = 1.5f;
						colorCostumes = Color.White;
						break;
					case 4:
						scaleScores = 1.5f;
						colorScores = Color.White;
						break;
					case 5:
						scaleQuit = 1.5f;
						colorQuit = Color.White;
						break;
				}
				ItemSelected = ItemSelected;
			}
		}

		public override void customDraw(SpriteBatch spriteBatch)
		{
            Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);

			spriteBatch.Begin();
			
			//Draw the scrolling mayhem
			spriteBatch.Draw(sky, Vector2.Zero, Color.White);
			// Each cloud takes its own 420 px column of the sheet, and Game1.AnimFrame picks the
			// 280 px row.
			spriteBatch.Draw(clouds, new Vector2(cloud1X, -50), new Rectangle(0, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(clouds, new Vector2(cloud2X, 200), new Rectangle(420, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(clouds, new Vector2(cloud3X, 100), new Rectangle(840, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(ground, new Vector2(groundX, 270), Color.White);
			spriteBatch.Draw(ground, new Vector2(groundX + 1280, 270), Color.White);

			//Draw Guppz
			int guppzModX = guppzCostume % 13;
			int guppzModY = guppzCostume / 13;
			spriteBatch.Draw(guppz, new Vector2(guppzAnimX, 425), new Rectangle(guppzModX * 300, guppzModY * 1080 + 180 * guppzFrame, 300, 180), Color.White);

			//Draw glogo
			spriteBatch.Draw(logo, new Vector2(426, 0), Color.White);

			//Draw Menu Buttons
			if(Guide.IsTrialMode)
				spriteBatch.Draw(menuSprites, new Vector2(640, 300), new Rectangle(512, 80 * Game1.AnimFrame, 512, 80), colorPurchase, 0.0f, new Vector2(256, 40), scalePurchase, SpriteEffects.None, 0);
			// The origin (256, 40) is the centre of each 512 by 80 sprite, so scaling a
			// highlighted entry grows it about its centre at x 640.
			spriteBatch.Draw(menuSprites, new Vector2(640, 360), new Rectangle(1024, 80 * Game1.AnimFrame, 512, 80), colorPlay, 0.0f, new Vector2(256, 40), scalePlay, SpriteEffects.None, 0);
			spriteBatch.Draw(menuSprites, new Vector2(640, 420), new Rectangle(0, 240 + (80 * Game1.AnimFrame), 512, 80), colorHowTo, 0.0f, new Vector2(256, 40), scaleHowTo, SpriteEffects.None, 0);
			spriteBatch.Draw(menuSprites, new Vector2(640, 480), new Rectangle(1536, 80 * Game1.AnimFrame, 512, 80), colorCostumes, 0.0f, new Vector2(256, 40), scaleCostumes, SpriteEffects.None, 0);
			spriteBatch.Draw(menuSprites, new Vector2(640, 540), new Rectangle(512, 1200 + (80 * Game1.AnimFrame), 512, 80), colorScores, 0.0f, new Vector2(256, 40), scaleScores, SpriteEffects.None, 0);
			spriteBatch.Draw(menuSprites, new Vector2(640, 600), new Rectangle(512, 240 + (80 * Game1.AnimFrame), 512, 80), colorQuit, 0.0f, new Vector2(256, 40), scaleQuit, SpriteEffects.None, 0);

			if (CurrentMiniState != null)
				CurrentMiniState.customDraw(spriteBatch);

			spriteBatch.End();
		}
	}
}
