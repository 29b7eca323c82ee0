/*
 * Starts the desktop game, runs its loop, and disposes it when the loop returns.
 */
namespace ALDARO
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (ALDARO_DesktopGame game = new ALDARO_DesktopGame())
            {
                game.Run();
            }
        }
    }
}
