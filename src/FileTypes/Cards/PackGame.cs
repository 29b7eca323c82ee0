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

        /// <summary>
        /// A name under Textures/Cards/PackCards/, where the pack's cards load it from; left out,
        /// the human pack card, as a GameCardPack made in code has.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string TextureCard = "TEX_PackCard_Human01";
    }
}
