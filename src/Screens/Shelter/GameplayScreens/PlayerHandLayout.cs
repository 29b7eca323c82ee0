/*
 * Layout that stacks the shared hand background and the player hand scroll screen. It passes
 * OnShow and OnHide to each child before running its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.Cards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class PlayerHandLayout: LayoutScreen
    {
        public PlayerHandLayout()
            :base()
        {
            BlockInput = true;

            PortraitRect = new Rectangle(0, 0, 480, 620);

            Children.AddLast(Manager.GetScreen("HandBackground_01"));
            // The "HandBackground_01" id is the same one the enemy hand layout adds. Here it is
            // paired with the player's scroll screen.
            Children.AddLast(Manager.GetScreen("PlayerHandScroll_01"));

            // The camera sits 300 units along +Z, looking at the origin with Y up.
            ViewMatrix = Matrix.CreateLookAt(
                new Vector3(0, 0, 300f),
                new Vector3(0, 0, 0),
                Vector3.Up);

            PortraitRect = new Rectangle(0, 0, 480, 620);

            ShowAds = true;

        }

        public override void OnShow()
        {
            foreach (Screen child in Children)
            {
                child.OnShow();
            }

            base.OnShow();
        }

        public override void OnHide()
        {
            foreach (Screen child in Children)
            {
                child.OnHide();
            }

            base.OnHide();
        }

        public override void UpdateLayout(bool ads)
        {
            base.UpdateLayout(ads);
        }
    }
}
