/*
 * Offers Investigate and Ignore buttons for the location held in CurrentLocation and hands the
 * choice to the OnInvestigate or OnIgnore delegates. Setting a location lays the buttons out,
 * showing both side by side when the location is valid and only a centred Ignore when it is not.
 * Either choice clears the location afterwards.
 */
using System.Linq;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignMapInvestigateScreen : ST_ButtonScreen
    {
        private Location _currentLocation;

        private bool _investigable;

        /// <summary>
        /// Both delegates are invoked without a null check, so they must be assigned before either
        /// button can be pressed, or a NullReferenceException is thrown.
        /// </summary>
        public SelectionEvent OnIgnore;
        public SelectionEvent OnInvestigate;

        private TextButton _buttonInvestigate;
        private TextButton _buttonIgnore;



        public CampaignMapInvestigateScreen()
            : base()
        {
            _buttonInvestigate = new TextButton(new Rectangle(-8, 720, 256, 64),
                                                 "Investigate", "Textures/Menus/Buttons/TEX_GUI_ButtonGreen",
                                                 Investigate);
            _buttonIgnore = new TextButton(new Rectangle(232, 720, 256, 64),
                                                 "Ignore", "Textures/Menus/Buttons/TEX_GUI_ButtonRed",
                                                 Ignore);

            Buttons.Add(_buttonInvestigate);
            Buttons.Add(_buttonIgnore);
        }



        /// <summary>
        /// Buttons[0] is Investigate and Buttons[1] is Ignore, by the order they were added in the
        /// constructor.
        /// </summary>
        public Location CurrentLocation
        {
            get { return _currentLocation; }
            set
            {
                _currentLocation = value;

                // A null location leaves the button positions and the investigable flag as they
                // were; only the refresh below runs.
                if (_currentLocation != null)
                {
                    _investigable = _currentLocation.IsValid;

                    if (_investigable)
                    {
                        Buttons[0].Boundary.X = -8;
                        Buttons[1].Boundary.X = 232;
                    }
                    else
                    {
                        // An invalid location moves Investigate off the left edge and centres
                        // Ignore, since 112 + 256 / 2 = 240, half of the 480 width.
                        Buttons[0].Boundary.X = -500;
                        Buttons[1].Boundary.X = 112;
                    }
                }

                Buttons[0].Refresh();
                Buttons[1].Refresh();
            }
        }



        public void Investigate()
        {
            // When the location cannot be investigated, the Investigate action falls back to
            // Ignore.
            if (_investigable)
            {
                // Disposes and empties the cached card render targets before the investigate
                // handler runs, as the deck screen's UnloadContent does.
                if (GameCardView.BaseCards != null)
                {
                    foreach (GameCardView.BaseCard current in GameCardView.BaseCards.Values.ToArray())
                    {
                        current.Target.Dispose();
                        current.Target = null;
                    }

                    GameCardView.BaseCards.Clear();
                }

                // OnInvestigate is called while CurrentLocation still holds the location, whereas
                // Ignore clears the location before calling OnIgnore.
                OnInvestigate();
                CurrentLocation = null;
            }
            else
                Ignore();
        }

        public void Ignore()
        {
            CurrentLocation = null;

            OnIgnore();
        }



        public override void UpdateLayout(bool ads)
        {
            var screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
                screenHeight -= 80;

            // Both buttons sit 80 pixels above the bottom of the usable height, which is 80 less
            // when ads are shown.
            _buttonInvestigate.Boundary.Y = screenHeight - 80;
            _buttonIgnore.Boundary.Y = screenHeight - 80;

            _buttonInvestigate.Refresh();
            _buttonIgnore.Refresh();

            base.UpdateLayout(ads);
        }



        public delegate void SelectionEvent();
    }
}
