/*
 * Defines two campaign ally layouts that share the background, the ally screen and the tab screen,
 * and both select tab 2 on focus. The plain layout's Show transition opens the Show variant. The
 * Show variant adds the ally card pop-up as its last child and moves it on short screens. Its
 * Continue fades back to the plain layout.
 */
namespace ALDARO.Screens.Shelter.Layouts;

using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

using static ALDARO.ALDARO_Game;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Layout_CampaignAllies : LayoutScreen {
	/// <summary>
	/// Same shared tab screen that the deck and map layouts use; setting SelectedTab here overrides
	/// their choice.
	/// </summary>
	private ST_TabbedScreen TabScreen;

	public Layout_CampaignAllies() : base () {

		TabScreen = (ST_TabbedScreen)Manager.GetScreen("CampaignTabScreen_01");

		Children.AddLast(Manager.GetScreen("MenuBackground_01"));
		Children.AddLast(Manager.GetScreen("CampaignAllyScreen_01"));
		Children.AddLast(TabScreen);

		if (!Manager_Platform.UseDeviceBackButton) {
			Children.AddLast(Manager.GetScreen("CampaignTabOptionsScreen_01"));
		}

		MusicTrack = "MUS_loop6";
		this.Context = "Campaign";
		this.ShowAds = true;
	}

	public override void Initialise() {

		this.Transitions["Map"] = new TransitionFade(this, "CampaignMapLayout_01");
		this.Transitions["Deck"] = new TransitionFade(this, "CampaignDeckLayout_01");
		// Leads to the Show variant, which reuses the same ally screen with the info pop-up added.
		this.Transitions["Show"] = new TransitionFade(this, "CampaignAlliesShowLayout_01");
		this.Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");

		base.Initialise();
	}

	public override void TakeFocus() {
		TabScreen.SelectedTab = 2;

		base.TakeFocus();
	}
}

public class Layout_CampaignAlliesShow : LayoutScreen {
	private ST_TabbedScreen TabScreen;
	private CampaignAllyCardScreen InfoPopup;

	public Layout_CampaignAlliesShow() : base () {

		TabScreen = (ST_TabbedScreen)Manager.GetScreen("CampaignTabScreen_01");
		InfoPopup = (CampaignAllyCardScreen)Manager.GetScreen("CampaignAllyCardPopUp_01");

		Children.AddLast(Manager.GetScreen("MenuBackground_01"));
		Children.AddLast(Manager.GetScreen("CampaignAllyScreen_01"));
		Children.AddLast(TabScreen);

		if (!Manager_Platform.UseDeviceBackButton) {
			Children.AddLast(Manager.GetScreen("CampaignTabOptionsScreen_01"));
		}

		// Added after the optional options screen, so the pop-up is always the last child.
		Children.AddLast(InfoPopup);

		MusicTrack = "MUS_loop6";
		this.Context = "Campaign";
		this.ShowAds = true;
	}

	public override void Initialise() {

		this.Transitions["Map"] = new TransitionFade(this, "CampaignMapLayout_01");
		this.Transitions["Deck"] = new TransitionFade(this, "CampaignDeckLayout_01");
		this.Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
		this.Transitions["Continue"] = new TransitionFade(this, "CampaignAlliesLayout_01");

		base.Initialise();
	}

	public override void TakeFocus() {
		TabScreen.SelectedTab = 2;

		base.TakeFocus();
	}

	/// <summary>
	/// Only defers to the base class, so the pop-up's state is left as it was.
	/// </summary>
	public override void LoseFocus() {

		base.LoseFocus();
	}

	public override void UpdateLayout(bool ads) {
		// Uses the same formula as the deck layout. For example, height 760 without ads gives
		// difference 40, so the pop-up moves by y -4 and z -8. Otherwise its offset resets to
		// identity.
		int height  = Manager_Platform.VirtualScreenHeight;

		if (ads)
			height -= 80;

		if (height < 800) {
			int difference = 800 - height;
			
			InfoPopup.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-(int)(difference * 0.1f),
				-(int)(difference * 0.2f)
			);
		}
		else {
			InfoPopup.OffsetMatrix = Matrix.Identity;
		}

		base.UpdateLayout(ads);
	}
}
