/*
 * Keeps one rumble record for each of the four pads, indexed as PlayerIndex One to Four. On each
 * update it counts running rumbles down and sends their strength to the pad with
 * GamePad.SetVibration. A record whose timer is zero or less is skipped, so a pad is written only
 * while its rumble runs or by StopAllRumbles.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion
namespace Guppy_Collects
{
    // Singleton that runs one controller rumble per pad
    public class MIRIZORumbleEngine
    {
        private static MIRIZORumbleEngine instance;

        public static MIRIZORumbleEngine GetInstance()
        {
            if (instance == null)
                instance = new MIRIZORumbleEngine();
            return instance;
        }
        private RumbleInfo[] rumbles = new RumbleInfo[4];
        private MIRIZORumbleEngine() { }

        // Counts each running rumble down and shakes its pad until it runs out
        public void customUpdate(GameTime gameTime)
        {
            for (int i = 0; i < rumbles.Length; i++)
            {
                if (rumbles[i].RumbleTimer <= 0)
                    continue;
                // The timer drops by RumbleDegrade on each call, not by elapsed time. A timer of
                // 10 with a degrade of 4 goes 6, 2 and then -2, when the record is reset.
                rumbles[i].RumbleTimer -= rumbles[i].RumbleDegrade;
                if (rumbles[i].RumbleTimer <= 0)
                    rumbles[i] = new RumbleInfo();
                // On the call that ends a rumble, the reset record's amount is what is sent.
                GamePad.SetVibration((PlayerIndex)i, rumbles[i].RumbleAmount.X, rumbles[i].RumbleAmount.Y);
            }
        }

        // Stops every pad's rumble
        public void StopAllRumbles()
        {
            for (int i = 0; i < rumbles.Length; i++)
            {
                rumbles[i] = new RumbleInfo();
                GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
            }
        }
    }
}
