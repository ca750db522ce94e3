/*
 * Runs a costume-selection screen as a single shared game state that scrolls a ground strip and
 * three cloud layers and steps a six-frame animation. It also moves a cursor across 26 slots with
 * edge-triggered D-pad or thumbstick input, wrapping at both ends. B or Back plays a sound and
 * switches to the main menu state. Drawing marks each slot locked or unlocked from
 * Game1.CurrentData.Costumes, then shows the selected costume's animated sprite and name, or a dim
 * box with question marks if it is locked. customLoadContent must run before customDraw, because
 * it loads every texture and font drawn here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Guppy_Collects
{
	public class GameState_Costumes : GameState
	{
		//our singleton instance
		private static GameState_Costumes instance;

		//gets the singleton instance of the Costumes screen
		
		public static GameState_Costumes GetInstance(Game1 game)
		{
			// The instance is created on the first call only; later calls ignore the game argument
			// and return that same object.
			if (instance == null)
				instance = new GameState_Costumes(game);

			return instance;
		}

		//the Texture2D of our PlayState sprites
		private Texture2D menuSprites;
		private Texture2D pickupSprites;
		private Texture2D costumeSprites;
		private Texture2D nameSprites;

		//our Guppy frame and animation timer
		int guppyFrameY;
		int guppyAnimTimer;

		//hud font
		SpriteFont hudFont, bigFont;

		private Texture2D sky;
		private Texture2D clouds;
		private Texture2D ground;
		private Texture2D guppz;

		private int groundX;
		private int cloud1X;
		private int cloud2X;
		private int cloud3X;

		private int guppzAnimX;
		private int guppzFrame;
		private int guppzTimer;

		//const for menu
		private const float MENU_THUMBSTICK_THRESHHOLD = 0.5f;

		//constructor
		private GameState_Costumes(Game1 game)
			: base(game)
		{
		}

		//called at the start of the game, you can use this to load resource/setup anything you need to
		public override void customLoadContent()
		{
			hudFont = Game1.INSTANCE.Content.Load<SpriteFont>("Sprites/Pickups/gameFont");
			bigFont = Game1.INSTANCE.Content.Load<SpriteFont>("Sprites/Pickups/bigFont");
			menuSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuSprites");
			pickupSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Pickups/pickups");
			costumeSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
			nameSprites = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/costumeNames");
			sky = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuBG");
			clouds = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuClouds");
			ground = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Menus/menuMG");
			guppz = Game1.INSTANCE.Content.Load<Texture2D>("Sprites/Costumes/guppyCostumes");
			//reset the variables
			guppyFrameY = 0;
			guppyAnimTimer = 0;
		}

		/// <summary>
		/// Starts on slot 6, and Reset puts the cursor back there each time the screen is entered.
		/// </summary>
		private int itemSelected = 6;

		public int ItemSelected
		{
			get { return itemSelected; }
			// Wraps instead of clamping, so that the index always stays valid for the 26-entry
			// Costumes lookup: any negative value becomes 25 and anything above 25 becomes 0, so
			// pressing left on slot 0 lands on slot 25.
			set
			{
				itemSelected = value;
				if (itemSelected < 0)
					itemSelected = 25;
				if (itemSelected > 25)
					itemSelected = 0;
			}
		}

		public override void Reset()
		{
			MIRIZOAudioEngine.GetInstance().PlayMusic("M_patch");
			ItemSelected = 6;
			groundX = 0;
			guppzAnimX = -300;
			guppzTimer = 0;
			guppzFrame = 0;
			// Each cloud starts at a random x from 0 to 1279, because the upper bound of Next is
			// exclusive.
			cloud1X = Game1.RandomNumber.Next(0, 1280);
			cloud2X = Game1.RandomNumber.Next(0, 1280);
			cloud3X = Game1.RandomNumber.Next(0, 1280);
			base.Reset();
		}

		//called when this is the active game state, implements our game logic
		public override void customUpdate(GameTime gameTime)
		{

			// The ground moves 5 px per update and snaps back to 0 at -1280, and a second copy
			// drawn at groundX + 1280 fills the gap, so the strip looks endless.
			groundX -= 5;
			if (groundX <= -1280)
				groundX = 0;

			// The clouds drift at 2, 3 and 4 px per update for a layered effect, and each one
			// reappears at x = 1800 once it is past -500.
			cloud1X -= 2;
			if (cloud1X < -500)
				cloud1X = 1800;
			cloud2X -= 3;
			if (cloud2X < -500)
				cloud2X = 1800;
			cloud3X -= 4;
			if (cloud3X < -500)
				cloud3X = 1800;

			guppzTimer += gameTime.ElapsedGameTime.Milliseconds;
			if (guppzTimer > 62)
			{
				guppzFrame++;
				if (guppzFrame > 5)
					guppzFrame = 0;
				guppzTimer = 0;
			}

			guppzAnimX += 4;
			if (guppzAnimX > 1300)
				guppzAnimX = -300;

			// Fires only on the update where the D-pad becomes pressed or the stick first crosses
			// -0.5, found by comparing gps with the previous pgps, so a held input moves the
			// cursor once. Because && binds tighter than ||, each pair is its own test.
			if (Game1.gps.DPad.Left == ButtonState.Pressed &&
				Game1.pgps.DPad.Left != ButtonState.Pressed ||
				Game1.gps.ThumbSticks.Left.X <= -MENU_THUMBSTICK_THRESHHOLD &&
				Game1.pgps.ThumbSticks.Left.X > -MENU_THUMBSTICK_THRESHHOLD)
			{
				ItemSelected -= 1;
				MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
			}

			if (Game1.gps.DPad.Right == ButtonState.Pressed &&
				Game1.pgps.DPad.Right != ButtonState.Pressed ||
				Game1.gps.ThumbSticks.Left.X >= MENU_THUMBSTICK_THRESHHOLD &&
				Game1.pgps.ThumbSticks.Left.X < MENU_THUMBSTICK_THRESHHOLD)
			{
				ItemSelected += 1;
				MIRIZOAudioEngine.GetInstance().PlaySound("menu_move2");
			}

			// B or Back counts only on the update where it becomes pressed, the same edge test
			// used for the cursor.
			if (Game1.gps.Buttons.B == ButtonState.Pressed &&
				Game1.pgps.Buttons.B != ButtonState.Pressed ||
				Game1.gps.Buttons.Back == ButtonState.Pressed &&
				Game1.pgps.Buttons.Back != ButtonState.Pressed)
			{
				MIRIZOAudioEngine.GetInstance().PlaySound("menu_back");
				game.ChangeGameState(GameState_MainMenu.GetInstance(game));
			}

			//update our guppy frame and animation timer
			guppyAnimTimer += gameTime.ElapsedGameTime.Milliseconds;
			// Frames 0 to 5 loop; the timer is set to 0 rather than reduced by 62, so leftover
			// time is dropped. At 16 ms per update, a frame advances every fourth update (64 ms).
			if (guppyAnimTimer > 62)
			{
				guppyFrameY++;
				if (guppyFrameY > 5)
					guppyFrameY = 0;
				guppyAnimTimer = 0;
			}

			//update the base GameState
			base.customUpdate(gameTime);
		}

		//called when the game should draw itself
		public override void customDraw(SpriteBatch spriteBatch)
		{
			//make the background black
			int costumeFrameX = 0;
			int costumeFrameY = 0;
			Game1.INSTANCE.GraphicsDevice.Clear(Color.Black);
			//Draw the sprites
			spriteBatch.Begin();

			spriteBatch.Draw(sky, Vector2.Zero, Color.White);
			spriteBatch.Draw(clouds, new Vector2(cloud1X, -50), new Rectangle(0, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(clouds, new Vector2(cloud2X, 200), new Rectangle(420, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(clouds, new Vector2(cloud3X, 100), new Rectangle(840, Game1.AnimFrame * 280, 420, 280), Color.White);
			spriteBatch.Draw(ground, new Vector2(groundX, 270), Color.White);
			spriteBatch.Draw(ground, new Vector2(groundX + 1280, 270), Color.White);
			// The title strip is centred by its origin (256, 40) and drawn at scale 2, so it stays
			// centred on x = 640.
			spriteBatch.Draw(menuSprites, new Vector2(640, 150), new Rectangle(1536, 80 * Game1.AnimFrame, 512, 80), Color.White, 0, new Vector2(256, 40), 2, SpriteEffects.None, 0);

			// Slot centres sit 32 px apart from x = 222, so slot 25 lands at 1022; the source x is
			// 618 for an unlocked costume and 586 for a locked one.
			for (int costumeSlot = 0; costumeSlot < 26; costumeSlot++)
			{
				int pickupFrame = 0;

				if (Game1.CurrentData.Costumes[costumeSlot])
					pickupFrame = 618;
				else
					pickupFrame = 586;

				spriteBatch.Draw(pickupSprites, new Vector2(222 + (costumeSlot * 32), 236), new Rectangle(pickupFrame, 441, 32, 32), Color.White, 0.0f, new Vector2(16, 16), 1.0f, SpriteEffects.None, 0.0f);
			}

			// The 50-px-wide cursor's left edge is 25 px left of the slot centre, which centres it
			// on the selected slot.
			spriteBatch.Draw(pickupSprites, new Vector2(197 + (ItemSelected * 32), 211), new Rectangle(650, 373, 50, 100), Color.White);

			//draw Guppy above the cursor
			bool costumeUnlocked = Game1.CurrentData.Costumes[ItemSelected];
			if (costumeUnlocked)
			{
				// The costume sheet has 13 columns of 300 by 180 cells, and each costume takes a
				// 1080-px-tall block of six frames. For slot 15 that is column 2, row 1, so the
				// source is (600, 1080 + frame * 180).
				costumeFrameX = ItemSelected % 13;
				costumeFrameY = ItemSelected / 13;
				spriteBatch.Draw(costumeSprites, new Vector2(640, 400), new Rectangle(costumeFrameX * 300, (costumeFrameY * 1080) + (guppyFrameY * 180), 300, 180), Color.White, 0, new Vector2(150, 90), 1, SpriteEffects.None, 0);
				// The name sheet has 4 columns of 512 px, and each row is 240 px tall with three
				// 80-px variants picked by AnimFrame. For slot 6 that is column 2, row 1, so the
				// source is (1024, 240 + AnimFrame * 80).
				costumeFrameX = ItemSelected % 4;
				costumeFrameY = ItemSelected / 4;
				spriteBatch.Draw(nameSprites, new Vector2(640, 540), new Rectangle(costumeFrameX * 512, (costumeFrameY * 240) + (Game1.AnimFrame * 80), 512, 80), Color.White, 0, new Vector2(256, 40), 1, SpriteEffects.None, 0);
				// This second line always draws the fixed cell at x = 1024, y = 240, whichever
				// costume is selected.
				spriteBatch.Draw(nameSprites, new Vector2(640, 600), new Rectangle(1024, 240 + (Game1.AnimFrame * 80), 512, 80), Color.White, 0, new Vector2(256, 40), 1, SpriteEffects.None, 0);
			}
			else
			{
				//draw a dark box with question marks in place of the locked costume
				spriteBatch.Draw(Game1.Empty, new Vector2(640, 390), null, new Color(0, 0, 0, 128), 0, Vector2.One, new Vector2(120, 60), SpriteEffects.None, 0);
				game.DrawStringCentered(bigFont, "???", new Vector2(640, 400), Color.White);
				game.DrawStringCentered(hudFont, "KEEP PLAYING TO", new Vector2(640, 540), Color.White);
				game.DrawStringCentered(hudFont, "UNLOCK THIS COSTUME!", new Vector2(640, 600), Color.White);
			}
			spriteBatch.End();
		}
	}
}
