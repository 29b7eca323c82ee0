/*
 * Runs the game: it builds a static set of managers, registers them as XNA components, sets up the
 * 3D camera matrices, loads the persisted settings and drives the update and draw loops. The
 * protected constructor creates one resource context per RC value and acquires the Default one;
 * SetUpComponents must then run before Initialize, because Initialize, Draw and the other helpers
 * dereference the managers it creates. Update is skipped entirely while Paused is set, and Paused
 * follows window activation through PauseComponents and ResumeComponents unless
 * ManualPauseComponents is true. Exceptions caught in the loop methods are routed to
 * CatchException, which fills in the crash report screen and triggers the "Crash" transition.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Screens.Shelter;
using ALDARO.Screens.Shelter.MenuScreens;
using ALDARO.GrabBag;

namespace ALDARO
{
	/// <summary>
	/// The constructor is protected, so only a subclass can create the game, and it is expected to
	/// call SetUpComponents.
	/// </summary>
	public class ALDARO_Game : Game
	{
		#region Constants
		/// <summary>
		/// Combined with Path.Combine, this gives the relative path "SaveData/SaveData_001.dat"
		/// (the separator depends on the platform), used by LoadData, SaveData and ClearSaveData.
		/// </summary>
		private const string _saveDirectoryName = "SaveData";
		private const string _saveFileName = "SaveData_001.dat";

		/// <summary>
		/// The settings path, built the same way and used by LoadSettings and SaveSettings.
		/// </summary>
		private const string _settingsDirectoryName = "Settings";
		private const string _settingsFileName = "Settings_001.dat";
		
		#endregion
		/***************************************************************
		 * Game Managers
		 * ************************************************************* 
		 * A list of the current manager objects. Each manager is responsible 
		 * for a different aspect of the game.
		 * ************************************************************* */
		#region Managers
		public static STK1Manager_Time Manager_Time { get; protected set; }
		/// <summary>
		/// The managers are static, so other classes such as AdProvider and Card reach them through
		/// ALDARO_Game without an instance. They are set only here or in subclasses, and each stays
		/// null until SetUpComponents runs.
		/// </summary>
		public static STK1Manager_Audio Manager_Audio { get; protected set; }
		public static STK1Manager_Graphics Manager_Graphics { get; protected set; }
		public static STK1Manager_RenderTarget Manager_RenderTarget { get; protected set; }
		public static STK1Manager_Debug Manager_Debug { get; protected set; }
		public static STK1Manager_Console Manager_Console { get; protected set; }
		public static STK1Manager_Screen Manager_Screen { get; protected set; }
		public static STK1Manager_Input Manager_Input { get; protected set; }
		public static STK1Manager_Campaign Manager_Campaign { get; protected set; }
		public static STK1Manager_Card Manager_Card { get; protected set; }
		public static STK1Manager_Platform Manager_Platform { get; protected set; }
		public static STK1Manager_Asset Manager_Asset { get; protected set; }
		public static STK1Manager_Advertising Manager_Advertising { get; protected set; }
		#endregion

		#region Settings
		/// <summary>
		/// The settings persist as a 10-byte record: a 4-byte ScrollSensitivity, a 4-byte
		/// VolumeMusic, a 1-byte Vibrate and a 1-byte EnableSoundEffects, with integer byte order
		/// taken from BitConverter on the running platform.
		/// </summary>
		public class SettingsWrapper
		{
			#region Setting Parameters
			public int ScrollSensitivity { get; set; }

			/// <summary>
			/// There is no backing field; the value lives in Manager_Audio, so reading or writing
			/// it before SetUpComponents throws a NullReferenceException.
			/// </summary>
			public int VolumeMusic
			{
				get { return Manager_Audio.VolumeMusic; }
				set { Manager_Audio.VolumeMusic = value; }
			}

			public bool Vibrate = true;
			public bool EnableSoundEffects = true;

			
			#region Developer Options
			/// <summary>
			/// These two flags are neither written by SaveSettings nor read by LoadSettings, so
			/// each run starts with both false.
			/// </summary>
			public bool ShowTouch;
			public bool ShowDebug;
			#endregion
			#endregion


			#region Load/Save
			/// <summary>
			/// Reads the fields in the exact order SaveSettings writes them. On a short read it
			/// returns false at once, and any fields already read keep their new values. For
			/// example, a 6-byte file sets ScrollSensitivity, then fails while reading VolumeMusic.
			/// </summary>
			public bool LoadSettings(FileStream stream)
			{
				byte[] bytes = new byte[16];

				// ScrollSensitivity
				if (stream.Read(bytes, 0, 4) != 4) { return false; }
				ScrollSensitivity = BitConverter.ToInt32(bytes, 0);

				// VolumeMusic
				if (stream.Read(bytes, 0, 4) != 4) { return false; }
				VolumeMusic = BitConverter.ToInt32(bytes, 0);

				// Vibrate
				if (stream.Read(bytes, 0, 1) != 1) { return false; }
				// ToBoolean treats any non-zero byte as true.
				Vibrate = BitConverter.ToBoolean(bytes, 0);

				// EnableSoundEffects
				if (stream.Read(bytes, 0, 1) != 1) { return false; }
				EnableSoundEffects = BitConverter.ToBoolean(bytes, 0);

				return true;
			}

			/// <summary>
			/// Writes exactly 10 bytes and always returns true. Changing the field order or sizes
			/// here requires the same change in LoadSettings.
			/// </summary>
			public bool SaveSettings(FileStream stream)
			{
				// ScrollSensitivity
				stream.Write(BitConverter.GetBytes(ScrollSensitivity), 0, 4);

				// VolumeMusic
				stream.Write(BitConverter.GetBytes(VolumeMusic), 0, 4);

				// Vibrate
				stream.Write(BitConverter.GetBytes(Vibrate), 0, 1);

				// EnableSoundEffects
				stream.Write(BitConverter.GetBytes(EnableSoundEffects), 0, 1);

				return true;
			}
			#endregion
		}

		public SettingsWrapper Settings = new SettingsWrapper();

		#endregion

		/***************************************************************
		 * Constructor 
		 * ************************************************************* */
		public long MemoryPeak = 0;
		/// <summary>
		/// Refreshed on every unpaused Update; MemoryPeak keeps the highest value seen since
		/// start-up.
		/// </summary>
		public long MemoryCurrent = 0;
		/// <summary>
		/// When true, focus changes no longer pause or resume the managers automatically.
		/// </summary>
		protected bool ManualPauseComponents = false;

		protected ALDARO_Game()
		{
			// Initialise Touch Panel 
			TouchPanel.EnabledGestures = GestureType.None; // Not using gestures

			// Initialise GameParameters
			Content.RootDirectory = "Content";
			// One tick is 100 ns, so 333333 ticks is 33.3333 ms, and 1 / 0.0333333 s gives about
			// 30 updates per second.
			TargetElapsedTime = TimeSpan.FromTicks(333333L); // Simulation @ 30 fps (time step fixed)
			InactiveSleepTime = TimeSpan.FromSeconds(1.0f); // Speed in which the game updates on focus loss

			// Initialise Game 'Pause'
			Paused = false;

			// Initialise Resource Contexts
			ResourceContexts = new Dictionary<RC, ResourceContext>();
			// Every RC key gets its own ResourceContext sharing the game's Services.
			// Dictionary.Add would throw on a repeated key, and only Default is acquired here.
			ResourceContexts.Add(RC.Default, new ResourceContext(Services));
			ResourceContexts.Add(RC.Startup, new ResourceContext(Services));
			ResourceContexts.Add(RC.Menu, new ResourceContext(Services));
			ResourceContexts.Add(RC.Sequence, new ResourceContext(Services));
			ResourceContexts.Add(RC.Map, new ResourceContext(Services));
			ResourceContexts.Add(RC.Duel, new ResourceContext(Services));
            ResourceContexts.Add(RC.Illustrations, new ResourceContext(Services));
            ResourceContexts.Add(RC.Intermediate, new ResourceContext(Services));
            
			// Load the default resource context
			ResourceContexts[RC.Default].Acquire();
		}

		/***************************************************************/

		/***************************************************************
		 * Init Methods 
		 * ************************************************************
		 * Initialises the managers used by the main game update loop 
		 * and the the transform matrices used for any required 3d
		 * rendering.  
		 * ************************************************************* */

		#region Init Methods
		protected void SetUpComponents()
		{
			// Each manager is created only when still null, so a subclass can assign its own
			// implementation before calling this method. Manager_Screen is always created as a
			// ShelterScreenManager.
			if (Manager_Platform == null) 
				Manager_Platform = new STK1Manager_Platform(this);
			if (Manager_Time == null) 
				Manager_Time = new STK1Manager_Time(this);
			if (Manager_Audio == null)
				Manager_Audio = new STK1Manager_Audio(this);
			if (Manager_Graphics == null)
				Manager_Graphics = new STK1Manager_Graphics(this);
			if (Manager_RenderTarget == null) 
				Manager_RenderTarget = new STK1Manager_RenderTarget(this);
			if (Manager_Debug == null) 
				Manager_Debug = new STK1Manager_Debug(this);
			if (Manager_Console == null) 
				Manager_Console = new STK1Manager_Console(this);
			if (Manager_Screen == null) 
				Manager_Screen = new ShelterScreenManager(this);
			if (Manager_Input == null) 
				Manager_Input = new STK1Manager_Input(this);
			if (Manager_Campaign == null) 
				Manager_Campaign = new STK1Manager_Campaign(this);
			if (Manager_Card == null) 
				Manager_Card = new STK1Manager_Card(this);
			if (Manager_Asset == null)
				Manager_Asset = new STK1Manager_Asset(this);
			if (Manager_Advertising == null)
				Manager_Advertising = new STK1Manager_Advertising(this);

            // The registration order differs from the creation order above. base.Initialize
            // initializes the components registered here.
            this.Components.Add(Manager_Time);
            this.Components.Add(Manager_Audio);
            this.Components.Add(Manager_Graphics);
            this.Components.Add(Manager_RenderTarget);
            this.Components.Add(Manager_Card);
            this.Components.Add(Manager_Campaign);
            this.Components.Add(Manager_Debug);
            this.Components.Add(Manager_Console);
            this.Components.Add(Manager_Screen);
            this.Components.Add(Manager_Input);
			this.Components.Add(Manager_Platform);
			this.Components.Add(Manager_Asset);
			this.Components.Add(Manager_Advertising);
		}

		/// <summary>
		/// Builds a camera 400 units along +Z that looks at the origin with no roll. The 45°
		/// projection clips between 10 and 10000 units. base.Initialize then initializes the
		/// components and calls LoadContent.
		/// </summary>
		protected override void Initialize()
		{
			try
			{
				Manager_Graphics.CurrentWorldMatrix = Matrix.Identity; // World matrix holds orientation and position of items. (base matrix position) 1:1
				Manager_Graphics.CurrentViewMatrix = Matrix.CreateLookAt(
					// Position in 3D space.
					new Vector3(0, 0, 400),
					// Position in 3D space that the camera is focussing on.
					new Vector3(0, 0, 0),
					// Upward orientation of the camera, i.e. no roll.
					Vector3.Up);

				// The aspect ratio comes from the current viewport; for example, 800x480 gives
				// 1.6667.
				Manager_Graphics.CurrentProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
					// Field of view in Radians (0.7853982 = 45deg, 3.14159265 = 180)
					MathHelper.PiOver4,
					// Field of view aspect ratio.
					GraphicsDevice.Viewport.AspectRatio,
					// 3D sphere radius for clipping near to camera.
					10f,
					// 3D sphere radius for clipping further from camera.
					10000f);

				// Base initialisation call build
				base.Initialize();
			}
			catch (Exception ex)
			{
				CatchException(ex);
			}
		}
		#endregion

		/***************************************************************/

		/***************************************************************
		 * Content Methods 
		 * ************************************************************
		 * Contains methods for loading and unloading the various XNB
		 * content (images, sounds, models, etc.).
		 * ************************************************************ */

		#region ContentMethods
		protected override void LoadContent()
		{
			// Settings load only after the managers exist, because VolumeMusic writes through to
			// Manager_Audio.
			try
			{
				// Attempts to load the default settings. If there are
				// none, the defaults are used.
				if (!LoadSettings())
				{
					// On failure only these two values are reset. Vibrate and EnableSoundEffects
					// keep their initializer value of true, or whatever a partial read assigned.
					Settings.VolumeMusic = 5;
                    Settings.ScrollSensitivity = 2;
				}

				base.LoadContent();
			}
			catch (Exception ex)
			{
				CatchException(ex);
			}
		}

		// Save data locations
		public bool LoadData()
		{
			// The platform manager opens the file and passes the stream to
			// Manager_Campaign.LoadData; the return value is whatever ReadSecureFileStream
			// reports.
			string _filePath = Path.Combine(_saveDirectoryName, _saveFileName);

			return Manager_Platform.ReadSecureFileStream(_filePath, Manager_Campaign.LoadData);
		}

		public bool SaveData()
		{
			string _filePath = Path.Combine(_saveDirectoryName, _saveFileName);

			return Manager_Platform.WriteSecureFileStream(_filePath, Manager_Campaign.SaveData);
		}

		/// <summary>
		/// Resets the campaign and deletes the save data file.
		/// </summary>
		public void ClearSaveData()
		{
			// The campaign state is reset before the file is deleted.
			Manager_Campaign.KillSwitch();
			Manager_Platform.DeleteSecureFile(Path.Combine(_saveDirectoryName, _saveFileName));
		}

		public bool LoadSettings()
		{
			string _filePath = Path.Combine(_settingsDirectoryName, _settingsFileName);

			// Settings.LoadSettings is passed in as the stream callback, so its false on a short
			// read is how a partial file reaches LoadContent.
			return Manager_Platform.ReadSecureFileStream(_filePath, Settings.LoadSettings);
		}

		public bool SaveSettings()
		{
			string _filePath = Path.Combine(_settingsDirectoryName, _settingsFileName);

			return Manager_Platform.WriteSecureFileStream(_filePath, Settings.SaveSettings);
		}
		#endregion

		/***************************************************************/

		/***************************************************************
		 * Update Methods 
		 * ************************************************************
		 * The main game update loop.
		 * ************************************************************ */

		#region UpdateMethods

		public bool ShowNagScreen
		{
			// True only for Trial or Free ownership once MapIndex is above 0. For example, Free
			// with MapIndex 1 gives true, while Free with MapIndex 0 gives false.
			get
			{
				if (Manager_Platform.GameType == GameOwnershipType.Trial || 
					Manager_Platform.GameType == GameOwnershipType.Free)
				{
					if (Manager_Campaign.MapIndex > 0)
						return true;
				}

				return false;
			}
		}

		public bool TrialLimitReached
		{
			get
			{
				// Trial or Limited ownership past map 0 hits the limit. Free with MapIndex 1 shows
				// the nag screen but does not reach the limit.
				if (Manager_Platform.GameType == GameOwnershipType.Trial ||
					Manager_Platform.GameType == GameOwnershipType.Limited)
				{
					if (Manager_Campaign.MapIndex > 0)
						return true;
				}

				return false;
			}
		}

		public bool ShowMapTutorial
		{
			get
			{
				// Constant true, independent of campaign progress.
				return true;
			}
		}

		public bool ShowDuellingTutorial
		{
			get { return Manager_Campaign.IsFirstDuel; }
		}


		/// <summary>
		/// While Paused is set, neither the resource contexts nor any component is updated.
		/// </summary>
		protected override void Update(GameTime gameTime)
		{
			if (!Paused)
			{
				// Update Resource Contexts
				foreach (ResourceContext _resourceContext in ResourceContexts.Values.ToArray())
				{
					// The values are copied with ToArray first, so a Tick that changes
					// ResourceContexts does not break the loop. The ticks and the memory query sit
					// outside the try, so their exceptions bypass CatchException.
					_resourceContext.Tick();
				}

				// Update memory statistics
				MemoryCurrent = Manager_Platform.GetCurrentMemoryUse();

				if (MemoryCurrent > MemoryPeak)
				{
					MemoryPeak = MemoryCurrent;
				}

				try
				{
					// Run the game update
					base.Update(gameTime);
				}
				catch (Exception ex)
				{
					CatchException(ex);
				}
			}
		}
		#endregion

		/***************************************************************/

		/***************************************************************
		 * Drawing Methods 
		 * ************************************************************
		 * The main game draw loop.
		 * ************************************************************ */

		#region DrawMethods
		protected override void Draw(GameTime gameTime)
		{
			// Check to see if the graphics device is in a valid state for rendering
			if (Manager_Graphics.Device.GraphicsDeviceStatus == GraphicsDeviceStatus.Normal)
			{
				// A pending render-target rebuild runs before base.Draw. It is skipped while the
				// device status is anything other than Normal.
				try
				{
                    // Reset Render targets if needed
                    if (ResetRenderTargetsPending)
                    {
                        ResetRenderTargets();
                    }
					// Run the draw loop
					base.Draw(gameTime);
				}
				catch (Exception ex)
				{
					CatchException(ex);
				}
			}
		}
		#endregion

		/***************************************************************/


		/***************************************************************
		 * Resource Management
		 * ************************************************************
		 * A global ResourceContexts dictionary holds all the resource
		 * contexts used to manage acquiring and releasing resources 
		 * dependent on which RC (context) the game is currently using.
		 * ************************************************************ */
		
		#region Resource Management
		public static Dictionary<RC, ResourceContext> ResourceContexts { get; protected set; }
		#endregion

        /***************************************************************
         * Exception Handling
         * ************************************************************ */
        #region Exceptions Handling
        public void CatchException(Exception ex)
		{
			// Get the report screen...
			ReportCrashScreen _reportScreen = (ReportCrashScreen)Manager_Screen.GetScreen("ReportCrashScreen_01");

			// Generate a debug message...
			_reportScreen.DebugMessage = Manager_Debug.GenerateDebugMessage(ex);

			// Trigger the crash
			Manager_Screen.Layout.TriggerTransition("Crash");
		}
		#endregion

		#region Ad Methods
		/// <summary>
		/// True only for Free or Freemium ownership once MapIndex is above 0. Any exception while
		/// checking, for example from an unset manager, is swallowed and yields false.
		/// </summary>
		public bool ShowAds
		{
			get
			{
				try
				{
                    if (Manager_Platform.GameType == GameOwnershipType.Free ||
                        Manager_Platform.GameType == GameOwnershipType.Freemium)
                    {
                        if (Manager_Campaign.MapIndex > 0)
                            return true;
                    }
				}
				catch { }

				return false;

			}
		}
		#endregion

		/***************************************************************
         * Pause/Resume Methods
         * ************************************************************ */
		#region Pause/Resume Methods
		
		public bool Paused { get; private set; }

		// Pause all components
		public void PauseComponents()
		{
			// Paused is set before the managers are touched, so Update skips its work from the
			// next frame. Each manager is null-checked individually.
			Paused = true;

			if (Manager_Advertising != null)
				Manager_Advertising.Pause();
			if (Manager_Audio != null)
				Manager_Audio.Pause();
			if (Manager_Campaign != null)
				Manager_Campaign.Pause();
			if (Manager_Card != null)
				Manager_Card.Pause();
			if (Manager_Debug != null)
				Manager_Debug.Pause();
			if (Manager_Graphics != null)
				Manager_Graphics.Pause();
			if (Manager_Input != null)
				Manager_Input.Pause();
			if (Manager_Platform != null)
				Manager_Platform.Pause();
			if (Manager_RenderTarget!= null)
				Manager_RenderTarget.Pause();
			if (Manager_Screen != null)
				Manager_Screen.Pause();
			if (Manager_Time != null)
				Manager_Time.Pause();
			
			// Also remove vibration
			Manager_Platform.StopVibration();
		}

		public void ResumeComponents()
		{
			Paused = false;

			if (Manager_Advertising != null)
				Manager_Advertising.Resume();
			if (Manager_Audio != null)
				Manager_Audio.Resume();
			if (Manager_Campaign != null)
				Manager_Campaign.Resume();
			if (Manager_Card != null)
				Manager_Card.Resume();
			if (Manager_Debug != null)
				Manager_Debug.Resume();
			if (Manager_Graphics != null)
				Manager_Graphics.Resume();
			if (Manager_Input != null)
				Manager_Input.Resume();
			if (Manager_Platform != null)
				Manager_Platform.Resume();
			if (Manager_RenderTarget != null)
				Manager_RenderTarget.Resume();
			if (Manager_Screen != null)
				Manager_Screen.Resume();
			if (Manager_Time != null)
				Manager_Time.Resume();
		}

		/// <summary>
		/// The "Tombstone" transition fires only if the current layout defines it. It runs before
		/// the managers pause, and the base call comes last.
		/// </summary>
		protected override void OnDeactivated(object sender, EventArgs args)
		{
			// Trigger tombstone screen if available
			if (Manager_Screen.Layout.Transitions.ContainsKey("Tombstone"))
			{
				Manager_Screen.Layout.TriggerTransition("Tombstone");
			}

			// Pause all components
			if (!ManualPauseComponents)
			{
				PauseComponents();
			}

			// Base call
			base.OnDeactivated(sender, args);
		}

		/// <summary>
		/// Here the base call comes first and the managers resume afterwards, the reverse of
		/// OnDeactivated.
		/// </summary>
		protected override void OnActivated(object sender, EventArgs args)
		{
			// Base call
			base.OnActivated(sender, args);

			// Resume all components
			if (!ManualPauseComponents)
			{
				ResumeComponents();
			}
		}
		#endregion

		#region Graphics Methods
        /// <summary>
        /// Pauses the render targets held by cards, screens, TextBox and the current duel, if one
        /// exists. ResetRenderTargets restores the same set.
        /// </summary>
        public void KillRenderTargets()
        {
            // Remove the render targets which would lose context
            Manager_Card.PauseRenderTargets();
            Manager_Screen.PauseRenderTargets();
            ALDARO.Graphics.TextBox.PauseRenderTargets();

            if (Manager_Campaign.CurrentDuel != null)
            {
                Manager_Campaign.CurrentDuel.PauseRenderTargets();
            }
        }
		public void ResetRenderTargets()
		{
			// Reload the render targets
			Manager_Card.ResetRenderTargets();
			Manager_Screen.ResetRenderTargets();
			ALDARO.Graphics.TextBox.ResetRenderTargets();

			if (Manager_Campaign.CurrentDuel != null)
			{
				Manager_Campaign.CurrentDuel.ResetRenderTargets();
			}

			// The flag is cleared only after every reset has returned. If one throws, the flag
			// stays true and Draw tries again next frame.
			ResetRenderTargetsPending = false;
		}

        private bool _resetRenderTargetsPending = false;
        /// <summary>
        /// Setting this to true defers ResetRenderTargets to the next Draw in which the device
        /// status is Normal.
        /// </summary>
        public bool ResetRenderTargetsPending
        {
            get
            {
                return _resetRenderTargetsPending;
            }
            set
            {
                _resetRenderTargetsPending = value;

            }
        }
		#endregion
	}
}
