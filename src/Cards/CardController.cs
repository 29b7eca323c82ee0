using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using ALDARO.GrabBag;

namespace ALDARO.Cards
{
	/// <summary>
	/// Base controller with no-op hooks for subclasses. Card is set by Card.Initialise and cleared
	/// by Card.Destroy.
	/// </summary>
	public class CardController
	{
		#region Constructor
		public CardController()
		{
		}
		#endregion

		public Card Card { get; set; }

		#region Action Methods
        /// <summary>
        /// Called when the card was clicked on.
        /// </summary>
		public virtual void OnSelect()
		{
		}
        /// <summary>
        /// Called when the card is selected when multiple cards are selected.
        /// </summary>
        public virtual void OnSelectMultiple()
        {
        }
        #endregion
	}
}
