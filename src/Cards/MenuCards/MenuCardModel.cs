/*
 * This model describes a menu card. Populate copies the target screen name, the trigger message
 * and the illustration path from a MenuCard file, and then runs the base populate. Until then the
 * fields keep their defaults.
 */
using ALDARO.FileTypes.Cards;

namespace ALDARO.Cards.MenuCards
{
    internal class MenuCardModel : CardModel
    {
        /// <summary>
        /// Holds "default" until Populate runs. The controller passes it to the target screen's
        /// TriggerTransition.
        /// </summary>
        private string _triggerMessage = "default";
        public string TriggerMessage
        {
            get
            {
                return _triggerMessage;
            }
            set
            {
                _triggerMessage = value;
            }
        }

        private string _illustrationTexture = "Textures/Cards/Illustrations/TEX_CardImage";
        public string IllustrationTexture
        {
            get
            {
                return _illustrationTexture;
            }
            set
            {
                _illustrationTexture = value;
            }
        }

        /// <summary>
        /// Only this class and its subclasses can set it. It reads "uninitialised" until Populate
        /// runs.
        /// </summary>
        private string _menuScreen = "uninitialised";
        public string MenuScreen
        {
            get
            {
                return _menuScreen;
            }
            protected set
            {
                _menuScreen = value;
            }
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            // The file must be a MenuCard, because this cast throws otherwise.
            var menu_file = (MenuCard)card_file;

            MenuScreen = menu_file.MenuScreen;
            TriggerMessage = menu_file.TriggerMessage;
            // The file stores a name relative to the menu card folder. For example, a value of Foo
            // becomes "Textures/Cards/MenuCards/Foo".
            IllustrationTexture = "Textures/Cards/MenuCards/" + menu_file.IllustrationTexture;

            base.Populate(card_file);
        }
    }
}
