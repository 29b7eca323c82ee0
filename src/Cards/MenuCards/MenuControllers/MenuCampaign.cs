/*
 * Selecting this menu card starts a new campaign from the first listed campaign, then runs the
 * base menu transition and sound.
 */
namespace ALDARO.Cards.MenuCards.MenuControllers
{
    internal class MenuCampaign : MenuCardController
    {
        public override void OnSelect()
        {
            var campaignManager = ALDARO_Game.Manager_Campaign;
            campaignManager.StartNewCampaign(campaignManager.Campaigns[0]);

            base.OnSelect();
        }
    }
}
