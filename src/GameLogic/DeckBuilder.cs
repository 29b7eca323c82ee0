/*
 * Lets the player assemble a duel deck from the campaign's collected cards. The constructor groups
 * collected keys into one CardElement per distinct key, each carrying a Total count. Reset builds
 * a working DuelPack from the campaign's current duel pack and counts each key's NumUsed. Changing
 * NumUsed adds or removes that key in the working pack, and Save writes the working keys back to
 * the campaign's duel pack.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Cards.GameCards;
using Microsoft.Xna.Framework;
using System.Linq;

namespace ALDARO.GameLogic
{
    public class DeckBuilder
    {
        private STK1Manager_Campaign CampaignManager { get { return ALDARO_Game.Manager_Campaign; } }
        private STK1Manager_Card CardManager { get { return ALDARO_Game.Manager_Card; } }

        public DeckBuilder()
        {
            Cards = new Dictionary<string, CardElement>();

            var pack = new GameCardPack(CampaignManager.CollectedCards);

            // The card set is loaded before any card is built from it.
            CardManager.LoadCardSet(pack.CardSet);

            GameCardModel card;
            foreach (var cardKey in pack.Cards)
            {
                // Duplicate keys build only one model, and later copies just raise Total; for
                // example, two copies of a key give Total 2.
                if (!Cards.ContainsKey(cardKey))
                {
                    card = (GameCardModel)CardManager.BuildCard(cardKey, RC.Map).Model;
                    card.Card.Pack = pack;
                    Cards.Add(cardKey, new CardElement(cardKey, card, this));
                }
                else
                {
                    Cards[cardKey].Total++;
                }
            }
            Reset();
        }

        public GameCardPack DuelPack { get; private set; }
        public Dictionary<string,CardElement> Cards { get; private set; }
        public CardElement[] CardArray { get { return Cards.Values.ToArray(); } }

        private bool _locked;

        public void Reset()
        {
            // Locking makes the NumUsed changes below only count keys instead of adding them to
            // DuelPack again; every key in the current duel pack must exist in Cards, or the
            // indexer throws.
            _locked = true;
            DuelPack = new GameCardPack(CampaignManager.CurrentDuelPack);
            foreach (var item in CardArray)
            {
                item.NumUsed = 0;
            }
            foreach (var card in DuelPack.Cards)
            {
                Cards[card].NumUsed++;
            }
            _locked = false;
            // Cleared last, because each NumUsed assignment above marks the builder dirty.
            IsDirty = false;
        }

        /// <summary>
        /// A deck can be saved only when it holds exactly 20 cards.
        /// </summary>
        public bool CanSave { get { return DuelPack.Cards.Count == 20; } }

        public void Save()
        {
            // Replaces the campaign's duel cards in place with the working list.
            CampaignManager.CurrentDuelPack.Cards.Clear();
            foreach (var card in DuelPack.Cards)
            {
                CampaignManager.CurrentDuelPack.Cards.Add(card);
            }
            IsDirty = false;
        }

        public bool IsDirty { get; private set; }

        public class CardElement
        {
            private DeckBuilder Builder;

            public GameCardModel Card;
            public string Key;
            public int Total;

            private int _numUsed;
            public int NumUsed
            {
                get { return _numUsed; }
                set
                {
                    var oldUsed = _numUsed;
                    _numUsed = value;
                    // While unlocked, each assignment adds or removes at most one Key, so callers
                    // step NumUsed by one.
                    if (!Builder._locked)
                    {
                        if (_numUsed > oldUsed) Builder.DuelPack.Cards.Add(Key);
                        if (_numUsed < oldUsed) Builder.DuelPack.Cards.Remove(Key);
                    }
                    Builder.IsDirty = true;
                }
            }

            public CardElement(string key, GameCardModel model, DeckBuilder builder)
            {
                Builder = builder;
                Key = key;
                Card = model;
                Total = 1;
            }

            public bool CanDecrement()
            {
                return NumUsed > 0;
            }

            public bool CanIncrement()
            {
                // Blocks adding beyond the copies owned or beyond the 20-card deck limit.
                return NumUsed < Total && Builder.DuelPack.Cards.Count < 20;
            }
        }
    }
}
