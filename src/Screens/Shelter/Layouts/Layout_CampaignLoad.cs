/*
 * Loading layout that blocks input and ignores the back button. Each time it takes focus, it tries
 * to load saved data. If the load succeeds, Continue points at the campaign map. If it fails, the
 * first campaign is started and Continue points at that map's start sequence. The transition is
 * set before the base focus handling runs.
 */
namespace ALDARO.Screens.Shelter.Layouts;

using ALDARO.Screens.Transitions;
using static ALDARO.ALDARO_Game;

public class Layout_CampaignLoad : LayoutScreen {

	public Layout_CampaignLoad() : base () {

		Children.AddLast(Manager.GetScreen("LoadCampaign_01"));

		MusicTrack = "MUS_loop1";
		this.Context = "Campaign";
		this.BlockInput = true;
	}

	public override bool HandleBackButton() {
		// Disable back button
		return false;
	}

	public override void TakeFocus() {

		STK1Manager_Campaign campaignManager = Manager_Campaign;

		// Load game
		if (campaignManager.STKGame.LoadData()) {

			// The transition is rebuilt on every focus, so its target follows the latest load
			// result.
			this.Transitions["Continue"] = new TransitionF2B(this, "CampaignMapLayout_01");
		}
		else {
			// Create new campaign
			campaignManager.StartNewCampaign(campaignManager.Campaigns[0]);

			this.Transitions["Continue"] = new TransitionF2B(this, campaignManager.CurrentMap.SequenceStart);
		}

		base.TakeFocus();
	}
}
