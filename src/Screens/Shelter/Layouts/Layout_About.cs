/*
 * Builds the About layout from shared screens: the menu background and the about screen are always
 * added. Without a device back button, it adds an on-screen back screen and two permanent
 * captions. With a device back button, it adds three different captions instead. Initialise sends
 * both Continue and Back to the main menu layout.
 */
namespace ALDARO.Screens.Shelter.Layouts;

using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.ToolTips;
using static ALDARO.ALDARO_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Layout_About : LayoutScreen {
	public Layout_About() : base () {

		Children.AddLast(Manager.GetScreen("MenuBackground_01"));
		Children.AddLast(Manager.GetScreen("AboutScreen_01"));

		// Only platforms lacking a device back button get the on-screen back screen, and each
		// branch registers its own tooltip keys.
		if (!Manager_Platform.UseDeviceBackButton) {
			Children.AddLast(Manager.GetScreen("BackScreen_01"));

			// Arguments are the text, anchor point, horizontal and vertical alignment, and 400,
			// which is passed as the last value.
			this.ToolTips["Control"] = new ToolTip_CaptionPermanent(
			    "Help control the spread of the contagion...",
			    new Vector2(460, 105),
			    HAlignment.Right,
			    VAlignment.Top,
			    400
			    );

			this.ToolTips["Developments"] = new ToolTip_CaptionPermanent(
			    "...and keep track of new developments in the world of Shelter.",
			    new Vector2(20, 200),
			    HAlignment.Left,
			    VAlignment.Top,
			    400
			    );
		}
		else {
			this.ToolTips["Epicenter"] = new ToolTip_CaptionPermanent(
			    "The epicenter of the Shelter contagion has been identified as Bristol in the UK...",
			    new Vector2(20, 20),
			    HAlignment.Left,
			    VAlignment.Top,
			    400
			    );

			this.ToolTips["PatientZero"] = new ToolTip_CaptionPermanent(
			    "...Here, patient zero was identified as Sam Whitfield...",
			    new Vector2(460, 110),
			    HAlignment.Right,
			    VAlignment.Top,
			    400
			    );

			this.ToolTips["IndieGames"] = new ToolTip_CaptionPermanent(
			    "...A lone indie games developer with poor personal hygeine.",
			    new Vector2(20, 200),
			    HAlignment.Left,
			    VAlignment.Top,
			    400
			    );
		}

		MusicTrack = "MUS_loop1";
	}

	public override void Initialise() {

		// Both transitions lead to the same main menu layout with the same transition type.
		this.Transitions["Continue"] = new TransitionF2B(this, "MainMenuLayout_01");
		this.Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");

		base.Initialise();
	}
}
