/*
 * Loads the built content back through a fresh ContentManager on the game thread and checks it
 * against what the code expects of it. WithContent gives each check its own manager and disposes
 * it afterwards, so assets from one test are not reused by the next. The Textures table feeds the
 * texture count and so must change along with it. Further checks use the loaded data itself: a
 * card read as the content importer reads it must fall back to textures that exist, every model's
 * Tag must hold a keyframe timeline with textured BasicEffects, and a looping one-frame track must
 * return from Draw at frames outside its range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ALDARO.Cards.GameCards;
using ALDARO.FileTypes.Cards;
using ALDARO.FileTypes.MetaData;
using ALDARO.FileTypes.Screens;
using ALDARO.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// The built content (src/Content/Content.mgcb), loaded back from the test's output folder the
    /// way the game loads it, through a ContentManager rooted at "Content".
    /// </summary>
    [Collection("Game")]
    public class ContentTests
    {
        /// <summary>
        /// Every fixed-path texture the code loads, by folder.
        /// </summary>
        private static readonly Dictionary<string, string> Textures = new Dictionary<string, string>
        {
            { "Textures/Advertising/", "TEX_AdDefault" },
            { "Textures/BackGrounds/", "TEX_Load_Campaign TEX_Load_DuelLose TEX_Load_DuelStart TEX_Load_DuelWin TEX_StaticDev TEX_StaticExit TEX_StaticMapOverlay TEX_StaticSplash TEX_Static_DeckListOverlay TEX_Static_DuelBG TEX_Static_HandBG TEX_Static_MenuBG TEX_Static_Purchase TEX_Static_ResetStory" },
            { "Textures/Cards/Illustrations/", "TEX_CardImage" },
            { "Textures/Cards/LocationCards/", "TEX_LocCard_Commercial TEX_LocCard_Industrial TEX_LocCard_Landmark TEX_LocCard_Military TEX_LocCard_Residential" },
            { "Textures/Cards/MenuCards/", "TEX_MenuImage" },
            { "Textures/Cards/PackCards/", "TEX_PackCard_BarricadeRes01 TEX_PackCard_Human01 TEX_PackCard_Zombie01" },
            { "Textures/Cards/", "TEX_EmptyCard TEX_InvalidCard TEX_MainMenuCard" },
            { "Textures/Menus/Buttons/", "TEX_GUI_ButtonBlue TEX_GUI_ButtonGreen TEX_GUI_ButtonRed" },
            { "Textures/Menus/DuelScreen/", "TEX_GUI_ButtonBuyIt TEX_GUI_ButtonCancel TEX_GUI_ButtonDiscard TEX_GUI_ButtonEndTurn TEX_GUI_DuelStatusBG TEX_GUI_HandleDuelRtrctBtm TEX_GUI_HandleDuelRtrctTop" },
            { "Textures/Menus/Illustrations/", "TEX_GUI_ButtonAboutEmail TEX_GUI_ButtonAboutReview TEX_GUI_ButtonAboutShare TEX_GUI_ButtonAboutWebsite TEX_ILLUS_TuteCards TEX_ILLUS_TuteDuelling TEX_ILLUS_TuteMap" },
            { "Textures/Menus/Map/", "TEX_GUI_ButtonCampaignTab TEX_GUI_ButtonCampaignTabSelected TEX_GUI_ButtonDeckBuilder TEX_GUI_ButtonOptions TEX_GUI_ButtonSort TEX_GUI_ButtonSortAscending TEX_GUI_ButtonSortDescending TEX_GUI_ListElement_AllyLine TEX_GUI_ListElement_AllyQuestionMark TEX_GUI_ListElement_AllySilhouetteDefault TEX_GUI_ListElement_DeckBuilder TEX_MAP_MarkerGrey TEX_MAP_MarkerKey" },
            { "Textures/Menus/Retractable/", "TEX_Rtrct_Handle" },
            { "Textures/Menus/Reward/", "TEX_GUI_ButtonAbout TEX_GUI_ButtonCards TEX_GUI_ButtonContinue" },
            { "Textures/Menus/Settings/", "TEX_GUI_Minus TEX_GUI_Plus TEX_GUI_ResetCampaign TEX_GUI_Sound TEX_GUI_Vibrate TEX_GUI_Volume" },
            { "Textures/Menus/Tutorial/", "TEX_GUI_ButtonTutorialBackground" },
            { "Textures/System/", "TEX_BackButton TEX_Caption TEX_Caption2 TEX_ControlsIcons TEX_Default TEX_Dice TEX_Filler TEX_GameIcons TEX_GameIconsLarge TEX_GuiSheet TEX_IconFFWD TEX_IconLoading TEX_IconTap TEX_Swipe TEX_TableIcon TEX_TableSheet TEX_TouchIcon" },
        };

        /// <summary>
        /// Runs the action on the game thread with a fresh ContentManager of the game's.
        /// </summary>
        private static void WithContent(Action<ContentManager> action)
        {
            // TestGame.Run puts the work on the game thread, which owns the graphics device that
            // texture and model loads use.
            TestGame.Run(() =>
            {
                // The using block disposes the manager once the action returns, which unloads
                // everything it loaded, so nothing loaded here should be kept past the action.
                using (ContentManager content = new ContentManager(TestGame.Game.Services, "Content"))
                    action(content);
            });
        }

        [Fact]
        public void EveryFixedPathAssetLoadsAsItsType()
        {
            WithContent(content =>
            {
                // All five fonts load as SpriteFont, including the one in the BMF_ naming.
                foreach (string font in new[] { "Fonts/BMF_FeatureLarge", "Fonts/SPF_CardDescription", "Fonts/SPF_CardLabel", "Fonts/SPF_ToolTip", "System/SPF_Default" })
                    Assert.NotNull(content.Load<SpriteFont>(font));
                // Sound names are relative to "Audio/", which is prefixed at the load below.
                foreach (string sound in new[] { "Music/149_loop1_an-apocalyptic-end_0007", "Music/149_loop3_an-apocalyptic-end_0014", "Music/149_loop4_an-apocalyptic-end_0014",
                    "Music/149_loop6_an-apocalyptic-end_0031", "Music/149_loop7_an-apocalyptic-end_0035", "SFX/0009_combat_punch_hit_c", "SFX/0028_dice_foley_01",
                    "SFX/0042_impact_hit_juicy", "SFX/0045_index_card_flip", "SFX/0047_cards_flip_card" })
                    Assert.NotNull(content.Load<SoundEffect>("Audio/" + sound));
                // The counter is checked against 86, so a name added to or dropped from Textures
                // fails the test until the count changes as well.
                int textures = 0;
                // Each key ends in "/" so that key plus name is a full asset path; names are split
                // on single spaces, so a doubled space would yield an empty name and fail the
                // load.
                foreach (KeyValuePair<string, string> folder in Textures)
                    foreach (string name in folder.Value.Split(' '))
                    {
                        // Loading as Texture2D fails if the asset is missing or was built as
                        // another type.
                        Assert.NotNull(content.Load<Texture2D>(folder.Key + name));
                        textures++;
                    }
                // 86 is the sum over the folders, e.g. 14 in BackGrounds, 13 in Map and 17 in
                // System.
                Assert.Equal(86, textures);

                // Metadata, card sets, packs and sequences each load as the type the game reads
                // them with.
                Assert.NotNull(content.Load<Meta_CardManager>("Cards/Card_MetaData"));
                Assert.NotNull(content.Load<Meta_CampaignManager>("Campaigns/Campaign_MetaData"));
                foreach (string set in new[] { "GameCards/CSET_GamePack_Barricades_01", "GameCards/CSET_GamePack_Human_01", "GameCards/CSET_GamePack_Miscellaneous",
                    "GameCards/CSET_GamePack_Zombie_01", "LocationCards/CSET_BasicLocation_01", "MenuCards/CSET_Menu_InGameMenu", "MenuCards/CSET_Menu_MainMenu",
                    "TriggerCards/CSET_Trigger_Duel", "TriggerCards/CSET_Trigger_Map" })
                    Assert.NotNull(content.Load<Dictionary<string, Card>>("Cards/" + set));
                foreach (string pack in new[] { "PCK_PREVIEW_Human", "PCK_PREVIEW_Zombies" })
                    Assert.NotNull(content.Load<PackGame>("Cards/GameCards/Packs/" + pack));
                foreach (string sequence in new[] { "Campaign/SEQ_00_Intro", "Campaign/SEQ_01_Map1_End", "Campaign/SEQ_02_Map2_Start", "Campaign/SEQ_03_Map2_End",
                    "Campaign/SEQ_04_Map3_Start", "Campaign/SEQ_05_Map3_End", "Campaign/SEQ_06_Map4_Start", "Campaign/SEQ_07_Outro", "Tutorials/SEQ_T1_Cards",
                    "Tutorials/SEQ_T1_Duelling", "Tutorials/SEQ_T1_FirstDuel", "Tutorials/SEQ_T1_FirstPlay", "Tutorials/SEQ_T1_Scavenging" })
                    Assert.NotNull(content.Load<Sequence>("Sequences/" + sequence));

                // Sheets the code cuts source rectangles from must cover them.
                Texture2D overlay = content.Load<Texture2D>("Textures/BackGrounds/TEX_Static_DeckListOverlay");
                // The 512 by 1024 minimum is the extent of the source rectangles cut from this
                // sheet, up to column 512 and row 1024.
                Assert.True(overlay.Width >= 512 && overlay.Height >= 1024);
                // The deck list (8,240 to 472,794 on screen) shows through the overlay's frame: its
                // top maps through 0,0,512,512 onto 0,0,480,400, its bottom from row 1024 up.
                Color[] pixels = new Color[overlay.Width * overlay.Height];
                // GetData fills the array row by row, so pixel (x, y) sits at y * Width + x.
                overlay.GetData(pixels);
                Color pixel(int x, int y) => pixels[y * overlay.Width + x];
                // Screen (8, 240) maps through the 512/480 and 512/400 scales to source (8.5,
                // 307.2), so (9, 308) is the first whole pixel inside the window and must be
                // clear; (502, 1015) is a clear sample near the bottom right of the window.
                Assert.Equal(0, pixel(9, 308).A);
                Assert.Equal(0, pixel(502, 1015).A);
                // Column 256 at rows 100 and 1023 lies in the frame above and below the window,
                // which must be opaque.
                Assert.Equal(255, pixel(256, 100).A);
                Assert.Equal(255, pixel(256, 1023).A);
                Texture2D icons = content.Load<Texture2D>("Textures/System/TEX_GameIconsLarge");
                // The large icon sheet has the same kind of minimum size, because source
                // rectangles are cut from it.
                Assert.True(icons.Width >= 512 && icons.Height >= 512);
            });
        }

        [Fact]
        public void CardDataLeavingOutItsTexturesGetsDefaultsThatLoad()
        {
            // Read as the content build's XmlImporter reads the card data.
            Func<string, object> read = asset =>
            {
                // The fragment starts with the type name and its closing quote, so concatenation
                // completes the Type attribute, and the fields that follow are the asset's
                // elements.
                using (XmlReader reader = XmlReader.Create(new StringReader("<XnaContent><Asset Type=\"ALDARO.FileTypes.Cards." + asset + "</Asset></XnaContent>")))
                    return IntermediateSerializer.Deserialize<object>(reader, null);
            };
            // No texture element is given for this trigger card, so IllustrationTexture holds
            // whatever default the type fills in, and that path must load.
            TriggerCard trigger = (TriggerCard)read("TriggerCard\"><Name>Turn</Name><Description>Go.</Description><CardClass>Trigger</CardClass>");
            // This pack also gives no textures; its hero card below shows whether the default face
            // texture is usable.
            PackGame pack = (PackGame)read("PackGame\"><Name>Survivors</Name><CardSet>Cards/GameCards/CSET_GamePack_Human_01</CardSet><Cards /><HeroCard>HumanHero</HeroCard><Type>Human</Type>");

            WithContent(content => Assert.NotNull(content.Load<Texture2D>(trigger.IllustrationTexture)));
            // A card of the pack loads its face from the pack's texture, and is drawn.
            ALDARO.Cards.Card hero = TestGame.Run(() => new GameCardPack(pack).DrawHeroCard(RC.Duel));
            // Subscribing starts the view's loading, and the five frames stepped next let it pick
            // up the texture before TextureBackground is checked.
            TestGame.Run(() => hero.View.Subscribe());
            TestGame.Step(5);
            TestGame.Run(() =>
            {
                Assert.NotNull(((GameCardView)hero.View).TextureBackground);
                // The view is unsubscribed before the card is destroyed, which leaves the game as
                // it was before the test.
                hero.View.ClearSubscribers();
                hero.Destroy();
            });
        }

        [Fact]
        public void ModelsCarryTimelinesForTheirTracksAndTexturedBasicEffects()
        {
            // The largest end frame of the tracks the code adds to each model.
            Dictionary<string, int> lastFrames = new Dictionary<string, int>
            {
                { "MDL_TableMarkers", 3 }, { "MDL_ValidCardMarker", 19 }, { "MDL_ActiveCardMarker", 119 },
                { "MDL_TableCard", 60 }, { "MDL_Card", 240 }, { "MDL_Dice", 455 },
            };
            WithContent(content =>
            {
                foreach (KeyValuePair<string, int> entry in lastFrames)
                {
                    // Each track spans frame 0 to the table's end frame, the largest the code adds
                    // for that model.
                    RigidBodyModel rigid = new RigidBodyModel(content, "Models/" + entry.Key);
                    rigid.AddAnimationTrack(PlayerIndex.One, 0, entry.Value);

                    Model model = content.Load<Model>("Models/" + entry.Key);
                    AnimationTimeline timeline = Assert.IsType<AnimationTimeline>(model.Tag);
                    // A keyframe per frame at both ends: a Duration of 240 gives 241 keyframes,
                    // frames 0 to 240.
                    Assert.Equal(timeline.Duration + 1, timeline.Keyframes.Count);
                    foreach (ModelMesh mesh in model.Meshes)
                        foreach (Effect effect in mesh.Effects)
                            Assert.True(Assert.IsType<BasicEffect>(effect).TextureEnabled, entry.Key);
                }

                // The card slides along X: off to the left at 0, centred at 60, off to the right at
                // 120, centred at 180, off to the left at 240, and a carousel neighbour 48 frames
                // from the front card is clear of it.
                Model card = content.Load<Model>("Models/MDL_Card");
                // The local function reads the translation of one keyframe from the card's
                // timeline.
                Vector3 at(int frame) => ((AnimationTimeline)card.Tag).Keyframes[frame].Transform.Translation;
                ModelMeshPart face = card.Meshes[0].MeshParts[0];
                Vector3[] corners = new Vector3[face.NumVertices];
                // With the vertex stride as the step, only the first Vector3 of each vertex is
                // read; this takes position to be the first element of the layout.
                face.VertexBuffer.GetData(0, corners, 0, corners.Length, face.VertexBuffer.VertexDeclaration.VertexStride);
                // The card face's width along X is the distance each slid-off frame must clear.
                float width = corners.Max(c => c.X) - corners.Min(c => c.X);
                Assert.Equal(Vector3.Zero, at(60));
                Assert.Equal(Vector3.Zero, at(180));
                Assert.True(at(0).X < 0 && at(120).X > 0 && at(240).X < 0);
                // The sign flips at each side of 60 and 180, so the card crosses the centre at
                // exactly those frames.
                Assert.True(at(59).X < 0 && at(61).X > 0 && at(179).X > 0 && at(181).X < 0);
                // A neighbour 48 frames from the front card at 60 sits at frame 12 or 108, and
                // from 180 at frame 132 or 228; at each of these the offset is at least one card
                // width, so the cards do not overlap.
                Assert.True(Math.Abs(at(12).X) >= width && at(108).X >= width && at(132).X >= width && Math.Abs(at(228).X) >= width);

                // The dice is drawn with default lighting, so it needs normals.
                VertexElement[] dice = content.Load<Model>("Models/MDL_Dice").Meshes[0].MeshParts[0].VertexBuffer.VertexDeclaration.GetVertexElements();
                // Default lighting shades by vertex normals, so the dice's vertex layout must
                // include a Normal element.
                Assert.Contains(dice, e => e.VertexElementUsage == VertexElementUsage.Normal);
            });
        }

        [Fact]
        public void ASingleFrameLoopingTrackDrawsItsFrameBeforeAndAfterIt()
        {
            // The manager is created outside a using because the draws happen in a later Run on
            // another task; it is disposed at the end of the test.
            ContentManager content = null;
            RigidBodyModel card = null;
            TestGame.Run(() =>
            {
                content = new ContentManager(TestGame.Game.Services, "Content");
                card = new RigidBodyModel(content, "Models/MDL_Card");
                // A track from 60 to 60 has one frame, and Loop on both sides repeats it before
                // and after.
                card.AddAnimationTrack(PlayerIndex.One, 60, 60, AnimationTrack.Infinity.Loop, AnimationTrack.Infinity.Loop);
            });
            // The draws get a time limit, so one that never returns fails here.
            Task<Matrix[]> draws = Task.Run(() => TestGame.Run(() =>
            {
                BasicEffect effect = (BasicEffect)content.Load<Model>("Models/MDL_Card").Meshes[0].Effects[0];
                // Frame 0 and frame -5 lie before the track and frame 5 lies after it; each draw
                // should set the effect's World from the single frame at 60.
                return new[] { 0, 5, -5 }.Select(frame =>
                {
                    card.Draw(PlayerIndex.One, frame);
                    return effect.World;
                }).ToArray();
            }));
            // Result is read only after Wait returns true, so a draw that never returns fails
            // after 30 seconds and does not block the test run.
            Assert.True(draws.Wait(TimeSpan.FromSeconds(30)), "Draw did not return");
            // Equal World matrices show that the one frame is used at every queried time.
            Assert.Equal(draws.Result[0], draws.Result[1]);
            Assert.Equal(draws.Result[0], draws.Result[2]);
            TestGame.Run(() => content.Dispose());
        }
    }
}
