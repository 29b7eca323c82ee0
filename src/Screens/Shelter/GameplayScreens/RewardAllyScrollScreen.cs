/*
 * A card scroll screen for an ally's reward cards that does not raise selection events. When
 * unloaded, it disposes the render targets cached in GameCardView's static BaseCards table.
 */
using System.Linq;
using Microsoft.Xna.Framework;

using ALDARO.Input;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    public class RewardAllyScrollScreen : ST_CardScrollScreen
    {
        public RewardAllyScrollScreen()
            : base()
        {
            TriggerSelectionEvent = false;
            ConsumeInput = true;
        }

        public override void UnloadContent()
        {
            // BaseCards is static, so unloading this screen empties that cache for every
            // GameCardView.
            if (GameCardView.BaseCards != null)
            {
                // Each cached target is disposed and nulled before the table itself is cleared.
                foreach (GameCardView.BaseCard i in GameCardView.BaseCards.Values.ToArray())
                {
                    i.Target.Dispose();
                    i.Target = null;
                }
                GameCardView.BaseCards.Clear();
            }
            
            base.UnloadContent();
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
                height -= 80;
            // On heights of 800 or more OffsetMatrix goes back to identity, so a shrink offset set
            // earlier does not stay after growing back.
            if (height < 800)
            {
                int amount = 800 - height;
                // For example, 720 gives amount 80, so the contents shift down 20 and by -40 on Z.
                OffsetMatrix = Matrix.CreateTranslation(0.0f, (int)(amount * 0.25f), -(int)(amount * 0.50f));
            }
            else
            {
                OffsetMatrix = Matrix.Identity;
            }

            base.UpdateLayout(ads);
        }
    }
}
