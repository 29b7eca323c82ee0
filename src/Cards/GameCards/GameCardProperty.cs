namespace ALDARO.Cards.GameCards
{
    /// <summary>
    /// Holds one card value and tells the owning model when it changes. What gets posted depends on
    /// PropertyType: Value posts "value", Content posts "content", and anything else posts nothing.
    /// </summary>
    public class GameCardProperty<T>
    {
        // we need references to the type of property for
        // handling calls to post events, in a really
        // awful, unobject-oriented way.
        private PropertyType _propertyType;
        
        // the model that receives the update posts.
        private GameCardModel _model;

        // The value of the property
        private T _data;

        // when resetting a property to zero, take note that *minimum* is
        // the base data, not zero!
        private T _baseData;

        // OnPropertyChange is called with original and new value
        public PropertyChangeHandler<T> OnPropertyChange { get; set; }

        public T Value
        {
            get
            {
                return _data;
            }

            set
            {
                T oldProp = _data;
                _data = value;
                // The model is notified before OnPropertyChange runs. Both happen even when the
                // new value equals the old one.
                PostUpdate();

                if (OnPropertyChange != null)
                {
                    OnPropertyChange(oldProp, _data);
                }
            }
        }

        // Set and check base property value
        public T BaseValue
        {
            get
            {
                return _baseData;
            }

            // Changing the base leaves Value alone and posts nothing until Reset.
            set
            {
                _baseData = value;
            }
        }

        // Reset to the base value.
        public void Reset()
        {
            // This posts twice: once through the Value setter and once below. OnPropertyChange
            // also fires.
            Value = _baseData;
            PostUpdate();
        }

        public bool Show { get; private set; }

        public GameCardProperty(GameCardModel model,
            T data, PropertyType propertyType, bool show)
        {
            _model          = model;
            // The base and current values start out equal.
            _baseData       = _data = data;
            _propertyType   = propertyType;
            OnPropertyChange = null;

            Show = show;
        }

        public GameCardProperty(GameCardModel model,
            T data, PropertyType propertyType)
            : this(model, data, propertyType, false)
        {
        }

        /// <summary>
        /// default(T) makes the start and base value 0 for int and null for string.
        /// </summary>
        public GameCardProperty(GameCardModel model,
            PropertyType propertyType)
            : this(model, default(T), propertyType, false)
        { }

        public GameCardProperty(GameCardModel model,
            T data)
            : this(model, data, PropertyType.None)
        { }

        public GameCardProperty(GameCardModel model)
            : this(model, default(T), PropertyType.None)
        { }

        private void PostUpdate()
        {
            switch (_propertyType)
            {
                case PropertyType.None:
                    break;
                case PropertyType.Value:
                    _model.PostUpdate("value");
                    break;
                case PropertyType.Content:
                    _model.PostUpdate("content");
                    break;
            }
        }
    }
}
