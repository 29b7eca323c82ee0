// Stand-in for the app store (the marketplace licence and purchase service), which this desktop
// build cannot reach. It answers unpaid (Trial); only a test's own call to SetEditionForTest may
// answer another edition. Purchases and restores change nothing.
using System;

namespace ALDARO.Stubs
{
    /// <summary>
    /// Answers the edition the store would report for this install: always Trial, unless a test
    /// sets another.
    /// </summary>
    public static class AppStore
    {
        private static GameOwnershipType _edition = GameOwnershipType.Trial;

        public static GameOwnershipType Edition
        {
            get { return _edition; }
        }

        /// <summary>
        /// For tests only (internal, visible to the test assembly).
        /// </summary>
        internal static void SetEditionForTest(GameOwnershipType edition)
        {
            _edition = edition;
        }

        public static void OpenMarketPurchase()
        {
            Console.WriteLine("[app store] purchase asked for; nothing is bought (the edition stays " + _edition + ")");
        }

        public static void RestorePurchases()
        {
            Console.WriteLine("[app store] restore purchases asked for; nothing is restored (the edition stays " + _edition + ")");
        }
    }
}
