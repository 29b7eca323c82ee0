/*
 * Provides the deck builder's button panel. Sort opens the sort screen, Save commits the
 * campaign's DeckBuilder and then saves game data, and Reset reverts the builder and the deck
 * screen. Update recomputes button states every frame: Reset needs a dirty builder, and Save needs
 * that plus the builder's CanSave. Initialise fetches the builder and looks up the two sibling
 * screens once, so the buttons must not be pressed before it runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.Graphics;
using ALDARO.GameLogic;
using ALDARO.Cards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignDeckOptions : ST_ButtonScreen
    {
        private Button _buttonSort;
        private Button _buttonSave;
        private Button _buttonReset;

        private DeckBuilder _builder;

        private CampaignDeckScreen _deckScreen;
        private CampaignDeckSortScreen _sortScreen;

        public CampaignDeckOptions()
            : base()
        {
            _buttonSort = new TextureButton(new Rectangle(180, 120, 120, 120), @"Textures/Menus/Map/TEX_GUI_ButtonSort", DoSort);
            _buttonSave = new TextButton(new Rectangle(300, 120, 180, 60), "Save", @"Textures/Menus/Map/TEX_GUI_ButtonDeckBuilder", DoSave);
            _buttonReset = new TextButton(new Rectangle(300, 180, 180, 60), "Reset", @"Textures/Menus/Map/TEX_GUI_ButtonDeckBuilder", DoReset);

            base.Buttons.Add(_buttonSort);
            base.Buttons.Add(_buttonSave);
            base.Buttons.Add(_buttonReset);

            // Keeps the panel shown after a press, so several actions can follow one another.
            HideOnPress = false;
            ButtonState = State.Visible;
        }

        public override void Initialise()
        {
            _builder = ALDARO_Game.Manager_Campaign.GetDeckBuilder();

            if (_deckScreen == null)
            {
                _deckScreen = (CampaignDeckScreen)Manager.GetScreen("CampaignDeckScreen_01");
            }
            if (_sortScreen == null)
            {
                _sortScreen = (CampaignDeckSortScreen)Manager.GetScreen("CampaignDeckSortScreen_01");
            }

            // Save and Reset start disabled until the first Update evaluates them.
            _buttonSave.Enabled = false;
            _buttonReset.Enabled = false;

            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            _buttonSave.Enabled = CanSave();
            _buttonReset.Enabled = CanReset();
            base.Update(gameTime);
        }

        /// <summary>
        /// Save also requires IsDirty, so an unchanged deck cannot be saved even when the builder
        /// reports CanSave.
        /// </summary>
        private bool CanSave(){ return _builder != null && _builder.CanSave && CanReset(); }
        private bool CanReset() { return _builder != null && _builder.IsDirty; }
        
        private void DoSort()
        {
            _sortScreen.Show();
        }

        private void DoSave()
        {
            if (_builder != null)
            {
                _builder.Save();
            }

            // Game data is saved even when no builder was fetched.
            ALDARO_Game.Manager_Campaign.STKGame.SaveData();
        }

        private void DoReset()
        {
            if (_builder != null)
            {
                _builder.Reset();
            }
            // The deck screen is reset after the builder.
            _deckScreen.Reset();
        }
    }
}
