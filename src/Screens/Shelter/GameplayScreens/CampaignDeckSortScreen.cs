/*
 * Shows eight sort buttons in a column, one ascending and one descending button for each of name,
 * class, cost and total, and forwards each press to the deck screen's Sort with the matching mode
 * and direction. The deck screen is found by name on Initialise, and UpdateLayout stacks the
 * buttons upward from a bottom edge worked out from the screen height.
 */
using System;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using ALDARO.Input;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignDeckSortScreen : ST_ButtonScreen
    {
        private CampaignDeckScreen _deckScreen;

        /// <summary>
        /// The index sets the stacking order: UpdateLayout places index 0 (Total descending) lowest
        /// and index 7 (Name ascending) highest.
        /// </summary>
        private Button[] _buttons = new Button[8];
        private int _idealBuffer = 40;
        private int _buttonHeight = 60;



        public CampaignDeckSortScreen()
            : base()
        {
            // The trailing spaces in each label are part of the text; the texture shows whether
            // the button sorts ascending or descending.
            _buttons[7] = new TextButton(new Rectangle(120, 0, 240, 60), "Name    ", "Textures/Menus/Map/TEX_GUI_ButtonSortAscending", SortNameAscending);
            _buttons[6] = new TextButton(new Rectangle(120, 0, 240, 60), "Name    ", "Textures/Menus/Map/TEX_GUI_ButtonSortDescending", SortNameDescending);

            _buttons[5] = new TextButton(new Rectangle(120, 0, 240, 60), "Class   ", "Textures/Menus/Map/TEX_GUI_ButtonSortAscending", SortClassAscending);
            _buttons[4] = new TextButton(new Rectangle(120, 0, 240, 60), "Class   ", "Textures/Menus/Map/TEX_GUI_ButtonSortDescending", SortClassDescending);

            _buttons[3] = new TextButton(new Rectangle(120, 0, 240, 60), "Cost    ", "Textures/Menus/Map/TEX_GUI_ButtonSortAscending", SortCostAscending);
            _buttons[2] = new TextButton(new Rectangle(120, 0, 240, 60), "Cost    ", "Textures/Menus/Map/TEX_GUI_ButtonSortDescending", SortCostDescending);

            _buttons[1] = new TextButton(new Rectangle(120, 0, 240, 60), "Total   ", "Textures/Menus/Map/TEX_GUI_ButtonSortAscending", SortTotalAscending);
            _buttons[0] = new TextButton(new Rectangle(120, 0, 240, 60), "Total   ", "Textures/Menus/Map/TEX_GUI_ButtonSortDescending", SortTotalDescending);

            Buttons.Add(_buttons[7]);
            Buttons.Add(_buttons[6]);

            Buttons.Add(_buttons[5]);
            Buttons.Add(_buttons[4]);

            Buttons.Add(_buttons[3]);
            Buttons.Add(_buttons[2]);

            Buttons.Add(_buttons[1]);
            Buttons.Add(_buttons[0]);
        }



        public override void Initialise()
        {
            // Resolved once by screen name; every Sort handler below relies on this having run
            // first.
            if(_deckScreen == null)
                _deckScreen = (CampaignDeckScreen) Manager.GetScreen("CampaignDeckScreen_01");

            base.Initialise();
        }



        private void SortNameAscending()
        {
            _deckScreen.Sort("Name", false);
        }

        private void SortNameDescending()
        {
            _deckScreen.Sort("Name", true);
        }

        private void SortClassAscending()
        {
            _deckScreen.Sort("Class", false);
        }

        private void SortClassDescending()
        {
            _deckScreen.Sort("Class", true);
        }

        private void SortCostAscending()
        {
            _deckScreen.Sort("Cost", false);
        }

        private void SortCostDescending()
        {
            _deckScreen.Sort("Cost", true);
        }

        private void SortTotalAscending()
        {
            _deckScreen.Sort("Total", false);
        }

        private void SortTotalDescending()
        {
            _deckScreen.Sort("Total", true);
        }



        public override void UpdateLayout(bool ads)
        {
            var screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            var yOffset = 0;
            var offset = 0;

            if (ads)
                screenHeight -= 80;

            // Picks the bottom edge of the column from the screen height. For 800 it is 760. For
            // 900 the offset is 100, giving 900 - (40 + 50) = 810. For 780 the offset is 20, which
            // is under 40, giving 760. For 720 the offset is 80, which is not under 40, giving
            // 720.
            switch (ValueComparer.Compare(screenHeight, 800))
            {
                case ComparisonResult.EqualTo:
                    yOffset = screenHeight - _idealBuffer;
                    break;
                case ComparisonResult.GreaterThan:
                    offset = screenHeight - 800;
                    yOffset = screenHeight - (_idealBuffer + offset / 2);
                    break;
                case ComparisonResult.LessThan:
                    offset = 800 - screenHeight;
                    yOffset = screenHeight - (offset < _idealBuffer ? offset : 0);
                    break;
            }

            // Each button is placed 60 pixels above the previous one, so with a bottom edge of 760
            // the column runs from y 700 up to y 280.
            for (var i = 0; i < _buttons.Length; ++i)
            {
                yOffset -= _buttonHeight;
                _buttons[i].Boundary.Y = yOffset;
                _buttons[i].Refresh();
            }

            base.UpdateLayout(ads);
        }
    }
}
