/*
 * Stores one level's results. A new instance has level 0, a best time of 0 by "N/A", and both
 * completion flags false.
 */
namespace SyviVan
{
    public class LevelInfo
    {
        public int LevelNumber;
        public float BestTime;
        public string BestTimeBy;
        public bool AllGems;
        public bool ExpertLevelFinished;

        public LevelInfo()
        {
            LevelNumber = 0;
            BestTime = 0;
            BestTimeBy = "N/A";
            AllGems = false;
            ExpertLevelFinished = false;
        }
    }
}
