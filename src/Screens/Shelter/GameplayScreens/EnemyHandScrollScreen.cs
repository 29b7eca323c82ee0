/*
 * Card scroll for the enemy's hand. Its selection band starts 180 pixels down and leaves 240
 * pixels of height outside it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    public class EnemyHandScrollScreen : ST_CardScrollScreen
    {
        public EnemyHandScrollScreen()
            : base()
        {
            TriggerSelectionEvent = true;
            ConsumeInput = true;
            Children.AddLast(Manager.GetScreen("HandBackground_01"));

            SelectionRegion = new Rectangle(0, 180, 480, PortraitRect.Height - 240);
            
        }

        public override void UpdateLayout(bool ads)
        {
            int screenHeight = PortraitRect.Height;

            if (ads)
            {
                screenHeight -= 80;
            }
 
            // With ads, the height drops by 80 first. For example, an 800-high screen gives 800 -
            // 80 - 240 = 480.
            SelectionRegion.Height = screenHeight - 240;
            
            
            base.UpdateLayout(ads);
        }
    }
}
