using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    /// <summary>
    /// A pack with a hero card and a type. Description and TextureCard have defaults.
    /// </summary>
    public class PackGame : Pack
    {
        public string HeroCard;
        public string Type;

        /// <summary>
        /// Optional, and empty when left out of content.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string Description = string.Empty;
        public string TextureCard = "Textures/System/TEX_Filler";
    }
}
