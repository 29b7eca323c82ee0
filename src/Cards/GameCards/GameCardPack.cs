/*
 * A card pack tied to a game card set, carrying a hero card name, a type, a colour, a card texture
 * and a description. The copy constructor copies these fields, and the Populate override reads
 * them from a PackGame intermediate. DrawHeroCard loads the pack's card set before building the
 * hero card and tagging it with this pack.
 */
using System;
using Microsoft.Xna.Framework;
using ALDARO.FileTypes.Cards;

namespace ALDARO.Cards.GameCards
{
    public class GameCardPack : Pack
    {
        public GameCardPack(string name, string cardSet) : base(name, cardSet)
        {
            // Default card texture for packs built from a name and a set.
            TextureCard = "TEX_PackCard_Human01";
        }

        public GameCardPack(GameCardPack other) : base(other)
        {
            Hero = other.Hero;
            Type = other.Type;
            PackColour = other.PackColour;
            TextureCard = other.TextureCard;
            Description = other.Description;
        }

        public GameCardPack(FileTypes.Cards.Pack intermediate) : base(intermediate)
        {
        }

        public GameCardPack(FileTypes.Cards.Pack intermediate, string path) : base(intermediate)
        {
            // Assigned after the base constructor finishes; the other constructors leave Path as
            // "uninitialised".
            Path = path;
        }

        private string _path = "uninitialised";
        public string Path
        {
            get
            {
                return _path;
            }
            private set
            {
                _path = value;
            }
        }

        public string Hero { get; private set; }
        public string Type { get; private set; }
        public Color PackColour { get; private set; }
        public string TextureCard { get; private set; }
        public string Description { get; private set; }

        public Card DrawHeroCard(RC context)
        {
            // Loads the set first and then builds the card named by Hero in the given context.
            ALDARO_Game.Manager_Card.LoadCardSet(CardSet);
            var card = ALDARO_Game.Manager_Card.BuildCard(Hero, context);
            card.Pack = this;
            return card;
        }

        protected override void Populate(FileTypes.Cards.Pack intermediate)
        {
            // The cast requires a PackGame intermediate. PackColour is not read here.
            PackGame gpack = (PackGame)intermediate;
            Hero = gpack.HeroCard;
            Type = gpack.Type;
            TextureCard = gpack.TextureCard;
            Description = gpack.Description;

            base.Populate(intermediate);
        }
    }
}
