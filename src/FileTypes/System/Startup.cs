/*
 * Startup content listing single-player and multiplayer campaign strings, with each array item
 * serialized as a Campaign element.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.System
{
    public class Startup
    {
        [ContentSerializer(CollectionItemName = "Campaign")]
        public string[] SinglePlayerCampaigns;
        [ContentSerializer(CollectionItemName = "Campaign")]
        public string[] MultiPlayerCampaigns;
    }
}
