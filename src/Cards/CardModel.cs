using Microsoft.Xna.Framework;
using ALDARO.FileTypes.Cards;
using ALDARO.GrabBag;

namespace ALDARO.Cards
{
    /// <summary>
    /// Observable card data. Each content setter notifies observers.
    /// </summary>
    public class CardModel : Observable
    {
        #region Content Fields
        private string _name = "Base Card";
        private string _description = "Base Card";
        private string _cardClass = "Default";

        private bool _isLoaded = false;

        public string Name
		{
            get { return _name; }
            set
            {
                _name = value;
                // All three setters post the same "value" message, and queued duplicates collapse,
                // so several changes leave one pending "value".
                PostUpdate("value");
            }
		}

        public string Description
		{
            get { return _description; }
            set
            {
                _description = value;
                PostUpdate("value");
            }
		}

        public string CardClass
		{
            get { return _cardClass; }
            set
            {
                _cardClass = value;
                PostUpdate("value");
            }
		}

        public bool IsLoaded
        {
            get { return _isLoaded; }
            private set { _isLoaded = value; }
        }

        #endregion

        /// <summary>
        /// The card which uses this model.
        /// </summary>
        public Card Card { get; set; }

        /// <summary>
        /// Loads the game data directly into the card model from the given card file.
        /// </summary>
        /// <param name="card_file"></param>
        public virtual void Populate(ALDARO.FileTypes.Cards.Card card_file)
        {
            // These three setters queue at most one "value" per observer, and PostUpdate below
            // also raises the generic flag.
            this.Name = card_file.Name;
            this.Description = card_file.Description;
            this.CardClass = card_file.CardClass;

            this.IsLoaded = true;

            PostUpdate();
        }

        #region Copying
        /// <summary>
        /// Returns a shallow copy of this card model instance.
        /// </summary>
        /// <returns>A brand new, shallow copied CardModel.</returns>
        public CardModel Clone()
        {
            // MemberwiseClone shares the observer list and the Card reference with the original,
            // so observers registered on one are notified by both.
            return (CardModel)this.MemberwiseClone();
        }
        #endregion
    }
}
