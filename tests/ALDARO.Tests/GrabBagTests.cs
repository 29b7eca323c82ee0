/*
 * Checks small helpers on their own, apart from the wrapping check, which needs the running game
 * to load a font and so runs its body inside TestGame.Run.
 */
using ALDARO.Cards.GameCards;
using ALDARO.GrabBag;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so only one test at a time drives the
    /// shared game.
    /// </summary>
    [Collection("Game")]
    public class GrabBagTests
    {
        [Fact]
        public void PointInsideOutsideAndOnTheEdges()
        {
            // The rectangle spans x 10 to 110 and y 20 to 70; the asserts treat the left and top
            // edges as inside and the right and bottom edges as outside.
            Rectangle r = new Rectangle(10, 20, 100, 50);

            Assert.True(new Vector2(50, 40).IsPointInsideRectangle(r));
            Assert.True(EDC.IsPointInsideRectangle(new Vector2(10, 20), r));
            Assert.False(new Vector2(5, 40).IsPointInsideRectangle(r));
            Assert.False(new Vector2(50, 75).IsPointInsideRectangle(r));
            Assert.False(new Vector2(110, 40).IsPointInsideRectangle(r));
            Assert.False(new Vector2(50, 70).IsPointInsideRectangle(r));
        }

        [Fact]
        public void TraitFactoryGivesANewTraitPerLookupAndRefusesUnknownNames()
        {
            GameCardTraitFactory factory = new GameCardTraitFactory();
            // Lookups go by the trait's exact class name, and two lookups of the same name give
            // two different objects.
            GameCardTrait a = factory["GCTP_Target_Shotgun"];
            Assert.NotSame(a, factory["GCTP_Target_Shotgun"]);
            Assert.Equal("GCTP_Target_Shotgun", a.GetType().Name);
            Assert.False(factory.IsRegistered("GCT_TargetShotgun"));
            Assert.Throws<System.InvalidOperationException>(() => factory["Unknown"]);
        }

        [Fact]
        public void PriorityQueueDequeuesLowestFirstAndEqualPrioritiesInArrivalOrder()
        {
            PriorityQueue<string> queue = new PriorityQueue<string>();
            queue.Enqueue("a", 4);
            queue.Enqueue("b", 4);
            queue.Enqueue("c", 4);
            queue.Enqueue("first", 0);
            queue.Enqueue("last", 5);
            // Values is expected in dequeue order: priority 0 first, then the three 4s in the
            // order they were added, then the 5.
            Assert.Equal(new[] { "first", "a", "b", "c", "last" }, queue.Values);
        }

        [Fact]
        public void WrappedStringShowsClearedTextAndWrapsTextSetBeforeItsFont()
        {
            const string text = "It started on a quiet morning.";
            TestGame.Run(() =>
            {
                SpriteFont font = TestGame.Game.Content.Load<SpriteFont>("Fonts/SPF_ToolTip");
                WrappedString wrapped = new WrappedString(text, font, 120);
                Assert.True(wrapped.NumLines > 1);
                // Clearing the text must also clear the wrapped result and bring the line count to
                // zero.
                wrapped.Unwrapped = string.Empty;
                Assert.Equal(string.Empty, wrapped.Wrapped);
                Assert.Equal(0, wrapped.NumLines);

                // Text, width and font are set one at a time, font last, and the result must still
                // match what the constructor produces.
                WrappedString late = new WrappedString();
                late.Unwrapped = text;
                late.PixelWidth = 120;
                late.Font = font;
                Assert.Equal(new WrappedString(text, font, 120).Wrapped, late.Wrapped);
            });
        }
    }
}
