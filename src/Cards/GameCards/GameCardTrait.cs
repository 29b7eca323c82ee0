using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards
{
    /// <summary>
    /// A card ability that can be attached to a card. Subclasses react in Enable and Disable.
    /// </summary>
    public class GameCardTrait
    {
        // Current duel
        protected Duel CurrentDuel { get { return ALDARO_Game.Manager_Campaign.CurrentDuel; } }

        // Name of the trait
        private string _name = "Uninitialised";
        // Should card show name
        private bool _showName;

        private GameCardModel _model;

        // Is this trait currently enabled or not
        private bool _enabled;

        public string Name 
        {
            get { return _name; } 
            protected set { _name = value; }
        }
        public bool ShowName 
        { 
            get { return _showName; }
            protected set { _showName = value; } 
        }

        protected GameCardModel Model 
        { 
            get{ return _model; }
            private set { _model = value; }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Enable and Disable run only on a real state change, so setting the current value
                // again does nothing.
                if (value && !_enabled)
                {
                    _enabled = value;
                    Enable();
                }
                else if (!value && _enabled)
                {
                    _enabled = value;
                    Disable();
                }
            }
        }
        /// <summary>
        /// Attaches this to a game card model.
        /// Calling Attach while already attached will
        /// cause this to detach and attach to new model.
        /// </summary>
        /// <param name="model">gcm to attach trait to</param>
        public void Attach(GameCardModel model)
        {
            // Disabling first lets Disable run against the old model before the model is replaced,
            // and Enable then sees the new one.
            Enabled = false;
            Model = model;
            Enabled = true;
        }

        /// <summary>
        /// Detaches this from a game card model.
        /// </summary>
        public void Detach()
        {
            Enabled = false;
            // Disable runs while Model is still set, so subclasses can undo their effect on the
            // card.
            Model = null;
        }

        protected virtual void Enable() { }
        protected virtual void Disable() { }
    }
}
