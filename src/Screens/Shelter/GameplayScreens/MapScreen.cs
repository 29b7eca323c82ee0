/*
 * Draws the current campaign map, pans it on free drag and opens a location on click. A click on a
 * location shows the investigate screen and wires its Ignore and Investigate callbacks to the
 * location pop-up. It then reloads that pop-up with the new location. Update watches the map's
 * progress, and once enough key locations are done it shows a map-complete card whose trigger
 * marks the map Complete. The MapComplete flag keeps the card from being raised again until the
 * trigger fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class MapScreen : Screen
    {
        protected STK1Manager_Campaign CampaignManager { get { return ALDARO_Game.Manager_Campaign; } }

        /// <summary>
        /// Handed to the map-complete pop-up as its CompletionTrigger. Firing it runs
        /// OnMapComplete.
        /// </summary>
        private Trigger _completionTrigger;

        public MapScreen()
        {
            LocalInputs = InputSample.Click | InputSample.FreeDrag;
            _completionTrigger = new Trigger(OnMapComplete);
        }

        protected override void Load(ContentManager content)
        {
            base.Load(content);

            ALDARO.GameLogic.Map currentMap = CampaignManager.CurrentMap;

            currentMap.Load();

            // A map that is not fixed is given an initial position from Vector2.Zero.
            if (currentMap != null && !currentMap.IsMapFixed)
            {
                currentMap.UpdatePosition(Vector2.Zero);
            }

            
        }

        public override void UnloadContent()
        {
            CampaignManager.CurrentMap.Unload();
            base.UnloadContent();
        }

        protected override bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {
            ALDARO.GameLogic.Map map = CampaignManager.CurrentMap;

            bool handled = false;

            switch (sample)
            {
                case InputSample.Click:
                    ALDARO.GameLogic.Location location = map.GetLocation(input.Position);

                    if (location != null)
                    {
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");

                        LocationScreen locationScreen = (LocationScreen)ALDARO_Game.Manager_Screen.GetScreen("LocationScreen_01");

                        CampaignMapInvestigateScreen investigateScreen = (CampaignMapInvestigateScreen)ALDARO_Game.Manager_Screen.GetScreen("CampaignMapInvestigateScreen_01");
                        investigateScreen.Show();

                        investigateScreen.OnIgnore = locationScreen.OnIgnore;
                        investigateScreen.OnInvestigate = locationScreen.OnInvestigate;
                        investigateScreen.CurrentLocation = location;

                        // Unloading, setting the location and loading again, in this order,
                        // rebuilds the pop-up's card for the new location before the pop-up is
                        // enabled.
                        locationScreen.UnloadContent();
                        locationScreen.CurrentLocation = location;
                        locationScreen.LoadContent();
                        locationScreen.Enabled = true;


                        handled = true;

                    }
                    // A click that hits no location returns false without reaching the base
                    // handler.
                    if (!handled)
                    {
                        return false;
                    }
                    return true;


                case InputSample.FreeDrag:
                    map.UpdatePosition(input.Position);
                    return true;
            }

            return base.HandleNewInputLocal(input, sample);
        }

        private bool MapComplete;

        public override void Update(GameTime gameTime)
        {
            // A NumKeyLocations of -1 turns this check off. For example, with 3 key locations the
            // card appears on the first update where ProgressCounter reaches 3, and the flag stops
            // it from repeating.
            if (CampaignManager.CurrentMap.NumKeyLocations != -1 && CampaignManager.CurrentMap.ProgressCounter >= CampaignManager.CurrentMap.NumKeyLocations && !MapComplete)
            {
                MapComplete = true;

                ST_CardPopUpScreen mapCompleteScreen = (ST_CardPopUpScreen)ALDARO_Game.Manager_Screen.GetScreen("MapCompleteScreen_01");
                mapCompleteScreen.UnloadContent();

                // Reset so the trigger can fire again for this completion.
                _completionTrigger.Reset();
                mapCompleteScreen.CompletionTrigger = _completionTrigger;

                ALDARO_Game.Manager_Card.LoadCardSet("Cards/TriggerCards/CSET_Trigger_Map");
                
                mapCompleteScreen.DisplayCard = ALDARO_Game.Manager_Card.BuildCard("MapComplete", RC.Map).View;
                mapCompleteScreen.LoadContent();
                mapCompleteScreen.Enabled = true;
            }

            base.Update(gameTime);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            CampaignManager.CurrentMap.Draw(spriteBatch);

            base.DrawContents(spriteBatch);
        }

        /// <summary>
        /// Runs when the pop-up fires the trigger. Clearing MapComplete lets a later completion
        /// show the card again.
        /// </summary>
        private void OnMapComplete()
        {
            MapComplete = false;

            ALDARO_Game.Manager_Campaign.CurrentMap.Complete = true;
        }

        public override void UpdateLayout(bool ads)
        {
            int myHeight = PortraitRect.Height;

            if (ads)
            {
                // For example, an 800-high screen with ads gives the map 720 pixels.
                myHeight -= 80;
            }

            ALDARO_Game.Manager_Campaign.CurrentMap.RefreshPositions(myHeight, ads);

            base.UpdateLayout(ads);
        }


    }
}
