/*
 * Campaign map layout that stacks the map, its overlay, the location and investigate pop-ups, the
 * map-complete card and the shared tab screen. Every focus resets those pop-ups, ends the map if
 * it is complete, and selects tab 0. It then points Continue at the current map's end sequence.
 * The back button first dismisses the investigate pop-up, and UpdateLayout shifts both pop-ups on
 * short screens.
 */
namespace ALDARO.Screens.Shelter.Layouts;

using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

using static ALDARO.ALDARO_Game;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Layout_CampaignMap : LayoutScreen {
	private ST_TabbedScreen _tabScreen;
	private LocationScreen _locScreen;
	private CampaignMapInvestigateScreen _investigateScreen;
	private ShowCardScreen _mapCompleteScreen;

	public Layout_CampaignMap() : base () {

		_tabScreen = (ST_TabbedScreen)Manager.GetScreen("CampaignTabScreen_01");
		_locScreen = (LocationScreen)Manager.GetScreen("LocationScreen_01");
		_investigateScreen = (CampaignMapInvestigateScreen)Manager.GetScreen("CampaignMapInvestigateScreen_01");
		_mapCompleteScreen = (ShowCardScreen)Manager.GetScreen("MapCompleteScreen_01");

		Children.AddLast(Manager.GetScreen("MapScreen_01"));
		Children.AddLast(Manager.GetScreen("MapOverlay_01"));
		Children.AddLast(_locScreen);
		Children.AddLast(_investigateScreen);
		Children.AddLast(_mapCompleteScreen);
		Children.AddLast(_tabScreen);

		if (!Manager_Platform.UseDeviceBackButton) {
			Children.AddLast(Manager.GetScreen("CampaignTabOptionsScreen_01"));
		}

		MusicTrack = "MUS_loop6";
		this.Context = "Campaign";
		this.ShowAds = true;
	}

	public override bool HandleBackButton() {
		// A visible or transitioning investigate pop-up consumes the back press. Only when it is
		// already hidden does the press reach the base handling.
		if (_investigateScreen.ButtonState != Templates.ST_ButtonScreen.State.Hidden) {
			_investigateScreen.Ignore();
			_investigateScreen.ButtonState = Templates.ST_ButtonScreen.State.TransitionHidden;

			return true;
		}
		else {
			return base.HandleBackButton();
		}
	}

	public override void Initialise() {

		this.Transitions["Deck"] = new TransitionFade(this, "CampaignDeckLayout_01");
		this.Transitions["Allies"] = new TransitionFade(this, "CampaignAlliesLayout_01");
		this.Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
		this.Transitions["Duel"] = new TransitionF2B(this, "SequenceDuelStart_01");

		base.Initialise();
	}

	public override void TakeFocus() {

		// Reset location screen
		_locScreen.DisplayCard = null;
		// State is cleared on each focus so the pop-ups do not reappear from a previous visit.
		_locScreen.Enabled = false;

		// Reset investigate button
		_investigateScreen.ButtonState = Templates.ST_ButtonScreen.State.Hidden;

		// Check if we've completed the map
		if (Manager_Campaign.CurrentMap.Complete) {
			// EndMap runs before SequenceEnd is read, so the Continue target comes from whatever
			// map is current after EndMap.
			Manager_Campaign.EndMap();
		}

		// Reset tab
		_tabScreen.SelectedTab = 0;
		// Runs after choosing tab 0 so the tab enablement reflects the campaign state after any
		// EndMap.
		_tabScreen.CheckEnabled();

		// Build transition
		this.Transitions["Continue"] = new TransitionF2B(
			this,
			Manager_Campaign.CurrentMap.SequenceEnd
		);

		base.TakeFocus();
	}

	public override void UpdateLayout(bool ads) {

		// Example: height 700 without ads gives difference 100. The location screen moves to y
		// -8+20=12 and z -50, and the map-complete card moves to y -24+25=1 and z -20. At 800 or
		// more, only the fixed y offsets of -8 and -24 apply.
		int height  = Manager_Platform.VirtualScreenHeight;

		if (ads)
			height -= 80;

		if (height < 800) {
			int difference = 800 - height;

			_locScreen.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-8+(int)(difference * 0.2f),
				-(int)(difference * 0.5f)
			);
			_mapCompleteScreen.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-24+(int)(difference * 0.25f),
				-(int)(difference * 0.2f)
			);
		}
		else {
			_locScreen.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-8,
				0
			);
			_mapCompleteScreen.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-24,
				0
			);
		}

		base.UpdateLayout(ads);
	}
}
