/*
 * Tests the time classes directly: Timeline runs queued TimeSegments one after another, each
 * firing its start, frame and end actions, with looping, skipping, fast-forward and pause. Timer
 * fires its action once its tick count is reached. The last test drives a tutorial animation
 * sequence in the running game, leaves it with Back partway through, and checks that a second
 * visit shows the same elements.
 */
using System.Collections.Generic;
using System.Reflection;
using ALDARO.Screens.Templates;
using ALDARO.Time;
using Xunit;

namespace ALDARO.Tests
{
    [Collection("Game")]
    public class TimeTests
    {
        [Fact]
        public void TimelinePlaysSegmentsInTurnWithTheirEvents()
        {
            List<string> log = new List<string>();
            Timeline timeline = new Timeline(string.Empty);
            TimeSegment first = new TimeSegment(2, () => log.Add("start1"), () => log.Add("end1"));
            // OnFrame is keyed by frame number: key 2 fires, while key 0 is never reached.
            first.OnFrame[2] = () => log.Add("frame1.2");
            first.OnFrame[0] = () => log.Add("never");
            timeline.Enqueue(first);
            timeline.Enqueue(new TimeSegment(1, () => log.Add("start2"), () => log.Add("end2")));

            timeline.Tick();
            Assert.Same(first, timeline.Current);
            timeline.Tick();
            // Three ticks cover both segments' 2 + 1 frames, run every start, frame and end action
            // in order, and leave no current segment.
            timeline.Tick();

            Assert.Equal(new[] { "start1", "frame1.2", "end1", "start2", "end2" }, log);
            Assert.Null(timeline.Current);
        }

        [Fact]
        public void LoopsSkipAndFastForward()
        {
            int loops = 0, completes = 0;
            // A 2-frame segment looped once needs 4 ticks in total. The 3 false returns are
            // counted, the fourth returns true, and OnLoop and the constructor's action each run
            // once.
            TimeSegment counted = new TimeSegment(2, () => completes++) { Loop = true, LoopCount = 1, OnLoop = () => loops++ };
            int ticks = 0;
            while (!counted.Tick(false)) ticks++;
            Assert.Equal(3, ticks);
            Assert.Equal(1, loops);
            Assert.Equal(1, completes);

            // An endless loop completes only when fast-forwarded; Skip completes at once.
            TimeSegment endless = new TimeSegment(1) { Loop = true };
            Assert.False(endless.Tick(false));
            Assert.True(endless.Tick(true));
            TimeSegment skipped = new TimeSegment(100);
            skipped.Skip();
            Assert.True(skipped.Tick(false));
            // After Skip, the next tick completes the segment at once and its Counter stays at 0.
            Assert.Equal(0, skipped.Counter);

            // A fast-forwarded timeline runs up to five segment ticks a frame; a paused one none.
            Timeline timeline = new Timeline(string.Empty) { FastForward = true };
            TimeSegment five = new TimeSegment(5);
            timeline.Enqueue(five);
            // While paused, a tick leaves the five-frame segment's Counter at 0.
            timeline.Pause = true;
            timeline.Tick();
            Assert.Equal(0, five.Counter);
            timeline.Pause = false;
            timeline.Tick();
            // Unpaused with fast-forward on, one tick runs all 5 of its frames, which is within
            // the limit of five per tick, and empties the timeline.
            Assert.Null(timeline.Current);
        }

        [Fact]
        public void TimerCompletesAtItsDuration()
        {
            int fired = 0;
            // With a duration of 2, the first tick returns false and the second completes and
            // fires once. Reset starts the count again.
            Timer timer = new Timer(2, () => fired++, string.Empty);
            Assert.False(timer.Tick());
            Assert.True(timer.Tick());
            Assert.Equal(1, fired);
            timer.Reset();
            Assert.False(timer.Tick());
        }

        [Fact]
        public void ATutorialLeftByBackMidSegmentReplaysItsKeyframesInFrameOrder()
        {
            // SEQ_T1_Cards shows Picture and Caption1 on frame 1 and hides Caption1 on frame 80.
            TestGame.ToMainMenu();
            TestGame.Run(() => ALDARO_Game.Manager_Screen.TriggerTransition(new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "TutorialListLayout_01")));
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "TutorialListLayout_01", 120), TestGame.Describe());
            // The second visit checks that leaving mid-segment on the first visit does not stop
            // Caption1 from showing again.
            for (int visit = 0; visit < 2; visit++)
            {
                TestGame.Run(() => ALDARO_Game.Manager_Screen.Layout.TriggerTransition("Cards"));
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "SequenceTutorialCards_01", 120), TestGame.Describe());
                // SequenceScreen is a non-public instance field of the layout, read by reflection
                // on the game thread.
                var sequence = TestGame.Run(() => (ST_AnimSequenceScreen)typeof(ST_AnimSequenceLayout).GetField("SequenceScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ALDARO_Game.Manager_Screen.Layout));
                Assert.True(TestGame.StepUntil(() => sequence.ElementsVisual["Picture"].Visible, 120), TestGame.Describe());
                // Past the captions' 10-frame fades.
                TestGame.Step(15);
                // The visit number in the message shows which pass failed.
                Assert.True(TestGame.Run(() => sequence.ElementsVisual["Caption1"].Visible), "visit " + visit);

                // Back before frame 80 leaves the first segment's last keyframe unfired.
                TestGame.Run(() => ALDARO_Game.Manager_Screen.Layout.HandleBackButton());
                // Waits for the tutorial list again so that the next visit starts from the same
                // layout.
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "TutorialListLayout_01", 120), TestGame.Describe());
            }
        }
    }
}
