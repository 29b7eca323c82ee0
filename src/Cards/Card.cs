/*
 * Ties a card's model, controller and optional view together. Initialise must be called after
 * construction to give each part its back-reference to the card and to register the view as an
 * observer of the model, which queues a generic update at once. Destroy reverses these links and
 * removes the card from Manager_Card.ActiveCards.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input; 

using ALDARO.FileTypes.Cards;
using ALDARO.GrabBag;

namespace ALDARO.Cards
{
	public class Card
	{
        public CardModel Model { get; private set; }
		public CardController Controller { get; private set; }
		public CardView View { get; private set; }

		/// <summary>
		/// View stays null here, and Initialise then ties in only the model and controller.
		/// </summary>
		public Card(CardModel model, CardController controller)
		{
            Model = model;
			Controller = controller;
		}

		public Card(CardModel model, CardController controller, CardView view)
		{
            Model = model;
			Controller = controller;
			View = view;
		}

		public void Initialise()
		{
			Model.Card = this;
			Controller.Card = this;
			if (View == null) return;
			View.Card = this;

            // Register the view with the model, so it gets updates
            Model.RegisterObserver(View);
		}

        public void UpdateView()
        {
            // The view refreshes only when it has at least one subscriber, so an unused view does
            // no work.
            if (View != null && View.Subscribers > 0)
            {
                View.UpdateView();
            }
        }

        #region Properties
        public Pack Pack { get; set; }

        #endregion
		public void Destroy()
		{
			if (Controller != null)
			{
				Controller.Card = null;
			}

			if (Model != null && View != null)
			{
                // Deregistering the view also drops its pending updates for the model, so no
                // queued change reaches an unloaded view.
                View.ClearSubscribers();
                Model.DeregisterObserver(View);
                View.UnloadContent();

				Model.Card = null;
				View.Card = null;

				ALDARO_Game.Manager_Card.ActiveCards.Remove(this);
			}
		}
	}
}
