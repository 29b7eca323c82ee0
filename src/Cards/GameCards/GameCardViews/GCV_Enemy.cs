/*
 * Card view for enemy cards that shows a roll caption at OriginRoll. The caption is built in Load
 * from GCM_Enemy.RollCost, destroyed in UnloadLight and drawn right-aligned in RenderCardElements.
 */
using ALDARO.Cards.GameCards.GameCardTypes;
using Microsoft.Xna.Framework;
using ALDARO.GameLogic;
using ALDARO.Graphics;

namespace ALDARO.Cards.GameCards.GameCardViews
{
    class GCV_Enemy : GameCardView
    {
        protected static Vector2 OriginRoll = new Vector2(480 - OffsetSide, 15);
        private CardView.TitleCaption _captionRoll;
        
        protected override void RenderCardElements()
        {
            base.RenderCardElements();
            if (_captionRoll != null)
                DrawSprite(_captionRoll.Texture, _captionRoll.GetDrawRectangle(OriginRoll, TB_HAlignment.Right), Color.White);
        }

        protected override void Load()
        {
            base.Load();
            // The cast requires the subject to be a GCM_Enemy or one of its subclasses.
            GCM_Enemy cmodel = (GCM_Enemy)Subject;
            // A caption is built only for a RollCost above 1: a cost of 4 shows "Roll 4+", while a
            // cost of 1 or less gets no new caption.
            if (cmodel.RollCost > 1)
            {
                if (_captionRoll != null)
                    _captionRoll.Destroy();
                _captionRoll = new CardView.TitleCaption("Roll " + cmodel.RollCost + "+", 120);
            }
        }
		
		protected override void UnloadLight()
		{
			if (_captionRoll != null)
				{
					_captionRoll.Destroy();
					_captionRoll = null;
				}
			base.UnloadLight();
		}
    }
}
