using System;
using System.Collections.Generic;
using ALDARO.Advertising;
using ALDARO.Stubs;
using Xunit;

namespace ALDARO.Tests
{
    [Collection("Game")]
    public class AdvertisingTests
    {
        /// <summary>
        /// Runs the test with the store answering the edition and the campaign on its second map,
        /// then puts back Trial and no campaign.
        /// </summary>
        private static void WithEdition(GameOwnershipType edition, Action test)
        {
            TestGame.ToMainMenu();
            // The manager is fetched before the try so the finally block can reset it even when
            // setup fails.
            STK1Manager_Advertising ads = TestGame.Run(() => ALDARO_Game.Manager_Advertising);
            try
            {
                TestGame.Run(() =>
                {
                    AppStore.SetEditionForTest(edition);
                    // The platform manager is asked to read the store's edition again right after
                    // it is set.
                    ALDARO_Game.Manager_Platform.UpdateOwnershipType();
                    STK1Manager_Campaign campaign = ALDARO_Game.Manager_Campaign;
                    campaign.StartNewCampaign(campaign.Campaigns[0]);
                    campaign.EndMap();
                    // Ending the first map of a new campaign must leave the index at 1, or the
                    // setup itself fails.
                    Assert.Equal(1, campaign.MapIndex);
                });
                // One update lets the advertising manager react to the new edition before the test
                // body runs.
                TestGame.Step(1);
                test();
            }
            finally
            {
                TestGame.Run(() =>
                {
                    AppStore.SetEditionForTest(GameOwnershipType.Trial);
                    ALDARO_Game.Manager_Platform.UpdateOwnershipType();
                    ads.AdsEnabled = false;
                    ads.MaxAdTime = 900;
                    TestGame.Game.ClearSaveData();
                });
                // Stepping once more lets the manager see Trial again before the next test starts.
                TestGame.Step(1);
            }
        }

        [Fact]
        public void BannerSlidesInAndOutInTheFreeEdition()
        {
            WithEdition(GameOwnershipType.Free, () =>
            {
                STK1Manager_Advertising ads = ALDARO_Game.Manager_Advertising;
                List<AdState> seen = new List<AdState>();
                AdProvider shown = null;
                TestGame.Run(() =>
                {
                    Assert.True(ads.IsAdSupported);
                    // A short ad time lets the banner leave soon after it arrives, within the
                    // 200-update limit below.
                    ads.MaxAdTime = 10;
                    ads.AdsEnabled = true;
                    Assert.True(ads.AdsEnabled);
                });
                Assert.True(TestGame.StepUntil(() =>
                {
                    // Only changes of state are recorded, so five entries make one full cycle from
                    // hidden back to hidden.
                    if (seen.Count == 0 || seen[seen.Count - 1] != ads.CurrentAdState)
                        seen.Add(ads.CurrentAdState);
                    if (ads.CurrentAdState == AdState.Visible)
                        shown = ads.CurrentProvider;
                    return seen.Count >= 5;
                }, 200), string.Join(",", seen));

                Assert.Equal(new[] { AdState.Hidden, AdState.Showing, AdState.Visible, AdState.Hiding, AdState.Hidden }, seen);
                Assert.NotNull(shown);
                Assert.True(shown.IsValid);
                // After sliding out, the banner rests on the hidden region below the screen.
                Assert.Equal(TestGame.Run(() => ads.RegionAdHidden), TestGame.Run(() => ads.RegionAdCurrent));
            });
        }

        [Fact]
        public void NoAdsRunInTheTrialEdition()
        {
            WithEdition(GameOwnershipType.Trial, () =>
            {
                STK1Manager_Advertising ads = ALDARO_Game.Manager_Advertising;
                TestGame.Run(() => ads.AdsEnabled = true);
                // Thirty updates give the manager time to act on the request; in Trial it must be
                // turned down and no slide begins.
                TestGame.Step(30);
                TestGame.Run(() =>
                {
                    Assert.False(ads.AdsEnabled);
                    Assert.False(ads.IsAdSupported);
                    Assert.Equal(AdState.Hidden, ads.CurrentAdState);
                });
            });
        }

        [Fact]
        public void FailedProviderComesBackAfterItsWait()
        {
            WithEdition(GameOwnershipType.Freemium, () =>
            {
                STK1Manager_Advertising ads = ALDARO_Game.Manager_Advertising;
                // Which providers ChooseProvider picks in 20 tries.
                Func<HashSet<AdProvider>> picks = () => TestGame.Run(() =>
                {
                    HashSet<AdProvider> set = new HashSet<AdProvider>();
                    // Twenty calls are gathered into a set of the distinct providers picked.
                    for (int i = 0; i < 20; i++)
                    {
                        ads.ChooseProvider();
                        set.Add(ads.CurrentProvider);
                    }
                    return set;
                });

                HashSet<AdProvider> before = picks();
                // Every listed provider fails; only the default one is left to pick.
                TestGame.Run(() => { foreach (AdProvider p in before) ads.RemoveAdProvider(p); });
                HashSet<AdProvider> failed = picks();
                Assert.Single(failed);
                // With one provider picked after removal and one left in the difference, the first
                // set held exactly two: that one and the listed provider that failed.
                before.ExceptWith(failed);
                Assert.Single(before);

                TestGame.Step(62);
                Assert.Contains(Assert.Single(before), picks());
            });
        }
    }
}
