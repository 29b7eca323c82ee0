using System;
using System.Reflection;
using ALDARO.Graphics;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Captions that a layout sets as it takes focus, as the caption box drawn for them reads.
    /// </summary>
    [Collection("Game")]
    public class CaptionTests : IDisposable
    {
        /// <summary>
        /// Each test leaves the game on another layout. A few frames are stepped before going back
        /// to the main menu, so the next test in the collection starts from there.
        /// </summary>
        public void Dispose()
        {
            TestGame.Step(5);
            TestGame.ToMainMenu();
        }

        static ToolTip Tip(string name)
        {
            return ALDARO_Game.Manager_Screen.Layout.ToolTips[name];
        }

        /// <summary>
        /// The tooltip's built caption box; null when none is built.
        /// </summary>
        static TextBox Box(ToolTip tip)
        {
            // This reads the non-public Caption field by name. If the field is renamed, GetField
            // returns null and this line throws.
            return (TextBox)typeof(ToolTip).GetField("Caption", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tip);
        }

        /// <summary>
        /// The text of the tooltip's built caption box, its lines joined again; null when none is built.
        /// </summary>
        static string Shown(ToolTip tip)
        {
            var box = Box(tip);
            // The box breaks its text into lines. Splitting on CR, LF and space and joining with
            // single spaces compares the words only, so "About\r\nMechanic..." reads "About
            // Mechanic...".
            return box == null ? null : string.Join(" ", box.Text.Split(new[] { '\r', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        static void Go(string transition, string layout)
        {
            TestGame.Run(() => ALDARO_Game.Manager_Screen.Layout.TriggerTransition(transition));
            // This waits up to 300 steps. On failure, the message is the game's own description of
            // where it stands.
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == layout, 300), TestGame.Describe());
        }

        [Fact]
        public void AllyRewardCaptionsNameTheAllyOnEachVisitAndReleaseTheOnesTheyReplace()
        {
            TestGame.ToAllyReward();
            // The first visit's tooltip is kept so the test can see that revisiting the layout
            // released its box.
            ToolTip first = TestGame.Run(() => Tip("Character"));
            Assert.Equal("Mechanic has joined your group.", TestGame.Run(() => Shown(first)));

            Go("Popup", "RewardAllyPopupLayout_01");
            Assert.Equal("About Mechanic...", TestGame.Run(() => Shown(Tip("Character"))));
            Go("Continue", "RewardAllyOptionsLayout_01");
            Assert.Equal("Mechanic has joined your group.", TestGame.Run(() => Shown(Tip("Character"))));
            // The tooltip built on the first visit has been replaced, and its box is gone, so
            // Shown gives null.
            Assert.Null(TestGame.Run(() => Shown(first)));
        }

        [Fact]
        public void EnemyPlacementShowsTheRollJustMadeFromItsFirstVisit()
        {
            TestGame.StartDuel();
            foreach (bool win in new[] { true, false })
            {
                string shown = TestGame.Run(() =>
                {
                    ((ST_DiceRollScreen)ALDARO_Game.Manager_Screen.GetScreen("DiceRollScreen_01")).RollWin = win;
                    // The caption is read in the same call as the transition. It must already show
                    // the RollWin set just above, on the first visit as on the second.
                    ALDARO_Game.Manager_Screen.TriggerTransition(new TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "DuelEnemyPlaceLayout_01"));
                    return Shown(Tip("Status"));
                });
                Assert.Equal(win ? "SUCCESS!" : "Failed...", shown);
            }
        }

        /// <summary>
        /// What the caption box has drawn into its texture.
        /// </summary>
        static Color[] Pixels(TextBox box)
        {
            Color[] pixels = new Color[box.Texture.Width * box.Texture.Height];
            box.Texture.GetData(pixels);
            return pixels;
        }

        [Fact]
        public void CaptionBoxesDrawTextSetBeforeTheirFirstDrawAndDrawAgainAfterAPauseThatCaughtThemQueued()
        {
            const string text = "Tap to continue...";
            ToolTip changed = null, plain = null, paused = null;
            TestGame.Run(() =>
            {
                changed = new ToolTip_CaptionPermanent("Tap", Vector2.Zero);
                plain = new ToolTip_CaptionPermanent(text, Vector2.Zero);
                changed.LoadContent(null);
                plain.LoadContent(null);
                // The text changes after the box is built but before its first draw.
                Box(changed).Text = text;
            });
            TestGame.Step(1);
            TestGame.Run(() =>
            {
                Assert.False(Box(changed).Dirty);
                // The changed box must lay out and draw the new text, so it matches a box given
                // that text from the start.
                Assert.Equal(Box(plain).Width, Box(changed).Width);
                Assert.Equal(Pixels(Box(plain)), Pixels(Box(changed)));

                // Targets paused while a box's first draw is queued; that draw runs, then the
                // targets are reset.
                paused = new ToolTip_CaptionPermanent(text, Vector2.Zero);
                paused.LoadContent(null);
                TextBox.PauseRenderTargets();
                ALDARO_Game.Manager_RenderTarget.Draw(new GameTime());
                TextBox.ResetRenderTargets();
            });
            // This step draws again after the reset. The paused box has drawn only then if it
            // matches the plain one.
            TestGame.Step(1);
            TestGame.Run(() =>
            {
                Assert.Equal(Pixels(Box(plain)), Pixels(Box(paused)));
                foreach (ToolTip tip in new[] { changed, plain, paused })
                    tip.UnloadContent();
            });
        }
    }
}
