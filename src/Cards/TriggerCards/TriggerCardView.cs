/*
 * Shows a trigger card as one loaded texture. Load takes the model once, acquires resources and
 * loads IllustrationTexture as the card texture before the base Load runs. Unload releases the
 * context and drops the texture. When the model posts an update, HandleUpdates switches Subject to
 * that model and reloads content if any subscribers exist.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Input.Touch;
using ALDARO.Graphics;

namespace ALDARO.Cards.TriggerCards
{
    internal class TriggerCardView : CardView
    {
        protected TriggerCardModel Subject { get; private set; }

        private Texture2D _cardTexture;
        /// <summary>
        /// Sealed, so no subclass can replace the texture that this view exposes.
        /// </summary>
        public sealed override Texture2D CardTexture
        {
            get
            {
                return _cardTexture;
            }
        }

        protected override void Load()
        {
            if (Subject == null)
            {
                Subject = (TriggerCardModel)Card.Model;
            }

            ResContext.Acquire();
            ContentManager content = ResContext.Content;

            _cardTexture = content.Load<Texture2D>(Subject.IllustrationTexture);

            base.Load();
        }

        protected override void Unload()
        {
            ResContext.Release();

            _cardTexture = null;

            base.Unload();
        }

        protected override void HandleUpdates(CardModel model)
        {
            // This is reassigned on every update, unlike in Load, which sets it only while it is
            // null.
            Subject = (TriggerCardModel)model;
            
            if (Subscribers > 0)
            {
                LoadContent();
            }

            base.HandleUpdates(model);
        }
    }
}
