/*
 * Card view that adds an AP cost caption at OriginAP. Load rebuilds the caption from the subject's
 * APCost, and shows it only when the key exists and its value is nonzero. UnloadLight destroys the
 * caption, and RenderCardElements draws it right-aligned over the base card elements.
 */
using ALDARO.Cards;
using ALDARO.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALDARO.Cards.GameCards.GameCardTypes;

namespace ALDARO.Cards.GameCards.GameCardViews
{
    class GCV_Barricade : GameCardView
    {
        protected static Vector2 OriginAP = new Vector2(480 - OffsetSide, 15);

        private CardView.TitleCaption _captionAP;

        protected override void Load()
        {
            base.Load();
            // Destroys any caption left from a previous Load before replacing it, so repeated
            // loads do not keep old captions; an APCost of 3 gives "3AP".
            if (_captionAP != null)
                _captionAP.Destroy();
            if (Subject.IntProperties.ContainsKey("APCost"))
            {
                int value = Subject.IntProperties["APCost"].Value;
                if (value != 0)
                    _captionAP = new CardView.TitleCaption(value.ToString() + "AP", 120);
                else
                    _captionAP = null;
            }
            else
                _captionAP = null;
        }
		
		protected override void UnloadLight()
		{
			if (_captionAP != null)
				{
					_captionAP.Destroy();
					_captionAP = null;
				}
			base.UnloadLight();
		}

        protected override void RenderCardElements()
        {
            base.RenderCardElements();
            if (_captionAP != null)
                DrawSprite(_captionAP.Texture, _captionAP.GetDrawRectangle(OriginAP, TB_HAlignment.Right), Color.White);
        }
    }
}
