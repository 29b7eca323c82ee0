using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.FileTypes.Campaign;

namespace ALDARO.GameLogic
{
	/// <summary>
	/// Campaign map: owns its locations and reward lists, draws a fixed or scrolling background
	/// with markers, and saves per-location completion.
	/// </summary>
	public class Map
	{
        Dictionary<string, string> _rewardPacks = new Dictionary<string, string>();
        Queue<string> _rewardCharacters = new Queue<string>();
        
        Dictionary<string, Location> _locations = new Dictionary<string, Location>();
		bool _isLoaded;
		bool _showAds;

        public Color DisabledColour = new Color(32, 32, 32, 64); 
        public Vector2 OffsetMap;
        
        /// <summary>
        /// Source rectangle into the map texture; its X and Y follow OffsetMap when scrolling.
        /// </summary>
        Rectangle _boundaryMapSource = new Rectangle(0, 0, 480, 800);
        Rectangle _boundaryScreen = new Rectangle(0, 0, 480, 800);
        
        int _progressCounter;
        
        Texture2D _textureArrow;
        Vector2 _originArrow = new Vector2(256, 32);
        Vector2 _offsetArrowN = new Vector2(240, 128);
        Vector2 _offsetArrowE = new Vector2(472, 460);
        Vector2 _offsetArrowS = new Vector2(240, 792);
        Vector2 _offsetArrowW = new Vector2(8, 460);
        
        Vector2 MarkerOrigin;
        Rectangle MarkerArea;
        
        public Map(FileTypes.Campaign.Map map_file)
        {
			Populate(map_file);
        	// Origin near the marker's bottom centre, so Position marks the point the marker's tip
        	// sits on; MarkerArea is the matching tap box around it.
        	MarkerOrigin = new Vector2(18.0F, 62.0F); 
			MarkerArea = new Rectangle(-18, -62, 64, 64);
        }
		
		public bool ExtentsN { get { return OffsetMap.Y == 0; } }
		/// <summary>
		/// Exact equality works because UpdatePosition clamps the offset to these same limits.
		/// </summary>
		public bool ExtentsE { get { return OffsetMap.X == BoundaryMap.Width - _boundaryScreen.Width; } }
		public bool ExtentsS { get { return OffsetMap.Y == BoundaryMap.Height - _boundaryScreen.Height; } }
		public bool ExtentsW { get { return OffsetMap.X == 0; } }
	
		/// <summary>
		/// Percent coordinates: in a 480x800 rectangle, 50,25 maps to 240,200.
		/// </summary>
		private Vector2 GetPointInsideRectangle(Rectangle r, float percentX, float percentY) 
		{ 
			float x_part = r.Width / 100.0F;
			float y_part = r.Height / 100.0F;
			
			return new Vector2(x_part * percentX + r.X, y_part * percentY + r.Y);
		}
        
        #region Properties
		
		// Data related to this map
		public string Name { get; private set; }
		public string MapTexturePath { get; private set; }
        public bool IsMapFixed { get; private set; }

        // Boundary containing the map logic and background image to be drawn on the screen
        public Rectangle BoundaryMap { get; private set; }
        
        // The background image used for the map screen itself
        public Texture2D MapTexture { get; private set; }
        
        // Number of key locations 
        public int NumKeyLocations { get; private set; }

        // Animation sequence to play when accessing the map
        public string SequenceStart { get; private set; }

        // Animation sequence to play on completion of the map
        public string SequenceEnd { get; private set; }


		// Progression data relevant to completeness
        public bool Complete { get; set; }
		
		// Progression data regarding rewards earned by the player by playing this map
        public Dictionary<string, string> RewardPacks { get { return _rewardPacks; } }
        public Queue<string> RewardCharacters { get { return _rewardCharacters; } }

        public bool EditableDeck { get; private set; }
        public bool EditableAllies { get; private set; }
        public int ProgressCounter 
        { 
        	get 
        	{ 
        		return _progressCounter; 
        	} 
        	set 
        	{ 
        		_progressCounter = value;
        		ALDARO_Game.Manager_Debug.GameStateInfo["NumCompletedLocations"] = _progressCounter.ToString();
        	} 
        }

		protected Dictionary<string, Location> Locations { get { return _locations; } }
		public Texture2D MarkerTextureKey { get; private set; }
		public Texture2D MarkerTextureGrey { get; private set; }
		
		#endregion

		#region Public Methods

		public virtual void Load()
		{
			if (!_isLoaded)
			{
				ContentManager content = ALDARO_Game.ResourceContexts[RC.Map].Content;
				
				// Acquire is paired with Release in Unload; the _isLoaded flag keeps the count
				// balanced across repeated calls.
				ALDARO_Game.ResourceContexts[RC.Map].Acquire();
				
				_textureArrow = content.Load<Texture2D>("Textures/System/TEX_GuiSheet");
				MarkerTextureKey = content.Load<Texture2D>("Textures/Menus/Map/TEX_MAP_MarkerKey");
				MarkerTextureGrey = content.Load<Texture2D>("Textures/Menus/Map/TEX_MAP_MarkerGrey");
				
				MapTexture = content.Load<Texture2D>(MapTexturePath);
				
				// Runs the clamp with no movement so a starting offset from the file is brought
				// inside the map.
				if (!IsMapFixed)
					UpdatePosition(Vector2.Zero);
					
				_isLoaded = true;
			}
		}
		
		public virtual void Initialise() { }
		
		public virtual void Unload()
		{
			if (_isLoaded)
			{
				_textureArrow = null;
				MarkerTextureKey = null;
				MarkerTextureGrey = null;
				MapTexture = null;

				ALDARO_Game.ResourceContexts[RC.Map].Release();
			
				_isLoaded = false;
			}
		}

		public void UpdatePosition(Vector2 touchDelta)
		{
			// Dragging moves the view opposite to the touch, so a finger moving right shows more
			// of the left side.
			OffsetMap = OffsetMap - touchDelta;
			
			Vector2 maximise = new Vector2();
			// For a 960 wide map on a 480 wide screen, X is limited to 0..480.
			maximise.X = BoundaryMap.Width - _boundaryScreen.Width;
			maximise.Y = BoundaryMap.Height - _boundaryScreen.Height;

			// Clamp with fixed boundaries on the widest possible map
			
			if (OffsetMap.X < 0)
				OffsetMap.X = 0;
				
			if (OffsetMap.X > maximise.X)
				OffsetMap.X = maximise.X;

			if (OffsetMap.Y < 0)
				OffsetMap.Y = 0;
				
			if (OffsetMap.Y > maximise.Y)
				OffsetMap.Y = maximise.Y;
			
			_boundaryMapSource.X = (int)OffsetMap.X;
			_boundaryMapSource.Y = (int)OffsetMap.Y;
		}

		/// <summary>
		/// Returns the first playable, unfinished location whose marker box contains the tap;
		/// overlapping markers resolve by dictionary order.
		/// </summary>
		public Location GetLocation(Vector2 tapLocation) 
		{
			foreach (var l in Locations.Values)
			{
				if (!l.Completed && l.IsValid)
				{
					Vector2 insideBoundary;
				
					// Fixed maps treat Position as a percentage of the screen; scrolling maps
					// treat it as pixels in map space.
					if (IsMapFixed)
						insideBoundary = GetPointInsideRectangle(_boundaryScreen, l.Position.X, l.Position.Y);
					else
						insideBoundary = l.Position - OffsetMap;
				
					if (tapLocation.X >= insideBoundary.X + MarkerArea.Left 
						&& tapLocation.X <= insideBoundary.X + MarkerArea.Right
						&& tapLocation.Y <= insideBoundary.Y + MarkerArea.Bottom
						&& tapLocation.Y >= insideBoundary.Y + MarkerArea.Top)
					{
						return l;
					}
				}
			}

			return null;
		}

		public virtual void Draw(SpriteBatch spriteBatch)
		{
			if (!_isLoaded) 
				Load();
			
			// If our texture has been let go, we need to reload it. This can happen when coming in and out of
			// memory, which is no good.
			if (MapTexture == null || MarkerTextureGrey == null || MarkerTextureKey == null || _textureArrow == null)
			{
				Unload();
				Load();
			}
			
			// Draw the map texture first - this can be scrolling or static. On top of that, draw the markers relevant to
			// the available areas. If the map is scrolling, draw the arrows too.
			if (MapTexture != null)
			{
				if (IsMapFixed)
					spriteBatch.Draw(MapTexture, _boundaryScreen, Color.White);
				else
					spriteBatch.Draw(MapTexture, _boundaryScreen, _boundaryMapSource, Color.White);
			}
			
			foreach (Location l in Locations.Values)
			{
				if (l != null && l.IsVisible)
				{					
					Color keyMarkerColour = Color.Green;
					Color greyMarkerColour = Color.White;
					
					// Completed takes priority, then locked red, then repeatable blue, otherwise
					// green.
					if (l.Completed)
					{
						keyMarkerColour = DisabledColour;
						greyMarkerColour = DisabledColour;
					}
					else if (!l.IsValid)
						keyMarkerColour = Color.Red;					
					else if (l.Repeatable)
						keyMarkerColour = Color.Blue;

					// Find out where the marker for this location goes (depending on if the map is
					// scrolling or not)
					
					Vector2 insideBoundary;
				
					if (IsMapFixed)
						insideBoundary = GetPointInsideRectangle(_boundaryScreen, l.Position.X, l.Position.Y);
					else
						insideBoundary = l.Position - OffsetMap;
					
					if(MarkerTextureGrey!=null && MarkerTextureKey!=null)
					{
						spriteBatch.Draw(MarkerTextureGrey, insideBoundary, null, greyMarkerColour, 0f, MarkerOrigin, 1f, SpriteEffects.None, 0f);
						spriteBatch.Draw(MarkerTextureKey, insideBoundary, null, keyMarkerColour, 0f, MarkerOrigin, 1f, SpriteEffects.None, 0f);
					}
				}
			}
			
			// Draw the arrows that represent the panning direction of our map on the screen
			if (!IsMapFixed)
			{
				if (_textureArrow!=null)
				{
					// An arrow is dimmed when the view already sits at that edge.
					if (ExtentsN)
						spriteBatch.Draw(_textureArrow, _offsetArrowN, null, DisabledColour, MathHelper.ToRadians(0.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
					else
						spriteBatch.Draw(_textureArrow, _offsetArrowN, null, Color.White, MathHelper.ToRadians(0.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
						
					if (ExtentsE)
						spriteBatch.Draw(_textureArrow, _offsetArrowE, null, DisabledColour, MathHelper.ToRadians(90.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
					else
						spriteBatch.Draw(_textureArrow, _offsetArrowE, null, Color.White, MathHelper.ToRadians(90.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
						
					if (ExtentsS)
						spriteBatch.Draw(_textureArrow, _offsetArrowS, null, DisabledColour, MathHelper.ToRadians(180.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
					else
						spriteBatch.Draw(_textureArrow, _offsetArrowS, null, Color.White, MathHelper.ToRadians(180.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
						
					if (ExtentsW)
						spriteBatch.Draw(_textureArrow, _offsetArrowW, null, DisabledColour, MathHelper.ToRadians(270.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
					else
						spriteBatch.Draw(_textureArrow, _offsetArrowW, null, Color.White, MathHelper.ToRadians(270.0f), _originArrow, 0.25f, SpriteEffects.None, 0f);
				}
			}
		}

		#endregion

		#region Loader Functions
		
		protected virtual void Populate(FileTypes.Campaign.Map map_file)
		{
			Name = map_file.Name;
			MapTexturePath = map_file.MapTexture;

			BoundaryMap = map_file.MapSize;
			// An empty size in the file marks a fixed map that is stretched to the screen and
			// never scrolls.
			IsMapFixed = (BoundaryMap == Rectangle.Empty);
			OffsetMap = map_file.StartingOffset;
			
			SequenceStart = map_file.SequenceStart;
			SequenceEnd = map_file.SequenceEnd;
			
			EditableDeck = map_file.EditableDeck;
			EditableAllies = map_file.EditableAllies;

			RewardCharacters.Clear();
			foreach (string bc in map_file.RewardCharacters) 
			{ 
				RewardCharacters.Enqueue("Cards/GameCards/Packs/"+bc); 
			}

			RewardPacks.Clear();
			foreach (var kvp in map_file.RewardPacks) 
			{	
				// Duplicate keys in the file throw here.
				RewardPacks.Add(kvp.Key, "Cards/GameCards/Packs/RewardPacks/"+kvp.Value); 
			}

			Locations.Clear();
			NumKeyLocations = map_file.NumKeyLocations;
			
			foreach (var kvp in map_file.Locations) 
			{ 
				Locations.Add(kvp.Key, new Location(kvp.Value));	
			}

			Complete = false;
		}

		#endregion

		#region Update and Progression
		
		public void Update() 
		{
			int numLocationsRemaining = 0;

			// Are We Complete?

			foreach(Location l in Locations.Values)
			{
				if (!l.Completed)
				{
					numLocationsRemaining++;
				}				
			}
		}

		// Loads the given campaigns data for the progression counter as well as the completion data for the given locations
		// and map
		public bool LoadData(FileStream stream)
		{
			bool result = true;
			// Reads use this buffer; each field occupies only its first 1, 2 or 4 bytes.
			byte[] bytes = new byte[256];
			
			try
			{
				// Retreive Number of Saved Locations
				stream.Read(bytes, 0, 4);
				int numLocations = BitConverter.ToInt32(bytes, 0);

				for (int x = 0; x < numLocations; x++)
				{
					// Retreive Location Name
					stream.Read(bytes, 0, 4);
					int locationNameLength = BitConverter.ToInt32(bytes, 0);
					char[] locationName = new char[locationNameLength];
					
					for (int y = 0; y < locationNameLength; y++)
					{
						stream.Read(bytes, 0, 2);
						locationName[y] = BitConverter.ToChar(bytes, 0);
					}
					
					string name = new String(locationName);
					
					// Retreive Location Completed Flag for this Save
					stream.Read(bytes, 0, 1);
					// Setting Completed bumps ProgressCounter, but the stored counter read
					// afterwards overwrites that.
					Locations[name].Completed = BitConverter.ToBoolean(bytes, 0);
				}
				
				// Retreive Progression Flag
				stream.Read(bytes, 0, 4);
				// Must follow the location loop to override the increments made by the Completed
				// setter.
				ProgressCounter = BitConverter.ToInt32(bytes, 0);
			}
			catch
			{
				result = false;
			}
			
			return result;
		}
		
		// Saves the given campaigns data for the progression counter as well as the completion data for the given locations
		// and map
		public bool SaveData(FileStream stream)
		{
			bool result = true;
			
			try
			{
				// Store Number of Saved Locations
				stream.Write(BitConverter.GetBytes(Locations.Count), 0, 4);
				
				// Store Each Saved Location
				foreach (var kvp in Locations)
				{
					// Store Location Name Length
					stream.Write(BitConverter.GetBytes(kvp.Key.Length), 0, 4);
					
					// Store Each Saved Location Name
					foreach (char c in kvp.Key.ToCharArray())
					{
						stream.Write(BitConverter.GetBytes(c), 0, 2);
					}
					
					// Store Location Completed Flag for this Save
					stream.Write(BitConverter.GetBytes(kvp.Value.Completed), 0, 1);
				}
				
				// Store Progression Flag
				stream.Write(BitConverter.GetBytes(ProgressCounter), 0, 4);
			}
			catch
			{
				result = false;
			}
			
			return result;
		}

		#endregion
		
		/// <summary>
		/// Refreshes the positions of arrows and canvas size for this map. Stand-in for when the Layer
		/// is drawn for the map screen.
		/// </summary>
		public void RefreshPositions(int height, bool ads)
		{
			_showAds = ads;
			_boundaryScreen.Height = height;
			_boundaryMapSource.Height = height;
			// Centres the side arrows in the area below a 120-pixel top band; a height of 800
			// gives 460, matching the default arrow positions.
			var offset = ((height - 120) / 2) + 120;
			_offsetArrowE.Y = offset;
			_offsetArrowW.Y = offset;
			_offsetArrowS.Y = height - 8;
		}
	}
}
