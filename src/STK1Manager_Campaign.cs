/*
 * Runs the single-player campaign: LoadContent maps campaign names to content paths,
 * StartNewCampaign or LoadData builds a Campaign and its CampaignState, and most properties read
 * through that state, returning null when no campaign is active. Duels live inside the campaign
 * state, so StartDuel and EndDuel read and write it through CurrentDuel. OnUpdate advances an
 * active duel and, every 30 updates, disposes base card render targets that no card references.
 * KillSwitch tears down the duel and the campaign, then runs the same card cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using static ALDARO.STK1_GameComponents;
using ALDARO.FileTypes.Campaign;
using ALDARO.FileTypes.Cards;
using ALDARO.FileTypes.MetaData;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic;

namespace ALDARO
{
    public class STK1Manager_Campaign : STK1Manager
    {
        /// <summary>
        /// Filled once in LoadContent; StartNewCampaign or LoadData before that, or with an unknown
        /// name, throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> CampaignPaths = new Dictionary<string, string>();
        /// <summary>
        /// Changed only when a non-null duel is assigned, so it keeps the last duel's location
        /// after the duel is cleared.
        /// </summary>
        public ALDARO.GameLogic.Location CurrentLocation { get; private set; }
        private GameLogic.Campaign CurrentCampaign;
        private CampaignState CurrentCampaignState;

        //Reward Points
        public int NumRewardPoints;

        public STK1Manager_Campaign(Game game)
            : base(game, UpdatePriorities.Manager_Campaign, DrawPriorities.Manager_Campaign)
        {
            DisplayName = "Campaign Manager";
        }

        //Duel Stuff
        public Duel CurrentDuel
        {
            get
            {
                if (CurrentCampaignState == null)
                    return null;
                else
                    return CurrentCampaignState.CurrentDuel;
            }
            // With no campaign state the duel is dropped, but CurrentLocation still follows a
            // non-null value.
            set
            {
                if (CurrentCampaignState != null)
                    CurrentCampaignState.CurrentDuel = value;

                if (value != null)
                    CurrentLocation = value.Location;
            }
        }
        /// <summary>
        /// Needs an active campaign, since SelectedAlly reads the campaign state. Clearing _builder
        /// makes the next GetDeckBuilder call create a new one.
        /// </summary>
        public void StartDuel(ALDARO.GameLogic.Location location)
        {
            if (CurrentDuel != null)
                throw new InvalidOperationException("Concurrent duels not supported");

            _builder = null;

            if (SelectedAlly != -1)
                CurrentDuel = new Duel(Allies[SelectedAlly], location);
            else
                CurrentDuel = new Duel(location);

            // Load goes through the getter, which reads the duel back from the campaign state.
            CurrentDuel.Load(Game.Content);
        }
        public void EndDuel(DuelOutcome outcome)
        {
            if (CurrentDuel == null)    
                throw new InvalidOperationException("Attempting to end non-existant duel");

            // Only Win changes campaign progress: the location is marked completed and its points
            // are added, so 5 points plus a location worth 3 gives 8. The other outcomes only
            // close the duel.
            switch (outcome)
            {
                case DuelOutcome.Win:
                    CurrentDuel.Location.Completed = true;
                    this.NumRewardPoints += CurrentDuel.Location.NumRewardPoints;
                    break;
                case DuelOutcome.Lose:
                    break;
                case DuelOutcome.Retreat:
                    break;
                case DuelOutcome.Draw:
                    break;
            }

            // Unload must come before clearing, because afterwards CurrentDuel reads back null.
            CurrentDuel.Unload();
            CurrentDuel = null;
        }



        //Campaign Stuff
        public string[] Campaigns { get { return CampaignPaths.Keys.ToArray(); } }

        public ALDARO.GameLogic.Map CurrentMap
        {
            get
            {
                if (CurrentCampaignState == null)
                    return null;
                else
                    return CurrentCampaignState.CurrentMap;
            }
        }
        /// <summary>
        /// Initialise runs on the new state; LoadData skips it and fills the state from a stream
        /// instead.
        /// </summary>
        public void StartNewCampaign(string name)
        {
            FileTypes.Campaign.Campaign campaign = Game.Content.Load<FileTypes.Campaign.Campaign>(CampaignPaths[name]);
            CurrentCampaign = new GameLogic.Campaign(campaign);
            CurrentCampaignState = new CampaignState(CurrentCampaign);
            CurrentCampaignState.Initialise();
        }
        /// <summary>
        /// After this, the properties that check for a campaign state return null.
        /// </summary>
        public void EndCampaign()
        {
            CurrentCampaign = null;
            CurrentCampaignState = null;
        }
        public GameCardPack CurrentDuelPack
        {
            get
            {
                if (CurrentCampaignState != null)
                    return CurrentCampaignState.DuelPack;
                else
                    return null;
            }
        }
        public GameCardPack CollectedCards
        {
            get
            {
                if (CurrentCampaignState != null)
                    return CurrentCampaignState.CollectedCards;
                else
                    return null;
            }
        }
        public int NumberOfAvailablePacks
        {
            // Allies plus one, so two allies give 3; throws if no campaign is active.
            get { return CurrentCampaignState.NumberOfAllies + 1;}
        }

        //Deck Builder
        private DeckBuilder _builder;
        /// <summary>
        /// One builder per campaign, created on first request and kept until StartDuel clears it;
        /// returns null when no campaign is active.
        /// </summary>
        public DeckBuilder GetDeckBuilder()
        {
            if (CurrentCampaignState != null && _builder == null)
                _builder = new DeckBuilder();
            return _builder;
        }

        //Card Reward
        public void RewardPlayer(string cardname)
        {
            //Add card to player's card pack collection
            CollectedCards.Cards.Add(cardname);
        }

        //Add Ally
        public void AddAlly(string name)
        {
            // The ally's pack is loaded as content under the given name, which also becomes the
            // pack's name.
            PackGame pack = Game.Content.Load<PackGame>(name);
            CurrentCampaignState.Allies.Add(new GameCardPack(pack, name));
            // The first ally added is selected automatically, and the SelectedAlly setter then
            // saves the game.
            if (SelectedAlly == -1)
                SelectedAlly = 0;
        }

        //Get Allies
        public GameCardPack[] Allies
        {
            get 
            {
                // Returns null rather than an empty array when there are no allies, and a copy of
                // the list otherwise.
                if (CurrentCampaignState == null || CurrentCampaignState.Allies.Count == 0)
                    return null;
                return CurrentCampaignState.Allies.ToArray(); 
            }
        }

        //Set Selected Ally
        public int SelectedAlly
        {
            get { return CurrentCampaignState.SelectedAlly; }
            set
            {
                // Every change of selection is written to the state and saved straight away.
                CurrentCampaignState.SelectedAlly = value;
                STKGame.SaveData();
            }
        }
        
        //End Map
        public void EndMap()
        {
            // Once the trial limit is reached the map is not ended and nothing is saved, so
            // MapIndex stays where it is.
            if (!((ALDARO_Game)Game).TrialLimitReached)
            {
                CurrentCampaignState.EndMap();
                ((ALDARO_Game)Game).SaveData();
            }
        }

        //MapIndex
        public int MapIndex { get { return CurrentCampaignState.MapIndex; } }

        //IsFirstDuel
        public bool IsFirstDuel
        {
            get
            {
                // True only before any progress on the first map; needs an active campaign for
                // both MapIndex and CurrentMap.
                if (MapIndex == 0 && CurrentMap.ProgressCounter == 0)
                    return true;
                return false;
            }
        }
        protected override void LoadContent()
        {
            // Each metadata value becomes a path under Campaigns/SinglePlayer, so the value "Main"
            // maps to "Campaigns/SinglePlayer/Main"; a duplicate key makes Add throw.
            Meta_CampaignManager meta = Game.Content.Load<Meta_CampaignManager>("Campaigns/Campaign_MetaData");
            foreach(KeyValuePair<string, string> pair in meta.SinglePlayerCampaigns)
                CampaignPaths.Add(pair.Key, "Campaigns/SinglePlayer/" + pair.Value);

            base.LoadContent();
        }
        #region --------------------------------------------------------------KILL SWITCH
        public void KillSwitch()
        {
            // The duel is unloaded before the state is dropped, because CurrentDuel reads through
            // the state and would return null afterwards.
            if (CurrentDuel != null)
            {
                CurrentDuel.Unload();
                CurrentDuel = null;
            }

            if (CurrentCampaignState != null)
            {
                CurrentCampaignState = null;
            }

            if (CurrentCampaign != null)
            {
                CurrentCampaign = null;
            }

            UnloadGameCards();
        }
        #endregion

        #region Garbage collect game cards

        /// <summary>
        /// Keys are collected first and removed after the loop, so the dictionary is not changed
        /// while it is enumerated. Only entries with no references have their render target
        /// disposed and are removed.
        /// </summary>
        private void UnloadGameCards()
        {
            if (GameCardView.BaseCards != null)
            {
                var remove = new List<string>();
                foreach (var pair in GameCardView.BaseCards.ToArray())
                {
                    if (pair.Value.References.Count == 0)
                    {
                        pair.Value.Target.Dispose();
                        pair.Value.Target = null;

                        remove.Add(pair.Key);
                    }
                }

                foreach (var r in remove)
                    GameCardView.BaseCards.Remove(r);
            }
        }

        #endregion

        #region Update and Draw
        /// <summary>
        /// Counts updates between card cleanups; at 60 updates a second, the cleanup runs twice a
        /// second.
        /// </summary>
        int ticker;
        protected override void OnUpdate(GameTime gameTime)
        {
            //Update Dual
            if (CurrentDuel != null && CurrentDuel.UpdateState == DuelUpdateState.Active)
                CurrentDuel.Update();

            ticker++;
            if (ticker == 30)
            {
                ticker = 0;
                UnloadGameCards();
            }

            base.OnUpdate(gameTime);
        }
        #endregion
        #region Save // Load
        /// <summary>
        /// Always uses the first key of CampaignPaths as the campaign, and throws if none was
        /// registered. The result is whatever the campaign state reports for the stream.
        /// </summary>
        public bool LoadData(System.IO.FileStream stream)
        {
            //First Load the Campaign Asset from XNB File
            FileTypes.Campaign.Campaign campaign = Game.Content.Load<FileTypes.Campaign.Campaign>(CampaignPaths[Campaigns[0]]);
            CurrentCampaign = new GameLogic.Campaign(campaign);
            CurrentCampaignState = new CampaignState(CurrentCampaign);

            //Then Use Campaign State to Load
            return CurrentCampaignState.LoadData(stream);
        }

        /// <summary>
        /// Needs an active campaign state.
        /// </summary>
        public bool SaveData(System.IO.FileStream stream)
        {
            return CurrentCampaignState.SaveData(stream);
        }
        #endregion
    }
}
