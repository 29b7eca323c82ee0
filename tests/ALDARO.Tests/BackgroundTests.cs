using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// The game's static background screens as their layouts lay them out.
    /// </summary>
    [Collection("Game")]
    public class BackgroundTests
    {
        [Fact]
        public void FillCentresTheImageOnAPanelShorterThanIt()
        {
            TestGame.Run(() =>
            {
                // The 480x620 hand background, in the player's hand panel as a duel layout with
                // ads lays it out: 800 - 80 - 180 = 540 high.
                var background = (ST_StaticImageScreen)ALDARO_Game.Manager_Screen.GetScreen("HandBackground_01");
                var hand = ALDARO_Game.Manager_Screen.GetScreen("PlayerHand_01");
                ImageFillMode mode = background.FillMode;
                try
                {
                    background.FillMode = ImageFillMode.Fill;
                    hand.UpdateLayout(true);
                    Assert.Equal(new Rectangle(0, -40, 480, 620), background.DrawRect);
                }
                finally
                {
                    background.FillMode = mode;
                    hand.UpdateLayout(true);
                }
            });
        }
    }
}
