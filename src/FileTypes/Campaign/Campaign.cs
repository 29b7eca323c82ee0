/*
 * Content-pipeline data for a campaign: a name, a starting pack name, and an array of map names,
 * each stored as a "Map" element.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Campaign
{
    public class Campaign
    {
        public string Name;
        public string StartingPack;

        [ContentSerializer(CollectionItemName = "Map")]
        public string[] Maps;
    }
}
