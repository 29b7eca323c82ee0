// Project headers
using Microsoft.Xna.Framework.Content;

// .NET headers
using System.Collections.Generic;

namespace ALDARO.FileTypes.MetaData
{
    public class Meta_CampaignManager
    {
        /// <summary>
        /// Dictionary of string keys to string values for single-player campaigns, with each entry
        /// serialized as a Campaign element.
        /// </summary>
        [ContentSerializer(CollectionItemName = "Campaign")]
        public Dictionary<string, string> SinglePlayerCampaigns;
    }
}
