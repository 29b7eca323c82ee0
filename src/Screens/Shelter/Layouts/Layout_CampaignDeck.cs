/*
 * Assembles the campaign deck layout by adding shared screens in a fixed order, with the options
 * screen added only when there is no device back button. References to the tab screen and the card
 * pop-up are kept for later use. Focus selects tab 1. Losing focus clears and disables the card
 * pop-up and hides the sort buttons. UpdateLayout moves the pop-up when the usable height drops
 * below 800.
 */
namespace ALDARO.Screens.Shelter.Layouts;

using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

using static ALDARO.ALDARO_Game;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Layout_CampaignDeck : LayoutScreen {
	/// <summary>
	/// Shared tab screen instance that the map and allies layouts also look up by the same key, so
	/// whichever layout takes focus sets the selected tab.
	/// </summary>
	private ST_TabbedScreen TabScreen;
	private CampaignDeckCardScreen CardScreen;

	public Layout_CampaignDeck() : base () {

		TabScreen = (ST_TabbedScreen)Manager.GetScreen("CampaignTabScreen_01");
		CardScreen = (CampaignDeckCardScreen)Manager.GetScreen("CampaignDeckCardPopUp_01");

		Children.AddLast(Manager.GetScreen("MenuBackground_01"));
		Children.AddLast(Manager.GetScreen("CampaignDeckScreen_01"));
		Children.AddLast(Manager.GetScreen("CampaignDeckOverlay_01"));
		Children.AddLast(Manager.GetScreen("CampaignDeckOptions_01"));
		Children.AddLast(CardScreen);
		Children.AddLast(Manager.GetScreen("CampaignDeckSortScreen_01"));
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
		this.Transitions["Allies"] = new TransitionFade(this, "CampaignAlliesLayout_01");
		this.Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");

		base.Initialise();
	}

	public override void TakeFocus() {
		TabScreen.SelectedTab = 1;

		base.TakeFocus();
	}

	public override void LoseFocus() {
		// Looks the pop-up up by the same key as the CardScreen field, then clears it and sets the
		// sort screen hidden so neither is left showing on return.
		CampaignDeckCardScreen cardScreen = (CampaignDeckCardScreen)Manager.GetScreen("CampaignDeckCardPopUp_01");
		cardScreen.DisplayCard = null;
		cardScreen.Enabled = false;

		CampaignDeckSortScreen sortScreen = (CampaignDeckSortScreen)Manager.GetScreen("CampaignDeckSortScreen_01");
		sortScreen.ButtonState = Templates.ST_ButtonScreen.State.Hidden;

		base.LoseFocus();
	}

	public override void UpdateLayout(bool ads) {
		// The 80 px taken by ads is subtracted before comparing with 800. For example, height 720
		// with ads gives 640, so difference is 160 and the pop-up is translated by y -16 and z
		// -32. At 800 or more, the pop-up offset resets to identity.
		int height  = Manager_Platform.VirtualScreenHeight;

		if (ads)
			height -= 80;

		if (height < 800) {
			int difference = 800 - height;

			CardScreen.OffsetMatrix = Matrix.CreateTranslation(
				0,
				-(int)(difference * 0.1f),
				-(int)(difference * 0.2f)
			);
		}
		else {
			CardScreen.OffsetMatrix = Matrix.Identity;
		}

		base.UpdateLayout(ads);
	}
}
