/*
 * Loading screen shown before a duel; input is blocked and back is not handled. On focus, Continue
 * goes to the first-duel tutorial sequence while ShowDuellingTutorial is set, and straight to the
 * duel layout otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_LoadingDuelStart : LayoutScreen
    {
        public Layout_LoadingDuelStart()
        {
            Children.AddLast(Manager.GetScreen("LoadDuelStart_01"));
            MusicTrack = "MUS_loop6";
            BlockInput = true;
        }

        public override bool HandleBackButton()
        {
            // Returns false without calling the base handler, so this layout never handles back.
            return false;
        }

        public override void TakeFocus()
        {
            if (Manager.STKGame.ShowDuellingTutorial == true)
                Transitions["Continue"] = new TransitionF2B(this, "SequenceTutorialFirstDuel_01");
            else
                Transitions["Continue"] = new TransitionF2B(this, "DuelLayout_01");

            base.TakeFocus();
        }
    }
}
