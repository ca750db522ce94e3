using Microsoft.Xna.Framework;

namespace Guppy_Collects
{
	//struct used to hold information for a controller rumble
	public struct RumbleInfo
	{
		//how long the rumble effect lasts
		public float RumbleTimer;

		//how fast the rumble timer is subtracted from
		public float RumbleDegrade;
		
		//the amount of rumble that is being performed
		public Vector2 RumbleAmount;
	}

}
