using System.Collections.Generic;
using ALDARO.Time;
using Xunit;

namespace ALDARO.Tests
{
    public class TimeTests
    {
        [Fact]
        public void TimelinePlaysSegmentsInTurnWithTheirEvents()
        {
            List<string> log = new List<string>();
            Timeline timeline = new Timeline(string.Empty);
            TimeSegment first = new TimeSegment(2, () => log.Add("start1"), () => log.Add("end1"));
            first.OnFrame[2] = () => log.Add("frame1.2");
            first.OnFrame[0] = () => log.Add("never");
            timeline.Enqueue(first);
            timeline.Enqueue(new TimeSegment(1, () => log.Add("start2"), () => log.Add("end2")));

            timeline.Tick();
            Assert.Same(first, timeline.Current);
            timeline.Tick();
            timeline.Tick();

            Assert.Equal(new[] { "start1", "frame1.2", "end1", "start2", "end2" }, log);
            Assert.Null(timeline.Current);
        }

        [Fact]
        public void LoopsSkipAndFastForward()
        {
            int loops = 0, completes = 0;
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
            Assert.Equal(0, skipped.Counter);

            // A fast-forwarded timeline runs up to five segment ticks a frame; a paused one none.
            Timeline timeline = new Timeline(string.Empty) { FastForward = true };
            TimeSegment five = new TimeSegment(5);
            timeline.Enqueue(five);
            timeline.Pause = true;
            timeline.Tick();
            Assert.Equal(0, five.Counter);
            timeline.Pause = false;
            timeline.Tick();
            Assert.Null(timeline.Current);
        }

        [Fact]
        public void TimerCompletesAtItsDuration()
        {
            int fired = 0;
            Timer timer = new Timer(2, () => fired++, string.Empty);
            Assert.False(timer.Tick());
            Assert.True(timer.Tick());
            Assert.Equal(1, fired);
            timer.Reset();
            Assert.False(timer.Tick());
        }
    }
}
