/*
 * Content data for a campaign map. The optional fields default to an empty MapSize, a zero
 * StartingOffset, and editable deck and allies. Locations are keyed by string, and each value is a
 * full Location.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Campaign
{
    public class Map
    {
        public string Name;
        [ContentSerializer(Optional = true)]
        public Rectangle MapSize = Rectangle.Empty;
        public string MapTexture;

        [ContentSerializer(Optional = true)]
        public Vector2 StartingOffset = Vector2.Zero;
        [ContentSerializer(Optional = true)]
        public bool EditableDeck = true;
        [ContentSerializer(Optional = true)]
        public bool EditableAllies = true;

        public string SequenceStart;
        public string SequenceEnd;
        [ContentSerializer(CollectionItemName = "Character")]
        public List<string> RewardCharacters;

        /// <summary>
        /// Each dictionary entry is serialised as a "RewardPack" item that holds a key and a value.
        /// </summary>
        [ContentSerializer(CollectionItemName = "RewardPack")]
        public Dictionary<string, string> RewardPacks;
        /// <summary>
        /// This is a separate count; nothing here ties it to the size of Locations.
        /// </summary>
        public int NumKeyLocations;
        [ContentSerializer(CollectionItemName = "Location")]
        public Dictionary<string, Location> Locations;
    }
}
