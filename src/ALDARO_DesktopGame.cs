using System;

namespace ALDARO
{
	/// <summary>
	/// The desktop game: the desktop platform manager is assigned before the other managers are
	/// built (and the desktop advertising manager), and the mouse pointer stands in for touch.
	/// </summary>
	public class ALDARO_DesktopGame : ALDARO_Game
	{
		/// <summary>
		/// Saves and settings go under dataFolder; null uses the platform's default folder.
		/// </summary>
		public ALDARO_DesktopGame(string dataFolder = null)
		{
			Manager_Platform = new STK1Manager_PlatformDesktop(this, dataFolder);
			Manager_Advertising = new STK1Manager_AdvertisingDesktop(this);
			SetUpComponents();
			IsMouseVisible = true;
		}
	}
}
