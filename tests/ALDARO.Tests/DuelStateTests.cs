using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// The duel's state machine as the running game drives it: Duel.Update each frame, the
    /// player's picks through the hand card's controller and the table's OnSelect.
    /// </summary>
    [Collection("Game")]
    public class DuelStateTests : IDisposable
    {
        /// <summary>
        /// Each test leaves the game on the main menu, with no duel, for the next.
        /// </summary>
        public void Dispose()
        {
            // A few frames let the card renders the test asked for finish before its duel goes.
            TestGame.Step(5);
            TestGame.ToMainMenu();
        }

        static Duel D { get { return ALDARO_Game.Manager_Campaign.CurrentDuel; } }
        static string LayoutName { get { return ALDARO_Game.Manager_Screen.Layout.Name; } }

        static bool StepTo(string state, string layout, int frames = 3000)
        {
            return TestGame.StepUntil(() => D != null && D.CurrentState == state && !D.Blocked
                && (layout == null || LayoutName == layout), frames);
        }

        static DuelState State { get { return D.States[D.CurrentState]; } }

        /// <summary>
        /// The first card of the class in the player's hand, taken from the deck when the draw did
        /// not bring one.
        /// </summary>
        static GameCardModel InHand(string cardClass)
        {
            var player = D.Factions[Faction.Player];
            Func<Card, bool> match = c => ((GameCardModel)c.Model).CardClass == cardClass;
            Card card = player.Hand.Cards.FirstOrDefault(match);
            if (card == null)
            {
                card = player.DuelDeck.Cards.First(match);
                player.DuelDeck.Cards.Remove(card);
                player.Hand.AddTop(card);
                card.View.Subscribe();
            }
            return (GameCardModel)card.Model;
        }

        /// <summary>
        /// An enemy creature placed the way EnemyPlace places one, on the first deploy slot.
        /// </summary>
        static GameCardModel PlaceCreature()
        {
            var enemy = D.Factions[Faction.Enemy];
            Card card = enemy.Hand.Cards.Concat(enemy.DuelDeck.Cards).First(c => c.Model is GCM_EnemyCreature);
            enemy.Hand.Cards.Remove(card);
            enemy.DuelDeck.Cards.Remove(card);
            var creature = (GameCardModel)card.Model;
            creature.Target(D.ActiveCards.First(c => c.CurrentSlot.Row == CardRow.EnemyDeploy && c.CurrentSlot.Column == 0));
            return creature;
        }

        static void TapTable(GameCardModel gcm)
        {
            object table = ALDARO_Game.Manager_Screen.GetScreen("DuelTableScreen_01");
            var onSelect = (Delegate)table.GetType().GetField("OnSelect").GetValue(table);
            onSelect.DynamicInvoke(gcm);
        }

        static void EndTurn()
        {
            object menu = ALDARO_Game.Manager_Screen.GetScreen("DuelMenu_01");
            menu.GetType().GetMethod("EndTurn").Invoke(menu, null);
        }

        [Fact]
        public void PlayerTurnRunsFromTheEnemyDrawToTheEnemyTurnAndBack()
        {
            TestGame.StartDuel();

            // Enemy draw, the "Player's turn!" card, the draw, AP: on to the play layout.
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Equal(5, D.Factions[Faction.Player].Hand.Count);
                int ap = D.Factions[Faction.Player].Heroes.Cards.Sum(c => ((GameCardModel)c.Model).IntProperties["ActionPoints"].Value);
                Assert.True(ap > 0);
                Assert.Equal(ap, D.PlayerAP);
                D.PlayerAP = 10;

                // A gun from the hand: its targets are the free deploy slots.
                GameCardModel gun = InHand("Rifle");
                gun.Card.Controller.OnSelect();
                Assert.Same(gun, State.PlayerSelection);
                Assert.NotEmpty(D.SelectableCards);
                Assert.All(D.SelectableCards, t => Assert.Equal(CardRow.PlayerDeploy, t.CurrentSlot.Row));
                TapTable(D.SelectableCards[0]);
                Assert.Null(State.PlayerSelection);
                Assert.DoesNotContain(gun.Card, D.Factions[Faction.Player].Hand.Cards);
            });
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());

            GameCardModel target = null;
            TestGame.Run(() =>
            {
                GameCardModel gun = D.ActiveCards.First(c => c is GCM_PlayerGun);
                Assert.Equal(CardRow.PlayerDeploy, gun.CurrentSlot.Row);
                Assert.Equal(10 - gun.IntProperties["APCost"].Value, D.PlayerAP);
                target = PlaceCreature();
            });
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());

            // The gun on the table fires at the creature; the attack layout comes back to play.
            int health = 0;
            TestGame.Run(() =>
            {
                GameCardModel gun = D.ActiveCards.First(c => c is GCM_PlayerGun);
                Assert.Contains(gun, D.SelectableCards);
                TapTable(gun);
                Assert.Contains(target, D.SelectableCards);
                health = target.IntProperties["Health"].Value;
                TapTable(target);
            });
            Assert.True(TestGame.StepUntil(() => LayoutName == "DuelAttackLayout_01", 300), TestGame.Describe());
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());
            TestGame.Run(() => Assert.True(target.CurrentSlot == null || target.IntProperties["Health"].Value < health));

            // The swarm hero's roll modifier counts for the enemy's rolls on its turn.
            TestGame.Run(() => ((GameCardModel)D.Factions[Faction.Enemy].Heroes.PeekTop().Model).IntProperties["RollMod"].Value = 2);

            // End Turn, then discard the front card.
            Card discarded = null;
            TestGame.Run(() => EndTurn());
            Assert.True(StepTo("PlayerDiscard", "DuelPlayerDiscardLayout_01"), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Equal(1, D.TurnCount);
                int hand = D.Factions[Faction.Player].Hand.Count;
                var discard = (ST_DiscardCancelScreen)ALDARO_Game.Manager_Screen.GetScreen("DiscardCancelScreen_01");
                discarded = ((ST_CardScrollScreen)ALDARO_Game.Manager_Screen.GetScreen("PlayerDiscardScrollScreen_01")).GetFrontCard();
                discard.Discard();
                Assert.Equal(hand - 1, D.Factions[Faction.Player].Hand.Count);
                Assert.Same(discarded, D.Factions[Faction.Player].Graveyard.PeekTop());
            });

            // The enemy's turn runs through to the next player turn.
            Assert.True(StepTo("EnemyTurn", "DuelEnemyStartLayout_01", 300), TestGame.Describe());
            Assert.True(TestGame.StepUntil(() => D.CurrentState == "EnemyEffects", 3000), TestGame.Describe());
            TestGame.Run(() => Assert.Equal(2, D.EnemyRollModifier));
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01", 6000), TestGame.Describe());
            TestGame.Run(() => Assert.Equal(2, D.TurnCount));
        }

        [Fact]
        public void DuelMenuSentBackBeforeAFrameEndsWhereItWasLastSent()
        {
            TestGame.StartDuel();
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());
            var menu = TestGame.Run(() => (ST_ButtonScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelMenu_01"));

            // Opened and closed again before a frame: it ends closed.
            TestGame.Run(() => { menu.Show(); menu.Hide(); });
            Assert.True(TestGame.StepUntil(() => menu.ButtonState == ST_ButtonScreen.State.Hidden, 30), menu.ButtonState + " " + menu.ButtonColour.A);

            // Open, then closed and opened again before a frame: it stays open.
            TestGame.Run(() => menu.Show());
            Assert.True(TestGame.StepUntil(() => menu.ButtonState == ST_ButtonScreen.State.Visible, 30), menu.ButtonState + " " + menu.ButtonColour.A);
            TestGame.Run(() => { menu.Hide(); menu.Show(); });
            TestGame.Step(1);
            TestGame.Run(() =>
            {
                Assert.Equal(ST_ButtonScreen.State.Visible, menu.ButtonState);
                Assert.Equal(255, menu.ButtonColour.A);
                menu.Hide();
            });
            Assert.True(TestGame.StepUntil(() => menu.ButtonState == ST_ButtonScreen.State.Hidden, 30), menu.ButtonState + " " + menu.ButtonColour.A);
        }

        [Fact]
        public void HoldOnEndTurnWithNoDuelIsLeftAlone()
        {
            TestGame.ToMainMenu();
            TestGame.Run(() =>
            {
                Assert.Null(D);
                // A hold on the status bar's end-turn button, as the long click handler hands it on.
                var hold = new Input.InputHandler(InputSample.LongClick) { Position = new Vector2(420, 60) };
                Assert.False(ALDARO_Game.Manager_Screen.GetScreen("DuelStatusScreen_01").HandleNewInput(hold, InputSample.LongClick));
            });
        }

        [Fact]
        public void PlayRefusesWhatCannotBePlayedAndCancelKeepsTheCard()
        {
            TestGame.StartDuel();
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());
            TestGame.Run(() =>
            {
                // No enemy is on the table yet, so a bat has nothing to hit.
                GameCardModel bat = InHand("Melee");
                bat.Card.Controller.OnSelect();
                Assert.Null(State.PlayerSelection);
                Assert.Empty(D.SelectableCards);

                // Cancel: the gun stays in the hand and the table goes back to the default.
                GameCardModel gun = InHand("Rifle");
                gun.Card.Controller.OnSelect();
                Assert.Same(gun, State.PlayerSelection);
                D.CancelAction();
                Assert.Null(State.PlayerSelection);
                Assert.Contains(gun.Card, D.Factions[Faction.Player].Hand.Cards);
                Assert.Empty(D.SelectableCards);

                // Without the AP for it the gun is refused.
                D.PlayerAP = gun.IntProperties["APCost"].Value - 1;
                gun.Card.Controller.OnSelect();
                Assert.Null(State.PlayerSelection);
            });
        }

        [Fact]
        public void NothingToDrawAndSkippedDiscardsStillLeadToTheEnemyTurn()
        {
            TestGame.StartDuel();
            Assert.True(StepTo("PlayerTurn", null, 1200), TestGame.Describe());

            // Three cards in the hand and none left to draw.
            TestGame.Run(() =>
            {
                var player = D.Factions[Faction.Player];
                foreach (Card c in player.DuelDeck.GetTop(3))
                    player.Hand.AddTop(c);
                while (player.DuelDeck.Count > 0)
                    player.Graveyard.AddTop(player.DuelDeck.GetTop());
            });
            bool drawShown = false;
            Assert.True(TestGame.StepUntil(() =>
            {
                drawShown |= LayoutName == "DuelPlayerDrawLayout_01";
                return D.CurrentState == "PlayerPlay" && LayoutName == "DuelPlayerPlayLayout_01";
            }, 1200), TestGame.Describe());
            Assert.False(drawShown);

            // With an empty hand the discard is skipped.
            GameCardModel walker = null;
            TestGame.Run(() =>
            {
                walker = PlaceCreature();
                var player = D.Factions[Faction.Player];
                Assert.Equal(3, player.Hand.Count);
                while (player.Hand.Count > 0)
                    player.DuelDeck.AddTop(player.Hand.GetTop());
                EndTurn();
            });
            Assert.True(StepTo("EnemyTurn", "DuelEnemyStartLayout_01", 300), TestGame.Describe());

            // The enemy's sort moves the creature through the gap in the barricades in front of it.
            Assert.True(StepTo("PlayerTurn", null, 3000), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Equal(CardRow.Barricades, walker.CurrentSlot.Row);
                Assert.Equal(0, walker.CurrentSlot.Column);
            });

            // The next turn draws the three back; Cancel on the discard layout keeps them all.
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01", 6000), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Equal(3, D.Factions[Faction.Player].Hand.Count);
                EndTurn();
            });
            Assert.True(StepTo("PlayerDiscard", "DuelPlayerDiscardLayout_01", 300), TestGame.Describe());
            TestGame.Run(() => ((ST_DiscardCancelScreen)ALDARO_Game.Manager_Screen.GetScreen("DiscardCancelScreen_01")).Cancel());
            Assert.True(StepTo("EnemyTurn", "DuelEnemyStartLayout_01", 300), TestGame.Describe());
            TestGame.Run(() => Assert.Equal(3, D.Factions[Faction.Player].Hand.Count));
        }

        [Fact]
        public void TheDuelEndsInAWinAndInALoss()
        {
            // Win: the enemy has nothing left when the player's draw checks progress.
            TestGame.StartDuel();
            Location location = TestGame.Run(() => D.Location);
            Assert.True(StepTo("PlayerTurn", null, 1200), TestGame.Describe());
            TestGame.Run(() =>
            {
                var enemy = D.Factions[Faction.Enemy];
                while (enemy.Hand.Count > 0)
                    enemy.Graveyard.AddTop(enemy.Hand.GetTop());
                while (enemy.DuelDeck.Count > 0)
                    enemy.Graveyard.AddTop(enemy.DuelDeck.GetTop());
            });
            Assert.True(TestGame.StepUntil(() => LayoutName == "SequenceDuelWin_01", 1200), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Null(D);
                Assert.True(location.Completed);
            });

            // Loss: the player discards the last card that can fight.
            TestGame.StartDuel();
            Assert.True(StepTo("PlayerPlay", "DuelPlayerPlayLayout_01"), TestGame.Describe());
            TestGame.Run(() =>
            {
                var player = D.Factions[Faction.Player];
                while (player.DuelDeck.Count > 0)
                    player.Graveyard.AddTop(player.DuelDeck.GetTop());
                while (player.Hand.Count > 1)
                    player.Graveyard.AddTop(player.Hand.GetTop());
                EndTurn();
            });
            Assert.True(StepTo("PlayerDiscard", "DuelPlayerDiscardLayout_01", 300), TestGame.Describe());
            TestGame.Run(() => ((ST_DiscardCancelScreen)ALDARO_Game.Manager_Screen.GetScreen("DiscardCancelScreen_01")).Discard());
            Assert.True(TestGame.StepUntil(() => LayoutName == "SequenceDuelLose_01", 600), TestGame.Describe());
            TestGame.Run(() => Assert.Null(D));
        }
    }
}
