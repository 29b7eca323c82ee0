/*
 * Drives the game's input manager through its handlers as the running game holds them. The private
 * handler list is read by reflection, so a test can find the handler for a sample, fire it at a
 * chosen point, or see which handlers are enabled. Tests that change the enabled mask record it
 * first and set it back at the end, because every test in the collection shares one game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ALDARO.Input;
using ALDARO.Input.Triggers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace ALDARO.Tests
{
    [Collection("Game")]
    public class InputTests
    {
        private static List<InputHandler> Handlers()
        {
            // _handlers is private; reading it gives each handler's sample, triggers and Enabled
            // flag.
            FieldInfo field = typeof(STK1Manager_Input).GetField("_handlers", BindingFlags.NonPublic | BindingFlags.Instance);
            return (List<InputHandler>)field.GetValue(ALDARO_Game.Manager_Input);
        }

        [Fact]
        public void TheEnterHandlerSelectsTheMainMenuCard()
        {
            TestGame.ToMainMenu();
            TestGame.Step(60);

            TestGame.Run(() =>
            {
                // Enter, Space and the pad's A are registered as the Enter sample the menus read.
                InputHandler enter = Handlers().Single(h => h.Sample == InputSample.Enter);
                Assert.Equal(3, enter.Triggers.Length);
                // The fired Enter lands at 240, 400; the test then waits for the layout to leave
                // the main menu.
                enter.Position = new Vector2(240, 400);
                enter.Fire();
            });

            // The card in the middle is selected and its layout opens.
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name != "MainMenuLayout_01", 300), TestGame.Describe());
        }

        [Fact]
        public void EverySampleHasItsHandlersAndOnlyTheMaskIsEnabled()
        {
            TestGame.Run(() =>
            {
                List<InputHandler> handlers = Handlers();
                InputSample[] samples = { InputSample.Click, InputSample.DoubleClick, InputSample.LongClick, InputSample.FreeDrag, InputSample.DragRelease,
                    InputSample.Zoom, InputSample.Back, InputSample.Enter, InputSample.TapLeft, InputSample.TapRight, InputSample.TapUp, InputSample.TapDown,
                    InputSample.HoldLeft, InputSample.HoldRight, InputSample.HoldUp, InputSample.HoldDown };
                // Sorting both sides means each of the sixteen samples has exactly one handler and
                // no handler exists for any other sample.
                Assert.Equal(samples.OrderBy(s => s), handlers.Select(h => h.Sample).OrderBy(s => s));

                STK1Manager_Input input = ALDARO_Game.Manager_Input;
                // Folds the enabled samples into one flag value so the original mask can be
                // restored at the end.
                InputSample before = samples.Where(s => input.InputEnabled(s)).Aggregate(InputSample.None, (a, s) => a | s);
                input.SetEnabledInputs(InputSample.Click | InputSample.HoldLeft);
                Assert.Equal(new[] { InputSample.Click, InputSample.HoldLeft }, handlers.Where(h => h.Enabled).Select(h => h.Sample).OrderBy(s => s));
                // Asking about Click and Enter together gives false while Enter is off, even
                // though Click is on.
                Assert.False(input.InputEnabled(InputSample.Click | InputSample.Enter));
                input.SetEnabledInputs(before);
            });
        }

        [Fact]
        public void DisablingATriggerLeavesItsGestureOnForAnotherThatSharesIt()
        {
            TestGame.Run(() =>
            {
                STK1Manager_Input input = ALDARO_Game.Manager_Input;
                InputSample before = Handlers().Where(h => h.Enabled).Aggregate(InputSample.None, (a, h) => a | h.Sample);
                input.SetEnabledInputs(InputSample.Click);
                // RightClick has no gesture of its own and falls back to Click's Tap.
                GestureInputTrigger rightClick = new GestureInputTrigger(ScreenInput.RightClick);
                // Turning this trigger on and off must not clear Tap from the touch panel, since
                // Click's handler is still enabled and uses it.
                rightClick.Enabled = true;
                rightClick.Enabled = false;
                Assert.Equal(GestureType.Tap, TouchPanel.EnabledGestures & GestureType.Tap);
                input.SetEnabledInputs(before);
            });
        }
    }
}
