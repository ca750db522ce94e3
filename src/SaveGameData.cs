#region Using Statements
#endregion
namespace Guppy_Collects
{
    // Contains the user's data and settings to be saved onto the hard drive.
    public class SaveGameData
    {
        public int CareerTotal;

        public int[] HighScores;
        /// <summary>
        /// This holds 26 flags, one per costume index 0..25, and setCostume relies on that length.
        /// By default only costume 6 is unlocked.
        /// </summary>
        public bool[] Costumes;

        public SaveGameData()
        {
            CareerTotal = 0;
            HighScores = new int[] { 30000, 20000, 10000, 5000, 2500 }; // Default Scores
            Costumes = new bool[] { false, false, false, false, false, false, true, false, false, false, false, false, false,
                                                      false, false, false, false, false, false, false, false, false, false, false, false, false }; // Default Costumes
        }
    }
}
