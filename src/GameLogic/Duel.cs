using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using ALDARO.Cards;
using Microsoft.Xna.Framework.Content;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic.DuelActions;
using ALDARO.Graphics;
using ALDARO.GameLogic.DuelStates;
using Microsoft.Xna.Framework;

namespace ALDARO.GameLogic
{
    public class Duel
    {
        #region Properties

        /// <summary>
        /// The Health of the Player.
        /// </summary>
        public int PlayerHealth
        {
            get 
            { 
                return _playerHealth; 
            }
            set
            {
                _playerHealth = value;
                // Only flags a check. The win/lose test runs later in Update, and only while no
                // actions are queued.
                CheckProgress(); 
            }
        }
        /// <summary>
        /// The Maximum Health of the Player.
        /// </summary>
        public int PlayerMaxHealth
        {
            get
            {
                return _playerMaxHealth;
            }
            set
            {
                _playerMaxHealth = value;
                // Flags the same deferred check that a health change does.
                CheckProgress();
            }
        }
        /// <summary>
        /// The Action Points of the Player.
        /// </summary>
        public int PlayerAP
        {
            get
            {
                return _playerAP;
            }
            set
            {
                _playerAP = value;
            }
        }
        /// <summary>
        /// Modifier to the Action Points of the Player.
        /// </summary>
        public int PlayerAPModifier
        {
            get
            {
                return _playerAPModifier;
            }
            set 
            {
                _playerAPModifier = value; 
            }
        }
        /// <summary>
        /// Modifier to number of cards the Player draws their turn.
        /// </summary>
        public int PlayerDrawModifier
        {
            get 
            { 
                return _playerDrawModifier; 
            }
            set
            {
                _playerDrawModifier = value;
            }
        }
        /// <summary>
        /// Modifier to Enemy rolls in each State.
        /// </summary>
        public int EnemyRollModifier
        {
            get 
            { 
                return _enemyRollModifier; 
            }  
            set
            {
                _enemyRollModifier = value;
            }
        }
        /// <summary>
        /// Modifier to be added to all enemy spawns.
        /// </summary>
        public int EnemyDrawModifier
        {
            get
            {
                return _enemyDrawModifier;
            }
            set
            {
                _enemyDrawModifier = value;
            }
        }
        /// <summary>
        /// Number of turns complete (Player or Enemy).
        /// </summary>
        public int TurnCount
        {
            get { return _turnCount; }
            set { _turnCount = value; }
        }

        /// <summary>
        /// Cancel the actions associated with the current state and go back one state.
        /// </summary>
        public void CancelAction()
        {
            // Delegates to the current state, so CurrentState must already be set.
            States[CurrentState].CancelAction();
        }

        /// <summary>
        /// Deferred check of IMPORTANT survivors health.
        /// </summary>

        private void CheckDeferred()
        {
            // Each failing condition enqueues its own EndDuel, so one call can queue more than
            // one. They stay in the queue in the order added. Every enqueue raises Blocking, which
            // halts the state machine until they are dequeued.
            if (PlayerHealth <= 0)
            {
                EnqueueAction(new DuelAction_EndDuel(DuelOutcome.Lose));
            }

            // Important enemies are counted across the hand, the undrawn deck and the table, so
            // the duel is won only when none remain anywhere.
            int impEnemies = 0;
            foreach (Card c in Factions[Faction.Enemy].Hand.Cards)
            {
                // Cards with no model are skipped. Any model that is present is assumed to be a
                // GameCardModel, and the cast throws otherwise.
                if (c.Model != null && ((GameCardModel)c.Model).IsImportant) impEnemies++;
            }

            foreach (Card c in Factions[Faction.Enemy].DuelDeck.Cards)
            {
                if (c.Model != null && ((GameCardModel)c.Model).IsImportant) impEnemies++;
            }

            // Table cards are counted by their Faction property, not by which deck holds them.
            foreach (GameCardModel c in ActiveCards)
            {
                if (c.Faction == Faction.Enemy && c.IsImportant) impEnemies++;
            }

            if (impEnemies == 0)
            {
                EnqueueAction(new DuelAction_EndDuel(DuelOutcome.Win));
            }

            int impSurvivors = 0;
            foreach (Card c in Factions[Faction.Player].Hand.Cards)
            {
                if (c.Model != null && ((GameCardModel)c.Model).IsImportant) impSurvivors++;
            }

            foreach (Card c in Factions[Faction.Player].DuelDeck.Cards)
            {
                if (c.Model != null && ((GameCardModel)c.Model).IsImportant) impSurvivors++;
            }

            foreach (GameCardModel c in ActiveCards)
            {
                if (c.Faction == Faction.Player && c.IsImportant) impSurvivors++;
            }

            if (impSurvivors == 0)
            {
                EnqueueAction(new DuelAction_EndDuel(DuelOutcome.Lose));
            }

            // The flag is cleared here, so a burst of changes between updates leads to a single
            // check.
            _checkProgress = false;
        }

        /// <summary>
        /// Flag the Duel for Progress check on next update call.
        /// </summary>
        public void CheckProgress()
        {
            _checkProgress = true;
        }
        #endregion

        #region Fields
        
        // Duel
        private int _playerHealth = 50;
        private int _playerMaxHealth = 50;
        private int _playerAP;
        private int _playerAPModifier;
        private int _playerDrawModifier;
        private int _enemyRollModifier;
        private int _enemyDrawModifier;
        private int _turnCount;
        public DuelOutcome Outcome;
        private bool _checkProgress = false;

        // Action Queue
        private int _blocking;
        #endregion

        #region Temporary Statics

        private static bool _staticLoaded;
        private static RigidBodyModel _model;

        #endregion

        /// <summary>
        /// Check if the curren selection card is valid for current duel state.
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public bool IsPlayerCardValid(GameCardModel card)
        {
            // If state was PlayerDiscard then we could drag any card that we had selected
            // on the previous state.
            if (CurrentState == "PlayerDiscard")
                return true;

            if (card.IntProperties.ContainsKey("APCost"))
            {
                // Only cards with an APCost property are checked against the current AP. Cards
                // without one pass this test.
                if (card.IntProperties["APCost"].Value > PlayerAP)
                    return false;
            }

            if (card.IsTargeted)
            {
                // Targeted cards need at least one target. Untargeted cards are judged by CanUse
                // instead.
                if (card.GetNumTargets() == 0)
                    return false;
            }
            else
            {
                if (!card.CanUse())
                    return false;
            }

            return true;
        }

        ContentManager _content;
        private int _emptyBarricadeCounter;
        protected STK1Manager_Card CardManager { get { return ALDARO_Game.Manager_Card; } }
        /// <summary>
        /// Builds a card given the card name.
        /// </summary>
        /// <param name="name">The Key to the Card Name to be built.</param>
        /// <returns>The Card.</returns>
        protected Card BuildCard(string name)
        {
            return CardManager.BuildCard(name, RC.Duel);
        }

        /// <summary>
        /// Passes a null ally, so Load adds no ally hero or ally cards.
        /// </summary>
        public Duel(Location location) : this(null, location) 
        {
            ShowTutorial = location.HasPopUps;
        }
        // Allied Pack Added.
        public Duel(GameCardPack ally, Location location)
        {
            this.Location = location;
            this.Ally = ally;
            this.UpdateState = DuelUpdateState.Inactive;

            // Factions must exist before Load, which fills them.
            InitialiseFactions();
            InitialiseCards();

            ShowTutorial = location.HasPopUps;
        }

        #region Locations/Factions/Cards

        /// <summary>
        /// Location properties.
        /// </summary>
        public Location Location { get; private set; }
        /// <summary>
        /// Ally Survivor Pack.
        /// </summary>
        public GameCardPack Ally { get; private set; }
        /// <summary>
        /// Do the Tuitorial Messages or not.
        /// </summary>
        public bool ShowTutorial { get; set; }
        /// <summary>
        /// All Cards owned by the Duel separated by Faction.
        /// </summary>
        public FactionCollection Factions { get; private set; }
        /// <summary>
        /// Initialse all Faction Cards.
        /// </summary>
        private void InitialiseFactions()
        {
            Factions = new FactionCollection();
        }
        /// <summary>
        /// List of Ordered lists of cards active in the game.
        /// </summary>
        private LinkedList<GameCardModel> _activeCards = new LinkedList<GameCardModel>();
        /// <summary>
        /// All Active Cards.
        /// </summary>
        public LinkedList<GameCardModel> ActiveCards { get { return _activeCards; } }
        /// <summary>
        /// Cards placed in player recharge slots.
        /// </summary>
        private LinkedList<GameCardModel> _playerStartQueue = new LinkedList<GameCardModel>();
        /// <summary>
        /// Cards placed in enemy recharge slots.
        /// </summary>
        private LinkedList<GameCardModel> _enemyStartQueue = new LinkedList<GameCardModel>();
        /// <summary>
        /// Cards placed in player recharge slots.
        /// </summary>
        private LinkedList<GameCardModel> _playerEndQueue = new LinkedList<GameCardModel>();
        /// <summary>
        /// Cards placed in enemy recharge slots.
        /// </summary>
        private LinkedList<GameCardModel> _enemyEndQueue = new LinkedList<GameCardModel>();
        /// <summary>
        /// Card deck views.
        /// </summary>
        public DrawableGameDeck[] DrawDecks { get; private set; }
        /// <summary>
        /// Current selectable cards.
        /// </summary>
        public GameCardModel[] SelectableCards { get; set; }

        public LinkedList<GameCardModel> PlayerStartQueue { get { return _playerStartQueue; } }
        public LinkedList<GameCardModel> EnemyStartQueue { get { return _enemyStartQueue; } }
        public LinkedList<GameCardModel> PlayerEndQueue { get { return _playerEndQueue; } }
        public LinkedList<GameCardModel> EnemyEndQueue { get { return _enemyEndQueue; } }

        /// <summary>
        /// Places the Cards in the correct locations and them into every deck.
        /// </summary>
        public void InitialiseCards()
        {
            // Nothing Selectable Yet decks haven't been built.
            SelectableCards = null;
        }
        /// <summary>
        /// Draw some cards.
        /// </summary>
        /// <param name="numCards"></param>
        /// <param name="faction"></param>
        /// <returns></returns>
        public int DrawCardsToHand(int numCards, out Card[] drawn, Faction faction)
        {
            // An empty deck gives a null array, not an empty one, so callers must check drawn
            // before use.
            if (Factions[faction].DuelDeck.Count == 0)
            {
                // The are no cards left to Draw
                // Return drawn empty and number of 0.
                drawn = null;

                return 0;
            }

            List<Card> CardsToDraw = new List<Card>();

            // When the deck is short, this takes every remaining card until GetTop returns null
            // and returns that count. With 3 cards and numCards 5, 3 are drawn and 3 returned.
            if (Factions[faction].DuelDeck.Count < numCards)
            {
                // Special Case: The Deck has fewer cards than amount we want to draw.
                // We return the amount we actually drew.

                int numDrawn = 0;
                while (true)
                {
                    Card c = Factions[faction].DuelDeck.GetTop();
                    if (c == null)
                    {
                        break;
                    }

                    Factions[faction].Hand.AddTop(c);
                    CardsToDraw.Add(c);
                    c.View.Subscribe();
                    c.UpdateView();
                    numDrawn++;
                }

                drawn = CardsToDraw.ToArray();
                return numDrawn;
            }
           
            // The deck holds at least numCards here, so GetTop always has a card. With 7 cards and
            // numCards 5, five move to the hand and two stay.
            for (int i = 0; i < numCards; ++i)
            {
                Card c = Factions[faction].DuelDeck.GetTop();
                Factions[faction].Hand.AddTop(c);
                CardsToDraw.Add(c);
            }

            foreach (Card c in CardsToDraw)
            {
                c.View.Subscribe();
                c.UpdateView();
            }

            drawn = CardsToDraw.ToArray();
            return numCards;
        }
        /// <summary>
        /// Remove the cards from the hands and let them be destroyed.
        /// </summary>
        /// <param name="cards"></param>
        /// <param name="faction"></param>
        public void RemoveCardsFromHand(Card c, Faction faction)
        {
            // A card not in this faction's hand is ignored. Its view is unsubscribed before it
            // leaves the hand.
            if (Factions[faction].Hand.Cards.Contains(c))
            {
                c.View.Unsubscribe();

                Factions[faction].Hand.Cards.Remove(c);
            }
        }
        #endregion

        #region Duel States

        /// <summary>
        /// The DuelState that we are in.
        /// </summary>
        public string CurrentState { get; private set; }
        /// <summary>
        /// DuelStates enclosed in their own classes.
        /// </summary>
        Dictionary<string, DuelState> _states = new Dictionary<string, DuelState>();
        public Dictionary<string, DuelState> States { get { return _states; } }

        /// <summary>
        /// Keys must match the names states give as Next and the string set in SetDuelState.
        /// Dictionary.Add throws on a duplicate key, so this may run only once per Duel; Load calls
        /// it.
        /// </summary>
        public void Initialise()
        {
            States.Add("PlayerTurn", new DuelState_PlayerTurn(this, "PlayerTurn"));
            States.Add("PlayerDraw", new DuelState_PlayerDraw(this, "PlayerDraw"));
            States.Add("PlayerTurnStart", new DuelState_PlayerTurnStart(this, "PlayerTurnStart"));
            States.Add("PlayerPlay", new DuelState_PlayerPlay(this, "PlayerPlay"));
            States.Add("PlayerTurnEnd", new DuelState_PlayerTurnEnd(this, "PlayerTurnEnd"));
            States.Add("PlayerDiscard", new DuelState_PlayerDiscard(this, "PlayerDiscard"));
            States.Add("EnemyTurn", new DuelState_EnemyTurn(this, "EnemyTurn"));
            States.Add("EnemyAttackPlayer", new DuelState_EnemyAttackPlayer(this, "EnemyAttackPlayer"));
            States.Add("EnemyEffects", new DuelState_EnemyEffects(this, "EnemyEffects"));
            States.Add("EnemyAttackBarricades", new DuelState_EnemyAttackBarricades(this, "EnemyAttackBarricades"));
            States.Add("EnemyTurnEnd", new DuelState_EnemyTurnEnd(this, "EnemyTurnEnd"));
            States.Add("EnemySort", new DuelState_EnemySort(this, "EnemySort"));
            States.Add("EnemyPlace", new DuelState_EnemyPlace(this, "EnemyPlace"));
            States.Add("EnemyDraw", new DuelState_EnemyDraw(this, "EnemyDraw"));
        }

        /// <summary>
        /// Load the table, the card sets and the decks for the duel.
        /// </summary>
        public void Load(ContentManager content)
        {
            // RigidBody
            if (!_staticLoaded)
            {
                // The table model is shared by every Duel and loaded once per process, using the
                // first Duel's ContentManager.
                _model = new RigidBodyModel(content, "Models/MDL_TableMarkers");
                _model.AddAnimationTrack(TableAnim.Idle, 0, 3);
                _model.Texture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/System/TEX_TableSheet");
                _staticLoaded = true;
            }
            // Kept for the deck loader tasks, which use it after being queued here.
            _content = content;
            
            Initialise();
            
            GameCardSlot.LoadContent(content);
            ALDARO_Game.Manager_Card.LoadCardSet("Cards/TriggerCards/CSET_Trigger_Duel");
            ALDARO_Game.Manager_Card.LoadCardSet("Cards/GameCards/CSET_GamePack_Barricades_01");
            ALDARO_Game.Manager_Card.LoadCardSet("Cards/GameCards/CSET_GamePack_Miscellaneous");

            #region Enemy Deck
            foreach (string packfilename in Location.EnemyPacks)
            {
                var enemydeck = content.Load<ALDARO.FileTypes.Cards.PackGame>(packfilename);
                GameCardPack enemypack = new GameCardPack(enemydeck);

                // Each enemy pack gives one hero plus its cards to the enemy deck.
                Factions[Faction.Enemy].Heroes.AddTop(enemypack.DrawHeroCard(RC.Duel));
                Factions[Faction.Enemy].DuelDeck.AppendDeck(enemypack.DrawCards(RC.Duel));
            }
            #endregion

            #region PlayerDeck and Barricades

            // Barricades.
            var barricadesdeck = content.Load<ALDARO.FileTypes.Cards.PackGame>(Location.Barricades);
            GameCardPack barricades = new GameCardPack(barricadesdeck);
            Factions[Faction.Neutral].DuelDeck.AppendDeck(barricades.DrawCards(RC.Duel, false));

            // Player Pack. Maybe Location Override.
            GameCardPack playerpack;
            // A location can replace the campaign's current duel pack with its own.
            if (Location.UsesCustomPlayerPack)
            {
                var playerdeck = content.Load<ALDARO.FileTypes.Cards.PackGame>(Location.PlayerPack);
                playerpack = new GameCardPack(playerdeck);
            }
            else
            {
                playerpack = ALDARO_Game.Manager_Campaign.CurrentDuelPack;
            }

            // The player's hero is added before the ally's, and both go onto Heroes with AddTop.
            Factions[Faction.Player].Heroes.AddTop(playerpack.DrawHeroCard(RC.Duel));
            Factions[Faction.Player].DuelDeck.AppendDeck(playerpack.DrawCards(RC.Duel));
            
            // Allied Pack Exists.
            if(Ally != null)
            {
                Factions[Faction.Player].Heroes.AddTop(Ally.DrawHeroCard(RC.Duel));
                Factions[Faction.Player].DuelDeck.AppendDeck(Ally.DrawCards(RC.Duel));
            }

            // Shuffle 'em up!
            Factions[Faction.Enemy].DuelDeck.Shuffle();
            Factions[Faction.Player].DuelDeck.Shuffle();

            #endregion

            // Enemy Heroes.
            int counter = 0;
            // Slot indices count up from 0 in the reverse of the Heroes.Cards order.
            foreach (Card c in Factions[Faction.Enemy].Heroes.Cards.Reverse())
            {
                GameCardModel card = (GameCardModel)c.Model;
                card.CurrentSlot = new GameCardSlot(CardRow.EnemySwarms, counter);

                _activeCards.AddLast(card);
                counter++;
            }

            // Player Heroes.
            counter = 0;
            foreach (Card c in Factions[Faction.Player].Heroes.Cards.Reverse())
            {
                GameCardModel card = (GameCardModel)c.Model;
                card.CurrentSlot = new GameCardSlot(CardRow.PlayerSurvivors, counter);

                _activeCards.AddLast(card);
                counter++;
            }

            // Barricades.
            counter = 4;
            foreach (Card c in Factions[Faction.Neutral].DuelDeck.Cards)
            {
                GameCardModel card = (GameCardModel)c.Model;
                card.CurrentSlot = new GameCardSlot(CardRow.Barricades, counter);

                _activeCards.AddLast(card);
                counter--;
            }
            // Barricades take slots from 4 downward, and the counter ends at the highest free
            // slot, which LoadNullCards fills down to 0. With 3 barricades they take slots 4, 3
            // and 2, the counter ends at 1, and null cards fill slots 1 and 0.
            _emptyBarricadeCounter = counter;

             #region NullCard
                // Need To Generate 5 Null Cards for Graveyards
                for (int i = 0; i < 5; ++i)
                {
                    // Five null cards are put into the neutral graveyard.
                    Factions[Faction.Neutral].Graveyard.AddTop(BuildCard("NullCard"));
                }
             #endregion

            // Finalise and prepare to display.
            // Necessary to Load so the textures are in physical media before we attempt
            // to use them in a background load (***)
            foreach (GameCardModel c in ActiveCards)
            {
                // Each queued LoadCardElement task subscribes the front entry of _pendingViewLoads
                // and then removes it, so exactly one task must be added per entry. A task that
                // runs with the list empty throws, because First is null.
                _pendingViewLoads.AddLast(c.Card.View);
                (ALDARO_Game.Manager_Asset).AddLoadTask(LoadCardElement);
            }

            // Null Cards.
            (ALDARO_Game.Manager_Asset).AddLoadTask(LoadNullCards);

            // Enemy Deck Viewer.
            DrawDecks = new DrawableGameDeck[5];
            (ALDARO_Game.Manager_Asset).AddLoadTask(LoadDrawableDeckEnemy);
            (ALDARO_Game.Manager_Asset).AddLoadTask(LoadDrawableDeckPlayer);
            (ALDARO_Game.Manager_Asset).AddLoadTask(LoadDrawableDeckBarricades);

            (ALDARO_Game.Manager_Asset).AddLoadTask(SetDuelState);

        }

        private LinkedList<CardView> _pendingViewLoads = new LinkedList<CardView>();
        private void LoadCardElement()
        {
            _pendingViewLoads.First.Value.Subscribe();
            _pendingViewLoads.RemoveFirst();
        }

        private void LoadDrawableDeckEnemy()
        {
            DrawableGameDeck.LoadContent(_content);

            // Deck Title Paper.
            var toptex = _content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/Cards/PackCards/TEX_PackCard_Zombie01");
            // Index 0 is the enemy deck and 1 the enemy graveyard. Index 2 is the barricade
            // graveyard. Indices 3 and 4 are the player's graveyard and deck.
            DrawDecks[0] = new DrawableGameDeck(GameDeckIcon.Hand, CardRow.EnemySwarms, toptex, Factions[Faction.Enemy].DuelDeck);
            DrawDecks[1] = new DrawableGameDeck(GameDeckIcon.Graveyard, CardRow.EnemyDeploy, toptex, Factions[Faction.Enemy].Graveyard);
        }

        private void LoadDrawableDeckBarricades()
        {
            // Deck Title Paper.
            var toptex = _content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/Cards/PackCards/TEX_PackCard_BarricadeRes01");
            DrawDecks[2] = new DrawableGameDeck(GameDeckIcon.Graveyard, CardRow.Barricades, toptex, Factions[Faction.Neutral].Graveyard);
        }

        private void LoadDrawableDeckPlayer()
        {
            // Deck Title Paper.
            var toptex = _content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/Cards/PackCards/TEX_PackCard_Human01");
            DrawDecks[3] = new DrawableGameDeck(GameDeckIcon.Graveyard, CardRow.PlayerDeploy, toptex, Factions[Faction.Player].Graveyard);
            DrawDecks[4] = new DrawableGameDeck(GameDeckIcon.Hand, CardRow.PlayerSurvivors, toptex, Factions[Faction.Player].DuelDeck);
        }

        private void SetDuelState()
        {
            // The duel opens on the enemy draw. Until this task runs, CurrentState is null.
            // Update, DrawTable and CancelAction all index States with it, and a null key throws
            // ArgumentNullException.
            CurrentState = "EnemyDraw";

            (States[CurrentState]).OnTakeFocus();
        }
        /// <summary>
        /// Fill the barricade slots and enemy and player decks 
        /// with null cards.
        /// </summary>
        private void LoadNullCards()
        {
            // Fill Barricade.

            while (_emptyBarricadeCounter >= 0)
            {
                // Fills free barricade slots from _emptyBarricadeCounter down to 0. With a full
                // row of five barricades the counter is already -1, and nothing is added.
                GameCardModel c = (GameCardModel)BuildCard("NullCard").Model;
                c.CurrentSlot = new GameCardSlot(CardRow.Barricades, _emptyBarricadeCounter);
                _activeCards.AddLast(c);
                _emptyBarricadeCounter--;
            }

            // Five placeholder cards per deploy row, in slots 0 to 4, for the enemy and the
            // player. Their views are subscribed here directly, not through _pendingViewLoads.
            for (int i = 0; i < 5; ++i)
            {
                GameCardModel c = (GameCardModel)BuildCard("NullCard").Model;
                c.CurrentSlot = new GameCardSlot(CardRow.EnemyDeploy, i);
                _activeCards.AddLast(c);

                c.Card.View.Subscribe();

                c = (GameCardModel)BuildCard("NullCard").Model;
                c.CurrentSlot = new GameCardSlot(CardRow.PlayerDeploy, i);
                _activeCards.AddLast(c);

                c.Card.View.Subscribe();
            }
        }

        public void Unload()
        {
            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentDuelState"] = "Unloading";
            foreach (GameCardModel c in _activeCards)
                c.Card.Destroy();

            foreach (GameCardModel c in PlayerStartQueue)
            {
                if (c.Card != null) c.Card.Destroy();
            }

            foreach (GameCardModel c in PlayerEndQueue)
            {
                if (c.Card != null) c.Card.Destroy();
            }

            foreach (GameCardModel c in EnemyStartQueue)
            {
                if (c.Card != null) c.Card.Destroy();
            }

            foreach (GameCardModel c in EnemyEndQueue)
            {
                if (c.Card != null) c.Card.Destroy();
            }

            Factions.Destroy();

            // Pending cleanups run now, whatever their remaining frame count.
            foreach (CardCleaner c in _toClean)
            {
                c.View.CleanUp();
            }
            _toClean.Clear();

            // ToArray takes a copy so the dictionary can be cleared afterward. BaseCards is
            // static, so this disposes render targets held at class level, not only this duel's.
            foreach(GameCardView.BaseCard c in GameCardView.BaseCards.Values.ToArray()) 
            {
                c.Target.Dispose();
                c.Target=null;
            }
            ALDARO.Cards.GameCards.GameCardView.BaseCards.Clear();

            ALDARO.Time.Timeline timeline;
            // The DuelActions timeline is cleared only if it exists.
            if (ALDARO_Game.Manager_Time.Timelines.TryGetValue("DuelActions", out timeline))
            {
                timeline.Clear();
            }
            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentLocation"] = "None";
            ALDARO_Game.Manager_Debug.GameStateInfo["SelectedCard"] = "None";
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";
            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentDuelState"] = "Unloaded";
        }
        #endregion

        #region Action Queue

        /// <summary>
        /// Queue of DuelActions to be performed.
        /// </summary>
        private LinkedList<DuelAction> _actions = new LinkedList<DuelAction>();
        /// <summary>
        /// State of Update function for blocking changes in existing frame.
        /// </summary>
        public DuelUpdateState UpdateState { get; set; }

        private class CardCleaner
        {
            public GameCardView View;
            /// <summary>
            /// Number of Update calls left before CleanUp. At 60 updates a second this is one
            /// second.
            /// </summary>
            public int Frame = 60;
        }
        private LinkedList<CardCleaner> _toClean = new LinkedList<CardCleaner>();

        public void PostCleanUp(ALDARO.Cards.CardView view)
        {
            // Cleanup is delayed by the frame countdown rather than done now. The view must be a
            // GameCardView, or the cast throws.
            CardCleaner cc = new CardCleaner();
            cc.View = (GameCardView)view;

            _toClean.AddLast(cc);
        }

        public void Update()
        {
            // Garbage Collect.
            if (_toClean.Count > 0)
            {
                // Removals are gathered first because removing from a LinkedList inside its own
                // foreach throws InvalidOperationException.
                List<CardCleaner> toRemove = new List<CardCleaner>();
                foreach (CardCleaner c in _toClean)
                {
                    c.Frame--;

                    if (c.Frame <= 0)
                    {
                        c.View.CleanUp();
                        toRemove.Add(c);
                    }
                }

                foreach (CardCleaner c in toRemove)
                {
                    _toClean.Remove(c);
                }
            }

            // The state machine, the outcome handling and the deferred check run only when no
            // actions are queued. The pending view cleanup above runs on every call regardless.
            if (!Blocked)
            {
                #region SM
                DuelState ds = States[CurrentState];
                ds.Update();

                switch (Outcome)
                {
                    case DuelOutcome.Win:
                        ALDARO_Game.Manager_Campaign.EndDuel(DuelOutcome.Win);
                        ((Screens.LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelLayout_01")).TriggerTransition("Win");
                        break;
                    case DuelOutcome.Lose:
                        ALDARO_Game.Manager_Campaign.EndDuel(DuelOutcome.Lose);
                       ((Screens.LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelLayout_01")).TriggerTransition("Lose");
                        
                        break;
                    // A retreat is reported to the campaign as a retreat but plays the Lose
                    // transition.
                    case DuelOutcome.Retreat:
                        ALDARO_Game.Manager_Campaign.EndDuel(DuelOutcome.Retreat);
                        ((Screens.LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelLayout_01")).TriggerTransition("Lose");
                        break;
                }

                // OnLoseFocus runs before CurrentState changes and OnTakeFocus runs after, so each
                // state is current during its own call. Next must name a key added in Initialise.
                if (ds.Complete)
                {
                    (ds).OnLoseFocus();

                    CurrentState = ds.Next;

                    (States[CurrentState]).OnTakeFocus();
                }

                // Every entry is used, so all five must be filled by the deck loader tasks before
                // an unblocked update. Entries stay null until then.
                foreach (DrawableGameDeck d in DrawDecks)
                {
                    d.Update();
                }
                #endregion

                // Runs after the state update so it sees changes made by this frame's state.
                if (_checkProgress)
                    CheckDeferred();
            }
        }

        public void DrawTable()
        {
            // Pushes a translation of (-150, 1580, 0) for the table model. The matching
            // PopWorldMatrix follows the draw.
            ALDARO_Game.Manager_Graphics.TransformWorldMatrix(Matrix.CreateTranslation(-150f, 1580f, 0));
            _model.Draw(TableAnim.Idle, 0);
            ALDARO_Game.Manager_Graphics.PopWorldMatrix();

            GameCardSlot.UpdateMarkers();

            DuelState state = States[CurrentState];
            if (state.PlayerSelection != null && state.PlayerSelection.CurrentSlot != null)
                state.PlayerSelection.CurrentSlot.DrawActiveMarker();

            // Same requirement as in Update: all five DrawDecks entries must be filled before
            // drawing.
            foreach (DrawableGameDeck d in DrawDecks)
            {
                d.Draw();
            }

            foreach (GameCardModel c in _activeCards)
            {
                if (c.CurrentSlot != null)
                    c.CurrentSlot.Draw(c);
            }

            // Null while nothing is selectable, as set in InitialiseCards.
            if (SelectableCards != null)
            {
                foreach (GameCardModel c in SelectableCards)
                {
                    if (c.CurrentSlot != null)
                        c.CurrentSlot.DrawValidMarker();
                }
            }
        }

        /// <summary>
        /// Enqueue a DuelAction. At the moment any time an action is queued and executed the player
        /// will not be able to interact with the game.
        /// </summary>
        /// <param name="action"></param>
        public void EnqueueAction(DuelAction action)
        {
            // Each queued action adds one to Blocking and each DequeueAction removes one, so the
            // duel stays blocked until all are dequeued.
            _actions.AddLast(action);

            Blocking += 1;
        }
        /// <summary>
        /// Dequeue the DuelAction.
        /// </summary>
        public void DequeueAction()
        {
            // Does nothing on an empty queue. The count is lowered only while it is above zero.
            if (_actions.Count > 0)
            {
                _actions.RemoveFirst();
            }

            if (Blocking > 0)
            {
                Blocking -= 1;
            }
        }
        /// <summary>
        /// Return the next DuelAction in the queue.
        /// </summary>
        /// <returns></returns>
        protected DuelAction GetAction()
        {
            // Return the first one in sequence.
            // If no actions return null.

            if (_actions.Count == 0)
            {
                // A null return means no action is pending.
                return null;
            }
            else
            {
                return _actions.First.Value;
            }
        }

        /// <summary>
        /// How many actions are remaining before the Player can take control again.
        /// </summary>
        private int Blocking
        {
            get 
            { 
                return _blocking; 
            }
            set
            {
                // Clamped at zero, so extra dequeues never push the count below zero.
                _blocking = value;
                if (_blocking < 0)
                    _blocking = 0;

                // The self-assignment reruns the current state's PlayerSelection setter once the
                // last queued action is gone.
                if (_blocking == 0)
                    States[CurrentState].PlayerSelection = States[CurrentState].PlayerSelection;
            }
        }

        /// <summary>
        /// Determine whether the player or a card is currently blocked from entering into
        /// a new state.
        /// </summary>
        public bool Blocked
        {
            get { return Blocking > 0; }
        }

        #endregion

        #region Debugging
        
        /// <summary>
        /// Pause the render targets to make debugging faster.
        /// </summary>
        public void PauseRenderTargets()
        {
            // DrawDecks is null until Load queues the deck loaders.
            if (DrawDecks == null)
            {
                return;
            }
            
            foreach (DrawableGameDeck d in DrawDecks)
            {
                d.PauseRenderTarget();
            }
        }
        /// <summary>
        /// Reset the render targets.
        /// </summary>
        public void ResetRenderTargets()
        {
            if (DrawDecks == null)
            {
                return;
            }

            foreach (DrawableGameDeck d in DrawDecks)
            {
                d.ResetRenderTarget();
            }
        }
        #endregion

        #region Enumerators
        private enum TableAnim
        {
            Idle
        }
        #endregion

        #region DataStructures
        public class FactionCollection
        {
            public class FactionCards
            {
                /// <summary>
                /// Pure list of duel cards.
                /// </summary>
                public Deck DuelDeck { get; private set; }
                /// <summary>
                /// Cards in the Players Hand.
                /// </summary>
                public Deck Hand { get; private set; }
                /// <summary>
                /// Heroes for this duel.
                /// </summary>
                public Deck Heroes { get; private set; }
                /// <summary>
                /// Killed Cards.
                /// </summary>
                public Deck Graveyard { get; private set; }

                public FactionCards()
                {
                    DuelDeck = new Deck();
                    Hand = new Deck();
                    Heroes = new Deck();
                    Graveyard = new Deck();
                }
            }

            private FactionCards[] _factions;
            public FactionCollection()
            {
                // One entry per Faction, indexed by (int)faction, so Faction values must lie in 0
                // to 2. Any other value throws IndexOutOfRangeException.
                _factions = new FactionCards[3];

                for (int i = 0; i < _factions.Length; ++i)
                {
                    _factions[i] = new FactionCards();
                }
            }

            /// <summary>
            /// Get the specific faction.
            /// </summary>
            /// <param name="faction"></param>
            public FactionCards this[Faction faction]
            {
                get { return _factions[((int)faction)]; }
            }

            public void Destroy()
            {
                foreach (FactionCards c in _factions)
                {
                    c.DuelDeck.Destroy();
                    c.Hand.Destroy();
                    c.Heroes.Destroy();
                    c.Graveyard.Destroy();
                }
            }
        }
        #endregion
    }
}
