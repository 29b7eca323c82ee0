/*
 * Tab bar for the campaign view, with tabs for the map, the deck builder and allies. CheckEnabled
 * switches the deck and allies tabs on or off from flags on the current campaign map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignTabScreen : ST_TabbedScreen
    {
        public CampaignTabScreen()
            : base(ALDARO_Game.Manager_Platform.UseDeviceBackButton ? 3 : 4)
        {
        }
        
        protected override void Load(ContentManager content)
        {
            base.Load(content);

            TextureTabSelected = content.Load<Texture2D>("Textures/Menus/Map/TEX_GUI_ButtonCampaignTabSelected");
            TextureTabActive = content.Load<Texture2D>("Textures/Menus/Map/TEX_GUI_ButtonCampaignTab");
            // Inactive tabs load the same texture as active ones, so only the selected state looks
            // different.
            TextureTabInactive = content.Load<Texture2D>("Textures/Menus/Map/TEX_GUI_ButtonCampaignTab");

            // Tabs are built only when the inherited _staticLoaded flag is set. Otherwise this
            // method assigns no tabs.
            if (_staticLoaded)
            {
                Tabs[0] = new Tab("Map Screen", "Map", this, 0);
                Tabs[1] = new Tab("Deck Builder", "Deck", this, 1);
                Tabs[2] = new Tab("Allies", "Allies", this, 2);
            }
        }


        public override void CheckEnabled()
        {
            if (ALDARO_Game.Manager_Campaign.CurrentMap.EditableDeck)
            {
                Tabs[1].Enabled = true;
            }
            else
            {
                Tabs[1].Enabled = false;
            }
            
            if (ALDARO_Game.Manager_Campaign.CurrentMap.EditableAllies)
            {
                Tabs[2].Enabled = true;
            }
            else
            {
                Tabs[2].Enabled = false;
            }

            base.OnShow();
        }

        public override void UnloadContent()
        {
            TextureTabSelected = null;
            TextureTabActive = null;
            TextureTabInactive = null;

            base.UnloadContent();
        }
        
    }
}
