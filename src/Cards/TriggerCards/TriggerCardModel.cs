/*
 * Trigger card model. Populate copies the illustration path from a TriggerCard file unchanged and
 * then runs the base populate. Unlike the menu model, no folder prefix is added.
 */
using ALDARO.FileTypes.Cards;

namespace ALDARO.Cards.TriggerCards
{
    internal class TriggerCardModel : CardModel
    {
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

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            // The file must be a TriggerCard, because this cast throws otherwise.
            var trigger_file = (TriggerCard)card_file;

            IllustrationTexture = trigger_file.IllustrationTexture;

            base.Populate(card_file);
        }
    }
}
