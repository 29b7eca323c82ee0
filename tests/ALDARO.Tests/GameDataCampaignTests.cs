using System.Linq;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// The campaign data as the game's own managers use it.
    /// </summary>
    [Collection("Game")]
    public class GameDataCampaignTests
    {
        [Fact]
        public void MainMenuCardsOpenBothPreviews()
        {
            TestGame.ToMainMenu();
            foreach (string[] preview in new[] { new[] { "Survivor Cards", "PreviewPlayerCardsLayout_01" }, new[] { "Zombie Cards", "PreviewZombieCardsLayout_01" } })
            {
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "MainMenuLayout_01", 300), TestGame.Describe());
                // A tap on the menu card selects it through its controller.
                TestGame.Run(() => ALDARO_Game.Manager_Card.ActiveCards.First(c => c.Model.Name == preview[0]).Controller.OnSelect());
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == preview[1], 300), TestGame.Describe());
                TestGame.Step(30);
                Assert.Equal(preview[1], TestGame.Describe());
                TestGame.Run(() => ALDARO_Game.Manager_Screen.Layout.TriggerTransition("Back"));
            }
        }

        [Fact]
        public void BackOnTheAllyRewardGrantsTheAllyAndGoesOnAsContinueDoes()
        {
            TestGame.ToAllyReward();
            STK1Manager_Campaign campaigns = ALDARO_Game.Manager_Campaign;
            TestGame.Step(30);

            // Esc, the phone's Back, as its input handler hands it to the layout.
            TestGame.Run(() => ALDARO_Game.Manager_Screen.Layout.HandleNewInput(new Input.InputHandler(InputSample.Back), InputSample.Back));
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "SequenceMap02_Start", 300), TestGame.Describe());
            TestGame.Run(() =>
            {
                Assert.Equal(1, campaigns.MapIndex);
                Assert.Equal("Mechanic", Assert.Single(campaigns.Allies).Name);
            });
        }

        [Fact]
        public void DeckLayoutWithNoDeckBuilderShowsAnEmptyDeck()
        {
            // A duel drops the deck builder, and the main menu ends the campaign that would make
            // another.
            TestGame.StartDuel();
            TestGame.ToMainMenu();
            TestGame.Run(() =>
            {
                Assert.Null(ALDARO_Game.Manager_Campaign.GetDeckBuilder());
                ALDARO_Game.Manager_Screen.TriggerTransition(new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "CampaignDeckLayout_01"));
            });
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "CampaignDeckLayout_01", 300), TestGame.Describe());
            TestGame.Step(10);
            Assert.Equal("CampaignDeckLayout_01", TestGame.Describe());
        }

        [Fact]
        public void NewCampaignDealsBothDecksAtTheFirstLocation()
        {
            // The main menu ends any campaign as it takes focus, so the splash must be past.
            TestGame.ToMainMenu();
            TestGame.Run(() =>
            {
                STK1Manager_Campaign campaigns = ALDARO_Game.Manager_Campaign;
                campaigns.KillSwitch();
                campaigns.StartNewCampaign(campaigns.Campaigns[0]);
                try
                {
                    GameLogic.Map map = campaigns.CurrentMap;
                    Assert.Equal("SequenceMap01_Start", map.SequenceStart);
                    Assert.Equal(20, campaigns.CurrentDuelPack.Cards.Count);
                    Assert.Equal(20, campaigns.CollectedCards.Cards.Count);

                    // Only the first location is open: a tap on its marker (25%, 72% of the
                    // 480x800 map) finds it, one on a locked marker (25%, 30%) finds nothing.
                    GameLogic.Location location = map.GetLocation(new Vector2(120, 570));
                    Assert.NotNull(location);
                    Assert.Null(map.GetLocation(new Vector2(120, 235)));

                    campaigns.StartDuel(location);
                    Duel.FactionCollection factions = campaigns.CurrentDuel.Factions;

                    Assert.IsType<GCM_HeroSurvivor>(Assert.Single(factions[Faction.Player].Heroes.Cards).Model);
                    Assert.Equal(20, factions[Faction.Player].DuelDeck.Count);
                    Assert.All(factions[Faction.Player].DuelDeck.Cards, c => Assert.IsAssignableFrom<GCM_Player>(c.Model));

                    Assert.IsType<GCM_HeroSwarm>(Assert.Single(factions[Faction.Enemy].Heroes.Cards).Model);
                    Assert.Equal(16, factions[Faction.Enemy].DuelDeck.Count);
                    Assert.All(factions[Faction.Enemy].DuelDeck.Cards, c => Assert.IsAssignableFrom<GCM_Enemy>(c.Model));
                    Assert.Contains(factions[Faction.Enemy].DuelDeck.Cards, c => ((GameCardModel)c.Model).IsImportant);

                    Assert.Equal(3, factions[Faction.Neutral].DuelDeck.Count);
                    Assert.All(factions[Faction.Neutral].DuelDeck.Cards, c => Assert.IsType<GCM_Barricade>(c.Model));
                    Assert.Equal(5, factions[Faction.Neutral].Graveyard.Count);

                    // The card faces load in later frames, as the loading screen starts them, and
                    // then the duel opens on the enemy draw.
                    ALDARO_Game.Manager_Asset.StartLoading();
                    Assert.True(TestGame.StepUntil(() => campaigns.CurrentDuel.CurrentState != null, 600), TestGame.Describe());
                    Assert.Equal("EnemyDraw", campaigns.CurrentDuel.CurrentState);
                }
                finally
                {
                    campaigns.KillSwitch();
                }
            });
        }
    }
}
