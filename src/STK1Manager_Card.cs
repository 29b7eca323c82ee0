using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using static ALDARO.STK1_GameComponents;
using ALDARO.GrabBag;
using ALDARO.Cards;
using ALDARO.FileTypes.MetaData;

namespace ALDARO
{
    /// <summary>
    /// The Card Manager ensures that all card types and their relative assets are managed.
    /// This includes card instancing, meta file loading, and card processing.
    /// </summary>
    public class STK1Manager_Card : STK1Manager
    {
        #region Object Factories
        /// <summary>
        /// Each factory builds its product from the short type name registered from the card
        /// metadata.
        /// </summary>
        class CardModelFactory : TypeFactory<CardModel>
        {
            public CardModel this[string name] { get { return Create(name); } }
        }

        class CardViewFactory : TypeFactory<CardView>
        {
            public CardView this[string name] { get { return Create(name); } }
        }

        class CardControllerFactory : TypeFactory<CardController> 
        {
            public CardController this[string name] { get { return Create(name); } }
        }
        #endregion

        // Dedicated factories for that correspond to the three types of card components.
        #region Factories
        CardModelFactory Models = new CardModelFactory();
        CardViewFactory Views = new CardViewFactory();
        CardControllerFactory Controllers = new CardControllerFactory();
        #endregion

        //Sets that define the availability of cards and their layouts
        #region Sets

        List<string> LoadedSets = new List<string>();
        Dictionary<string, FileTypes.Cards.Card> Sets = new Dictionary<string, FileTypes.Cards.Card>();
        Dictionary<string, FileTypes.Cards.CardLayout> Layouts = new Dictionary<string, FileTypes.Cards.CardLayout>();

        #endregion

        //The top-level list of active cards
        #region Active Cards

        public LinkedList<Card> ActiveCards = new LinkedList<Card>();
        
        #endregion
        #region Card Set Management
        /// <summary>
        /// Loads a card set, located in the Asset directory under /Cards/. 
        /// Such card sets contain card prototypes, not instances.
        /// Lookup of prototypes is done via C# Dictionaries.
        /// </summary>
        /// <param name="name">The file name of the card set to load.</param>
        public void LoadCardSet(string name)
        {
            // Loading the same set twice does nothing, but a card name already added by another
            // set throws.
            if (!LoadedSets.Contains(name))
            {
                Dictionary<string, FileTypes.Cards.Card> set = Game.Content.Load<Dictionary<string, FileTypes.Cards.Card>>(name);
                foreach (var card in set.ToArray())
                   Sets.Add(card.Key, card.Value);
                LoadedSets.Add(name);
            }
        }
       
        /// <summary>
        /// Builds a normal game card complete with handles for MVC patterns.
        /// </summary>
        /// <param name="name">The card prototype name to build.</param>
        /// <param name="context">The resource (ie. textures) context to use, depends on screen size.</param>
        /// <returns></returns>
        public Card BuildCard(string name, RC context)
        {
            FileTypes.Cards.Card source = null;

            if (!Sets.TryGetValue(name, out source))
                throw new InvalidOperationException("Card not found: " + name);

            if (!Layouts.ContainsKey(source.CardType))
                throw new InvalidOperationException("Layout not found: " + name);

            FileTypes.Cards.CardLayout layout = Layouts[source.CardType];

            CardModel model = Models[layout.Model];
            CardController controller = Controllers[layout.Controller];

            // The model is populated from the prototype before the view is made, and the view gets
            // its resource context before the card is initialised.
            model.Populate(source);
            CardView view = Views[layout.View];
            view.ResContext = ALDARO_Game.ResourceContexts[context];
            
            Card dest = new Card(model, controller, view);
            dest.Initialise();

            AddCard(dest);

            return dest;
        }
        #endregion
        #region Active Card List
        public void AddCard(Card card)
        {
            // Contains is a linear scan of the list, so adding N cards costs O(N²).
            if (!ActiveCards.Contains(card))
                ActiveCards.AddLast(card);
        }

        public void AddCards(IEnumerable<Card> cards)
        {
            foreach (Card c in cards)
                if (!ActiveCards.Contains(c))
                    ActiveCards.AddLast(c);
        }

        public void ClearCards()
        {
            //Need to call Destroy
            //because deck packs depend on their contents
            //to detroyed their internal references
            foreach (Card c in ActiveCards)
                c.Destroy();
            ActiveCards.Clear();
        }
        #endregion

        public STK1Manager_Card(Game game)
            : base(game, UpdatePriorities.Manager_Card, DrawPriorities.Manager_Card)
        {
            DisplayName = "Card Manager";
        }

        #region Update & Draw
        protected override void LoadContent()
        {
            Meta_CardManager meta = Game.Content.Load<Meta_CardManager>("Cards/Card_MetaData");

            Models.Register(meta.ModelTypes);
            Views.Register(meta.ViewTypes);
            Controllers.Register(meta.ControllerTypes);

            foreach (var layout in meta.Layouts)
                Layouts.Add(layout.Key, layout.Value);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public void PauseRenderTargets()
        {
            foreach (Card card in ActiveCards)
            {
                if (card != null && card.View != null)
                {
                    card.View.PauseRenderTargets();
                }
            }
        }
        public void ResetRenderTargets()
        {
            foreach (Card card in ActiveCards)
            {
                if (card != null && card.View != null)
                {
                    card.View.ResetRenderTargets();
                }
            }
        }
        protected override void OnUpdate(GameTime gameTime)
        {
            foreach (Card c in ActiveCards)
                c.UpdateView();

            base.OnUpdate(gameTime);
        }
        #endregion

        #region Debug Info: Number of Active Cards
        // This indicates the number of cards that are currently active (eg. contained in a deck pack)
        // This doesnt include cards that are stored in closed packs.
        private int _numActiveCards = 0;
        /// <summary>
        /// Counts the list on each read; the _numActiveCards field is not used here.
        /// </summary>
        public int NumActiveCards
        {
            get { return ActiveCards.Count(); }
            
        }

        // This indicates the number of cards that are currently loaded.
        // Loaded cards will have a texture target to store prerendered content.
        private int _numLoadedCards = 0;
        public int NumLoadedCards
        {
            get { return _numLoadedCards; }
            // Both branches store the value, so negative counts are kept, and every write is
            // mirrored into the debug game state.
            set
            {
                if (value < 0)
                    _numLoadedCards = value;
                else
                    _numLoadedCards = value;

                ALDARO_Game.Manager_Debug.GameStateInfo["NumLoadedCards"] = _numLoadedCards.ToString();
            }
        }

        // Track and maintain that cards have correctly been subscribed to their underlying base card target.
        private int _numSubscribedCards = 0;
        public int NumSubscribedCards
        {
            get { return _numSubscribedCards; }
            set
            {
                if (value < 0)
                    _numSubscribedCards = value;
                else
                    _numSubscribedCards = value;

                ALDARO_Game.Manager_Debug.GameStateInfo["NumSubscribedCards"] = _numSubscribedCards.ToString();
            }
        }
        #endregion
    }
}
