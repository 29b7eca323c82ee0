/*
 * Names a card set and lists card names, and turns that list into a Deck by asking the card
 * manager to load the set and build each card. Packs can be made directly, copied, or filled from
 * a file-type pack through the virtual Populate.
 */
using System;
using System.Collections.Generic;

using ALDARO.FileTypes.Cards;

namespace ALDARO.Cards
{
    public class Pack
    {
        public Pack(string name, string cardSet)
        {
            Name = name;
            CardSet = cardSet;
            Cards = new List<string>();
        }

        /// <summary>
        /// COPY constructor.
        /// </summary>
        /// <param name="other">The pack to copy.</param>
        public Pack(Pack other)
        {
            Name = other.Name;
            CardSet = other.CardSet;
            // The list is copied, so changing one pack's Cards leaves the other's untouched.
            Cards = new List<string>(other.Cards);
        }

        public Pack(FileTypes.Cards.Pack intermediate)
        {
            // Populate is virtual, so a subclass override runs here before that subclass's own
            // constructor body.
            Populate(intermediate);
        }

        public string Name { get; private set; }
        public string CardSet { get; private set; }
        public List<string> Cards { get; private set; }

        public Deck DrawCards(RC context)
        {
            return DrawCards(context, true);
        }

        // Get the cards
        public Deck DrawCards(RC context, bool shuffle)
        {
            STK1Manager_Card cm = ALDARO_Game.Manager_Card;
            cm.LoadCardSet(CardSet);

            Deck built = new Deck();
            foreach (string name in Cards)
            {
                Card c = cm.BuildCard(name, context);
                if (c == null)
                {
                    throw new InvalidOperationException("Builder returned null card: " + name);
                }
                else
                {
                    c.Pack = this;
                    // Each card is pushed onto the top, so an unshuffled deck is the reverse of
                    // Cards: for a, b, c the top card is c.
                    built.AddTop(c);
                }
            }

            if (shuffle)
            {
                built.Shuffle();
            }

            return built;
        }

        public Deck DrawCards(RC context, int numCards)
        {
            // Always shuffles, then drops the surplus from the top; e.g. 10 cards with numCards 6
            // removes 4, and a numCards at or above the count leaves the deck whole.
            Deck d = DrawCards(context);
            int extra = d.Count - numCards;
            if (extra > 0)
            {
                d.GetTop(extra);
            }
            return d;
        }

        protected virtual void Populate(FileTypes.Cards.Pack intermediate)
        {
            Name = intermediate.Name;
            CardSet = intermediate.CardSet;
            Cards = new List<string>(intermediate.Cards);
        }
    }
}
