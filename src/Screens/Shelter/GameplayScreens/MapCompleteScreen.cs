/*
 * Adds nothing to ShowCardScreen. It is that tap-to-dismiss card pop-up under its own type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class MapCompleteScreen : ShowCardScreen
    {
        public MapCompleteScreen()
        {
        }
    }
}
