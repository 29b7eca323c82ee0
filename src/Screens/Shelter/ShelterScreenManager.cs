/*
 * Builds the game's whole set of screens at startup in two stages. The constructor pairs string
 * keys with screen, layout and sequence types through ScreenFactory.Register. LoadContent then
 * calls CreateScreen with a key, an instance id and an RC value, and for image-based screens it
 * sets texture paths and draw settings on the returned object. Because registration happens in the
 * constructor, the keys registered here are in place before LoadContent uses them. Last, a
 * platform flag picks the first layout by instance id, and then base.LoadContent runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Shelter;
using ALDARO.Screens.Shelter.MenuScreens;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Shelter.Layouts;
using ALDARO.Screens.Shelter.Sequences;
using ALDARO.Screens.Shelter.Sequences.Maps;
using ALDARO.Screens.Shelter.Tutorial;

namespace ALDARO.Screens.Shelter
{
	/// <summary>
	/// Subclass of STK1Manager_Screen that supplies this game's screen catalogue. It declares no
	/// fields of its own, so everything it sets up is passed to ScreenFactory, CreateScreen and
	/// SetStartingLayout.
	/// </summary>
	public class ShelterScreenManager : STK1Manager_Screen
	{
		/// <summary>
		/// base(game) runs before any Register call. Each Register&lt;T&gt;(key) pairs a type with
		/// the string that LoadContent later passes as CreateScreen's first argument. The key need
		/// not match the type name: Layout_Spacer30s is registered as "Spacer30s_Layout", so
		/// lookups must use the key string. Keys are plain strings, so the compiler cannot catch a
		/// mismatch between a key here and one used in LoadContent.
		/// </summary>
		public ShelterScreenManager(Game game) : base(game)
		{
			//register factory BackScreen
			ScreenFactory.Register<BackScreen>("BackScreen");
			//register factory PlayerHandScrollScreen
			ScreenFactory.Register<PlayerHandScrollScreen>("PlayerHandScrollScreen");
			//register factory EnemyHandScrollScreen
			ScreenFactory.Register<EnemyHandScrollScreen>("EnemyHandScrollScreen");
			//register factory PlayerDiscardScrollScreen
			ScreenFactory.Register<PlayerDiscardScrollScreen>("PlayerDiscardScrollScreen");
			//register factory PlayerHandLayout
			ScreenFactory.Register<PlayerHandLayout>("PlayerHandLayout");
			//register factory EnemyHandLayout
			ScreenFactory.Register<EnemyHandLayout>("EnemyHandLayout");
			//register factory PlayerHandScreen
			ScreenFactory.Register<PlayerHandScreen>("PlayerHandScreen");
			//register factory EnemyHandScreen
			ScreenFactory.Register<EnemyHandScreen>("EnemyHandScreen");
			//register factory MapScreen
			ScreenFactory.Register<MapScreen>("MapScreen");
			//register factory DuelMenuScreen
			ScreenFactory.Register<DuelMenuScreen>("DuelMenuScreen");
			//register factory LocationScreen
			ScreenFactory.Register<LocationScreen>("LocationScreen");
			//register factory CampaignTabScreen
			ScreenFactory.Register<CampaignTabScreen>("CampaignTabScreen");
			//register factory CampaignTabOptionsScreen
			ScreenFactory.Register<CampaignTabOptionsScreen>("CampaignTabOptionsScreen");
			//register factory CampaignMapInvestigateScreen
			ScreenFactory.Register<CampaignMapInvestigateScreen>("CampaignMapInvestigateScreen");
			//register factory CampaignDeckScreen
			ScreenFactory.Register<CampaignDeckScreen>("CampaignDeckScreen");
			//register factory CampaignDeckOverlay
			ScreenFactory.Register<CampaignDeckOverlay>("CampaignDeckOverlay");
			//register factory CampaignDeckOptions
			ScreenFactory.Register<CampaignDeckOptions>("CampaignDeckOptions");
			//register factory CampaignDeckCardScreen
			ScreenFactory.Register<CampaignDeckCardScreen>("CampaignDeckCardScreen");
			//register factory CampaignDeckSortScreen
			ScreenFactory.Register<CampaignDeckSortScreen>("CampaignDeckSortScreen");
			//register factory CampaignAllyScreen
			ScreenFactory.Register<CampaignAllyScreen>("CampaignAllyScreen");
			//register factory CampaignAllyCardScreen
			ScreenFactory.Register<CampaignAllyCardScreen>("CampaignAllyCardScreen");
			//register factory CampaignResetScreen
			ScreenFactory.Register<CampaignResetScreen>("CampaignResetScreen");
			//register factory ShowCardScreen
			ScreenFactory.Register<ShowCardScreen>("ShowCardScreen");
			//register factory RewardPlayerListScreen
			ScreenFactory.Register<RewardPlayerListScreen>("RewardPlayerListScreen");
			//register factory RewardAllyOptionsScreen
			ScreenFactory.Register<RewardAllyOptionsScreen>("RewardAllyOptionsScreen");
			//register factory RewardAllyContinueScreen
			ScreenFactory.Register<RewardAllyContinueScreen>("RewardAllyContinueScreen");
			//register factory RewardAllyScrollScreen
			ScreenFactory.Register<RewardAllyScrollScreen>("RewardAllyScrollScreen");
			//register factory SettingsScreen
			ScreenFactory.Register<SettingsScreen>("SettingsScreen");
			//register factory PurchaseScreen
			ScreenFactory.Register<PurchaseScreen>("PurchaseScreen");
			//register factory MainMenuScreen
			ScreenFactory.Register<MainMenuScreen>("MainMenuScreen");
			//register factory InGameMenuScreen
			ScreenFactory.Register<InGameMenuScreen>("InGameMenuScreen");
			//register factory PreviewPlayerCardsScreen
			ScreenFactory.Register<PreviewPlayerCardsScreen>("PreviewPlayerCardsScreen");
			//register factory PreviewZombieCardsScreen
			ScreenFactory.Register<PreviewZombieCardsScreen>("PreviewZombieCardsScreen");
			//register factory AboutScreen
			ScreenFactory.Register<AboutScreen>("AboutScreen");
			//register factory ReportCrashScreen
			ScreenFactory.Register<ReportCrashScreen>("ReportCrashScreen");

			//register factory TutorialListScreen
			ScreenFactory.Register<TutorialListScreen>("TutorialListScreen");

			//register factory Layout_Spacer30s
			ScreenFactory.Register<Layout_Spacer30s>("Spacer30s_Layout");

			//register factory TutorialCards Sequence
			ScreenFactory.Register<SequenceTutorialCards>("SequenceTutorialCards");
			//register factory TutorialDuelling Sequence
			ScreenFactory.Register<SequenceTutorialDuelling>("SequenceTutorialDuelling");
			//register factory TutorialScavenging Sequence
			ScreenFactory.Register<SequenceTutorialScavenging>("SequenceTutorialScavenging");
			//register factory SequenceTutorialFirstPlay Sequence
			ScreenFactory.Register<SequenceTutorialFirstPlay>("SequenceTutorialFirstPlay");
			//register factory SequenceTutorialFirstDuel Sequence
			ScreenFactory.Register<SequenceTutorialFirstDuel>("SequenceTutorialFirstDuel");

			//register factory SequenceMap01_Start
			ScreenFactory.Register<SequenceMap01_Start>("SequenceMap01_Start");
			//register factory SequenceMap01_End
			ScreenFactory.Register<SequenceMap01_End>("SequenceMap01_End");
			//register factory SequenceMap02_Start
			ScreenFactory.Register<SequenceMap02_Start>("SequenceMap02_Start");
			//register factory SequenceMap02_End
			ScreenFactory.Register<SequenceMap02_End>("SequenceMap02_End");
			//register factory SequenceMap03_Start
			ScreenFactory.Register<SequenceMap03_Start>("SequenceMap03_Start");
			//register factory SequenceMap03_End
			ScreenFactory.Register<SequenceMap03_End>("SequenceMap03_End");
			//register factory SequenceMap04_Start
			ScreenFactory.Register<SequenceMap04_Start>("SequenceMap04_Start");
			//register factory SequenceMap04_End
			ScreenFactory.Register<SequenceMap04_End>("SequenceMap04_End");
			//register factory SequenceMap05_Start
			ScreenFactory.Register<SequenceMap04_End>("SequenceMap05_Start");

			// The layout keys drop the Layout_ prefix and put the word Layout at the end, so
			// Layout_CampaignMap becomes "CampaignMapLayout". Several are also renamed:
			// Layout_SplashDev is "DevLayout", Layout_SplashGame is "SplashLayout" and
			// Layout_ExitNag is "ExitLayout".
			ScreenFactory.Register<Layout_SplashDev>("DevLayout");
			ScreenFactory.Register<Layout_SplashGame>("SplashLayout");
			ScreenFactory.Register<Layout_MainMenu>("MainMenuLayout");
			ScreenFactory.Register<Layout_InGameMenu>("InGameMenuLayout");
			ScreenFactory.Register<Layout_CampaignLoad>("CampaignLoadLayout");
			ScreenFactory.Register<Layout_Duel>("DuelLayout");
			ScreenFactory.Register<Layout_DuelEnemyDraw>("DuelEnemyDrawLayout");
			ScreenFactory.Register<Layout_DuelPlayerDraw>("DuelPlayerDrawLayout");
			ScreenFactory.Register<Layout_DuelEnemyStart>("DuelEnemyStartLayout");
			ScreenFactory.Register<Layout_DuelEnemyPlace>("DuelEnemyPlaceLayout");
			ScreenFactory.Register<Layout_DuelPlayerStart>("DuelPlayerStartLayout");
			ScreenFactory.Register<Layout_DuelPlayerPlay>("DuelPlayerPlayLayout");
			ScreenFactory.Register<Layout_DuelPlayerDiscard>("DuelPlayerDiscardLayout");
			ScreenFactory.Register<Layout_DuelAttack>("DuelAttackLayout");
			ScreenFactory.Register<Layout_CampaignMap>("CampaignMapLayout");
			ScreenFactory.Register<Layout_CampaignDeck>("CampaignDeckLayout");
			ScreenFactory.Register<Layout_CampaignAllies>("CampaignAlliesLayout");
			ScreenFactory.Register<Layout_CampaignAlliesShow>("CampaignAlliesShowLayout");
			ScreenFactory.Register<Layout_RewardPlayer>("RewardPlayerLayout");
			ScreenFactory.Register<Layout_RewardAllyOptions>("RewardAllyOptionsLayout");
			ScreenFactory.Register<Layout_RewardAllyScroll>("RewardAllyScrollLayout");
			ScreenFactory.Register<Layout_RewardAllyPopup>("RewardAllyPopupLayout");
			ScreenFactory.Register<Layout_TutorialList>("TutorialListLayout");
			ScreenFactory.Register<Layout_ResetCampaign>("ResetCampaignLayout");
			ScreenFactory.Register<Layout_ExitNag>("ExitLayout");
			// These three loading layouts use LoadingDuel...Layout keys, but LoadContent gives
			// their instances ids that begin with SequenceDuel, such as "SequenceDuelStart_01".
			ScreenFactory.Register<Layout_LoadingDuelStart>("LoadingDuelStartLayout");
			ScreenFactory.Register<Layout_LoadingDuelWin>("LoadingDuelWinLayout");
			ScreenFactory.Register<Layout_LoadingDuelLose>("LoadingDuelLoseLayout");
			ScreenFactory.Register<Layout_Settings>("SettingsLayout");
			ScreenFactory.Register<Layout_Purchase>("PurchaseLayout");
			ScreenFactory.Register<Layout_Nag>("NagLayout");
			ScreenFactory.Register<Layout_PreviewPlayerCards>("PreviewPlayerCardsLayout");
			ScreenFactory.Register<Layout_PreviewZombieCards>("PreviewZombieCardsLayout");
			ScreenFactory.Register<Layout_About>("AboutLayout");
			ScreenFactory.Register<Layout_ReportCrash>("ReportCrashLayout");
			ScreenFactory.Register<Layout_Tombstone>("TombstoneLayout");
		}

		/// <summary>
		/// Adds nothing to the base setup; every screen instance is created in LoadContent, not
		/// here.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// Creates each screen instance once. CreateScreen takes a registered key, an instance id
		/// and an RC value, and returns the created object, which is cast when its properties need
		/// setting. One key can back several instances: "StaticImageScreen" is used ten times and
		/// "ShowCardScreen" five times, each time with its own id. Ids, not keys, name instances,
		/// so SetStartingLayout below is given "DevLayout_01" rather than "DevLayout".
		/// </summary>
		protected override void LoadContent()
		{
			//--- backgrounds ---
			var backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "DuelBackground_01", RC.Duel);
			// The explicit cast throws InvalidCastException if the object created for
			// "StaticImageScreen" is not an ST_StaticImageScreen. The same holds for the overlay
			// and loading casts below.
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Static_DuelBG";
			
			// backgroundScreen01 is reused for every image screen that follows. It holds only the
			// latest returned object, long enough to set its properties, and each call passes a
			// different id.
			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "HandBackground_01", RC.Duel);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Static_HandBG";
			// Only the hand background sets VirtualRect, to a 480 by 620 rectangle at 0,0. The
			// other image screens keep whatever value their type starts with.
			backgroundScreen01.VirtualRect = new Rectangle(0, 0, 480, 620);

			// The dev and splash images use RC.Startup, like the DevLayout_01, SplashLayout_01 and
			// ExitLayout_01 instances created in the layouts section.
			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "DevScreen_01", RC.Startup);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_StaticDev";

			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "SplashScreen_01", RC.Startup);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_StaticSplash";

			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "MenuBackground_01", RC.Default);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Static_MenuBG";

			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "ExitScreen_01", RC.Startup);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_StaticExit";

			// The campaign reset background is the only image screen created with RC.Menu.
			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "CampaignResetBackground_01", RC.Menu);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Static_ResetStory";

			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "PurchaseBackground_01", RC.Default);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Static_Purchase";

			// Uses the same texture path as "LoadCampaign_01" below, but goes through the
			// "StaticImageScreen" key with RC.Default instead of "LoadingScreen" with
			// RC.Intermediate.
			backgroundScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "StaticLoadScreen_01", RC.Default);
			backgroundScreen01.TexturePath = "Textures/BackGrounds/TEX_Load_Campaign";

			// The filler uses a separate variable but the same key and cast. Besides its texture,
			// it sets DrawColour to Color.Black.
			var fillerScreen01 = (ST_StaticImageScreen)CreateScreen("StaticImageScreen", "BlackScreen_01", RC.Default);
			fillerScreen01.TexturePath = "Textures/System/TEX_Filler";
			fillerScreen01.DrawColour = Color.Black;

			// The map overlay goes through its own "OverlayScreen" key and cast. Its Mode is set
			// to the Multiply value of Graphics.PSBlendModes, and it is created with RC.Map.
			var overlayScreen01 = (ST_OverlayScreen)CreateScreen("OverlayScreen", "MapOverlay_01", RC.Map);
			overlayScreen01.TexturePath = "Textures/BackGrounds/TEX_StaticMapOverlay";
			overlayScreen01.Mode = Graphics.PSBlendModes.Multiply;

			// The four loading screens reuse loadScreen in the same way, all with RC.Intermediate,
			// and differ only in id and texture path.
			var loadScreen = (ST_LoadingScreen)CreateScreen("LoadingScreen", "LoadDuelStart_01", RC.Intermediate);
			loadScreen.TexturePath = "Textures/BackGrounds/TEX_Load_DuelStart";

			loadScreen = (ST_LoadingScreen)CreateScreen("LoadingScreen", "LoadDuelWin_01", RC.Intermediate);
			loadScreen.TexturePath = "Textures/BackGrounds/TEX_Load_DuelWin";

			loadScreen = (ST_LoadingScreen)CreateScreen("LoadingScreen", "LoadDuelLose_01", RC.Intermediate);
			loadScreen.TexturePath = "Textures/BackGrounds/TEX_Load_DuelLose";

			loadScreen = (ST_LoadingScreen)CreateScreen("LoadingScreen", "LoadCampaign_01", RC.Intermediate);
			loadScreen.TexturePath = "Textures/BackGrounds/TEX_Load_Campaign";

			//--- screens ---
			
			//utility screens - always need these
			CreateScreen("CaptureScreen", "CaptureScreen_01", RC.Default);
			// The purchase screen uses RC.Default, like the capture screen above and
			// PurchaseLayout_01 and NagLayout_01 below.
			CreateScreen("PurchaseScreen", "PurchaseScreen_01", RC.Default);

			//reward screens
			CreateScreen("ShowCardScreen", "RewardPlayerPopupScreen_01", RC.Intermediate);
			// All reward screens use RC.Intermediate, the value also given to the reward layouts
			// and loading screens.
			CreateScreen("RewardPlayerListScreen", "RewardPlayerListScreen_01", RC.Intermediate);
			CreateScreen("RewardAllyOptionsScreen", "RewardAllyOptionsScreen_01", RC.Intermediate);
			CreateScreen("RewardAllyContinueScreen", "RewardAllyContinueScreen_01", RC.Intermediate);
			CreateScreen("RewardAllyScrollScreen", "RewardAllyScrollScreen_01", RC.Intermediate);
			// The second "ShowCardScreen" instance in this group. Its id differs from
			// "RewardPlayerPopupScreen_01", so the player and ally popups are separate objects.
			CreateScreen("ShowCardScreen", "RewardAllyPopupScreen_01", RC.Intermediate);

			//duel screens
			CreateScreen("DuelMenuScreen", "DuelMenu_01", RC.Duel);
			// The duel screens are all created with RC.Duel, like the duel and hand backgrounds
			// and the nine duel layouts.
			CreateScreen("PlayerHandScrollScreen", "PlayerHandScroll_01", RC.Duel);
			CreateScreen("EnemyHandScrollScreen", "EnemyHandScroll_01", RC.Duel);
			CreateScreen("PlayerDiscardScrollScreen", "PlayerDiscardScrollScreen_01", RC.Duel);
			// PlayerHandLayout and EnemyHandLayout are registered under plain type-name keys and
			// created here among the duel screens, not in the layouts section.
			CreateScreen("PlayerHandLayout", "PlayerHandLayout_01", RC.Duel);
            CreateScreen("EnemyHandLayout", "EnemyHandLayout_01", RC.Duel);
            CreateScreen("PlayerHandScreen", "PlayerHand_01", RC.Duel);
			CreateScreen("EnemyHandScreen", "EnemyHand_01", RC.Duel);
			CreateScreen("DuelStatusScreen", "DuelStatusScreen_01", RC.Duel);
			CreateScreen("DuelTableScreen", "DuelTableScreen_01", RC.Duel);
			CreateScreen("DuelAttackScreen", "DuelAttackScreen_01", RC.Duel);
			CreateScreen("DiceRollScreen", "DiceRollScreen_01", RC.Duel);
			// "ShowCardScreen" is reused for the enemy placement popup and, two lines down, the
			// turn change popup. Each gets its own id.
			CreateScreen("ShowCardScreen", "DuelEnemyPlaceScreen_01", RC.Duel);
			CreateScreen("DebugScreen", "DuelDebug_01", RC.Duel);
			CreateScreen("CardDrawScreen", "GameCardDraw_01", RC.Duel);
			CreateScreen("ShowCardScreen", "TurnChangeScreen_01", RC.Duel);
			// The duel tutorial popup is created with the other duel screens and RC.Duel, not with
			// the tutorial sequences.
			CreateScreen("TutorialPopupScreen", "DuelTutorialScreen_01", RC.Duel);
			CreateScreen("DiscardCancelScreen", "DiscardCancelScreen_01", RC.Duel);
			CreateScreen("CancelScreen", "CancelScreen_01", RC.Duel);

			//map screens
			CreateScreen("CampaignMapInvestigateScreen", "CampaignMapInvestigateScreen_01", RC.Map);
			// The map and campaign screens all use RC.Map, the value also given to the map
			// overlay.
			CreateScreen("CampaignTabScreen", "CampaignTabScreen_01", RC.Map);
			CreateScreen("CampaignTabOptionsScreen", "CampaignTabOptionsScreen_01", RC.Map);
			CreateScreen("CampaignDeckScreen", "CampaignDeckScreen_01", RC.Map);
			CreateScreen("CampaignDeckOverlay", "CampaignDeckOverlay_01", RC.Map);
			CreateScreen("CampaignDeckOptions", "CampaignDeckOptions_01", RC.Map);
			CreateScreen("CampaignDeckCardScreen", "CampaignDeckCardPopUp_01", RC.Map);
			CreateScreen("CampaignDeckSortScreen", "CampaignDeckSortScreen_01", RC.Map);
			CreateScreen("CampaignAllyScreen", "CampaignAllyScreen_01", RC.Map);
			CreateScreen("CampaignAllyCardScreen", "CampaignAllyCardPopUp_01", RC.Map);
			CreateScreen("MapScreen", "MapScreen_01", RC.Map);
			CreateScreen("LocationScreen", "LocationScreen_01", RC.Map);
			// The fifth "ShowCardScreen" instance, kept apart from the others by the id
			// "MapCompleteScreen_01".
			CreateScreen("ShowCardScreen", "MapCompleteScreen_01", RC.Map);

			//menu screens
			CreateScreen("BackScreen", "BackScreen_01", RC.Menu);
			// The menu screens use RC.Menu, shared with the menu layouts and three of the tutorial
			// sequences.
			CreateScreen("MainMenuScreen", "MainMenu_01", RC.Menu);
			CreateScreen("InGameMenuScreen", "InGameMenu_01", RC.Menu);
			CreateScreen("SettingsScreen", "SettingsScreen_01", RC.Menu);
			CreateScreen("CampaignResetScreen", "CampaignResetScreen_01", RC.Menu);
			CreateScreen("PreviewPlayerCardsScreen", "PreviewPlayerCards_01", RC.Menu);
			CreateScreen("PreviewZombieCardsScreen", "PreviewZombieCards_01", RC.Menu);
			CreateScreen("AboutScreen", "AboutScreen_01", RC.Menu);
			CreateScreen("ReportCrashScreen", "ReportCrashScreen_01", RC.Menu);
			CreateScreen("TutorialListScreen", "TutorialListScreen_01", RC.Menu);

			// The Cards, Duelling and Scavenging tutorial sequences use RC.Menu. FirstPlay and
			// FirstDuel, two lines down, use RC.Map instead.
			CreateScreen("SequenceTutorialCards", "SequenceTutorialCards_01", RC.Menu);
			CreateScreen("SequenceTutorialDuelling", "SequenceTutorialDuelling_01", RC.Menu);
			CreateScreen("SequenceTutorialScavenging", "SequenceTutorialScavenging_01", RC.Menu);
			CreateScreen("SequenceTutorialFirstPlay", "SequenceTutorialFirstPlay_01", RC.Map);
			CreateScreen("SequenceTutorialFirstDuel", "SequenceTutorialFirstDuel_01", RC.Map);

			//sequences
			
			//spacer sequence
			CreateScreen("Spacer30s_Layout", "Spacer30s", RC.Sequence);

			//map sequences
			CreateScreen("SequenceMap01_Start", "SequenceMap01_Start", RC.Sequence);
			// The spacer and map sequences take ids with no _01 suffix, and the map sequence ids
			// equal their keys. Anything that looks them up by id uses strings such as
			// "SequenceMap01_Start" or "Spacer30s".
			CreateScreen("SequenceMap01_End", "SequenceMap01_End", RC.Sequence);
			CreateScreen("SequenceMap02_Start", "SequenceMap02_Start", RC.Sequence);
			CreateScreen("SequenceMap02_End", "SequenceMap02_End", RC.Sequence);
			CreateScreen("SequenceMap03_Start", "SequenceMap03_Start", RC.Sequence);
			CreateScreen("SequenceMap03_End", "SequenceMap03_End", RC.Sequence);
			CreateScreen("SequenceMap04_Start", "SequenceMap04_Start", RC.Sequence);
			CreateScreen("SequenceMap04_End", "SequenceMap04_End", RC.Sequence);
			CreateScreen("SequenceMap05_Start", "SequenceMap05_Start", RC.Sequence);

			//--- layouts ---
			CreateScreen("PurchaseLayout", "PurchaseLayout_01", RC.Default);
			// The purchase and nag layouts use RC.Default, the same value as the purchase screen
			// and background.
			CreateScreen("NagLayout", "NagLayout_01", RC.Default);

			// Only these three layouts use RC.Startup. One of the first two becomes the starting
			// layout, chosen at the end of this method.
			CreateScreen("DevLayout", "DevLayout_01", RC.Startup);
			CreateScreen("SplashLayout", "SplashLayout_01", RC.Startup);
			CreateScreen("ExitLayout", "ExitLayout_01", RC.Startup);

			// The menu layouts all use RC.Menu. TombstoneLayout_01 is the only one with no
			// matching screen created in the menu screens group.
			CreateScreen("MainMenuLayout", "MainMenuLayout_01", RC.Menu);
			CreateScreen("InGameMenuLayout", "InGameMenuLayout_01", RC.Menu);
			CreateScreen("TutorialListLayout", "TutorialListLayout_01", RC.Menu);
			CreateScreen("ResetCampaignLayout", "ResetCampaignLayout_01", RC.Menu);
			CreateScreen("SettingsLayout", "SettingsLayout_01", RC.Menu);
			CreateScreen("PreviewPlayerCardsLayout", "PreviewPlayerCardsLayout_01", RC.Menu);
			CreateScreen("PreviewZombieCardsLayout", "PreviewZombieCardsLayout_01", RC.Menu);
			CreateScreen("AboutLayout", "AboutLayout_01", RC.Menu);
			CreateScreen("ReportCrashLayout", "ReportCrashLayout_01", RC.Menu);
			CreateScreen("TombstoneLayout", "TombstoneLayout_01", RC.Menu);

			// The nine duel layouts use RC.Duel, like the duel backgrounds and screens above.
			CreateScreen("DuelLayout", "DuelLayout_01", RC.Duel);
			CreateScreen("DuelEnemyDrawLayout", "DuelEnemyDrawLayout_01", RC.Duel);
			CreateScreen("DuelPlayerDrawLayout", "DuelPlayerDrawLayout_01", RC.Duel);
			CreateScreen("DuelEnemyStartLayout", "DuelEnemyStartLayout_01", RC.Duel);
			CreateScreen("DuelEnemyPlaceLayout", "DuelEnemyPlaceLayout_01", RC.Duel);
			CreateScreen("DuelPlayerStartLayout", "DuelPlayerStartLayout_01", RC.Duel);
			CreateScreen("DuelPlayerPlayLayout", "DuelPlayerPlayLayout_01", RC.Duel);
			CreateScreen("DuelPlayerDiscardLayout", "DuelPlayerDiscardLayout_01", RC.Duel);
			CreateScreen("DuelAttackLayout", "DuelAttackLayout_01", RC.Duel);

			// The four campaign layouts use RC.Map, like the map screens and the map overlay.
			CreateScreen("CampaignMapLayout", "CampaignMapLayout_01", RC.Map);
			CreateScreen("CampaignDeckLayout", "CampaignDeckLayout_01", RC.Map);
			CreateScreen("CampaignAlliesLayout", "CampaignAlliesLayout_01", RC.Map);
			CreateScreen("CampaignAlliesShowLayout", "CampaignAlliesShowLayout_01", RC.Map);

			// The reward layouts use RC.Intermediate, like the reward screens they go with.
			CreateScreen("RewardPlayerLayout", "RewardPlayerLayout_01", RC.Intermediate);
			CreateScreen("RewardAllyOptionsLayout", "RewardAllyOptionsLayout_01", RC.Intermediate);
			CreateScreen("RewardAllyScrollLayout", "RewardAllyScrollLayout_01", RC.Intermediate);
			CreateScreen("RewardAllyPopupLayout", "RewardAllyPopupLayout_01", RC.Intermediate);
			
			CreateScreen("CampaignLoadLayout", "CampaignLoadLayout_01", RC.Intermediate);
			// The loading layout instances take SequenceDuel ids even though their keys start with
			// LoadingDuel. Lookups by id must use "SequenceDuelStart_01", "SequenceDuelWin_01" or
			// "SequenceDuelLose_01".
			CreateScreen("LoadingDuelStartLayout", "SequenceDuelStart_01", RC.Intermediate);
			CreateScreen("LoadingDuelWinLayout", "SequenceDuelWin_01", RC.Intermediate);
			CreateScreen("LoadingDuelLoseLayout", "SequenceDuelLose_01", RC.Intermediate);

			// The first layout is chosen by instance id. When
			// Manager_Platform.ShowGameSplashScreen is true, the game starts at "DevLayout_01";
			// otherwise it starts at "SplashLayout_01". Both strings must match ids created above.
			if (ALDARO_Game.Manager_Platform.ShowGameSplashScreen)
			{
				SetStartingLayout("DevLayout_01");
			}
			else
			{
				SetStartingLayout("SplashLayout_01");
			}
			
			// base.LoadContent runs last, after every instance has been created and the starting
			// layout set.
			base.LoadContent();
		}
	}
}
