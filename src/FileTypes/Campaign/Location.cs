/*
 * Content data for one campaign location. Fields without Optional must appear in the content file.
 * Optional fields keep their initialisers when absent: an empty PlayerPack, one reward point, and
 * "default" for each reward type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Campaign
{
    public class Location
    {
        public string Name;
        public Vector2 Position;
        public string District;
        public string Description;
        public string Booster;
        public string Illustration;
        public bool Repeatable;
        public int UnlockVisible;
        public int UnlockPlayable;

        [ContentSerializer(Optional = true)]
        public string PlayerPack = string.Empty;
        /// <summary>
        /// Each enemy entry is written as a "Pack" item.
        /// </summary>
        [ContentSerializer(CollectionItemName = "Pack")]
        public string[] Enemies;
        public string Barricades;
        public string SequenceStart;
        public string SequenceWin;
        public string SequenceLose;
        [ContentSerializer(Optional = true)]
        public int RewardPoints = 1;
        [ContentSerializer(Optional = true)]
        public string RewardType1 = "default";
        [ContentSerializer(Optional = true)]
        public string RewardType2 = "default";
        [ContentSerializer(Optional = true)]
        public string RewardType3 = "default";
        /// <summary>
        /// PopUps is optional and has no initialiser, so it stays null when the file omits it.
        /// </summary>
        [ContentSerializer(Optional = true, CollectionItemName = "Text")]
        public string[] PopUps;
    }
}
