/*
 * Base class for an advert source, meant to be specialised by overriding Load, ProcessHTML,
 * Update, Draw, Initialise and OnClick. It holds a default texture from the content pipeline and
 * an optional texture downloaded through the platform manager; Texture prefers the downloaded one.
 * Remote HTML is fetched with a 5-second timeout and handed to ProcessHTML as a parsed HtmlParser.
 * IsValid and IsLoaded report progress; LoadContent clears both, and the download callbacks set
 * IsLoaded.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GrabBag;

namespace ALDARO.Advertising
{
	public class AdProvider
	{
		public string DefaultTexturePath = "Textures/Advertising/TEX_AdDefault";

		public bool UpdateWhileHidden = false;

		#region Constructor
		public AdProvider()
		{
			IsValid = false;
			DefaultTexture = null;
			CurrentTexture = null;
		}
		#endregion

		#region Managers
		protected STK1Manager_Advertising Manager
		{
			get
			{
				return ALDARO_Game.Manager_Advertising;
			}
		}
		#endregion

		#region RemoteStream
		/// <summary>
		/// Any exception in reading, parsing or the ProcessHTML override makes the callback return
		/// false.
		/// </summary>
		private bool ProcessRemoteStreamIn(StreamReader reader)
		{
			try
			{
				string _content = reader.ReadToEnd();

				HtmlParser _parser = new HtmlParser(_content);
				ProcessHTML(_parser);
				reader.Close();
			}
			catch
			{
				return false;
			}

			return true;
		}

		protected void GetHtmlFromURL(Uri docUri, STK1Manager_Platform.ProcessFileAction abort, STK1Manager_Platform.ProcessFileAction complete)
		{
			ALDARO_Game.Manager_Platform.ReadRemoteFileStream(docUri, ProcessRemoteStreamIn, TimeSpan.FromSeconds(5), abort, complete);
		}

		protected virtual void ProcessHTML(HtmlParser parser)
		{
		}
		#endregion

		#region Image Loading
		protected Texture2D DefaultTexture { get; private set; }
		protected Texture2D CurrentTexture { get; set; }

		public Texture2D Texture
		{
			// Falls back to the content-loaded default whenever no downloaded texture is present.
			get { return CurrentTexture ?? DefaultTexture; }
		}

		/// <summary>
		/// The texture size fields are filled only after a successful decode. A failure clears
		/// CurrentTexture, so Texture reverts to the default.
		/// </summary>
		private bool ProcessTextureFromStream(Stream stream)
		{
			bool _success = false;

			try
			{
				// Construct a new texture from the data stream
				CurrentTexture = Texture2D.FromStream(ALDARO_Game.Manager_Graphics.GraphicsDevice, stream);

				if (CurrentTexture != null)
				{
					_success = true;
				}

                IsLoaded = true;
                AdWidth = CurrentTexture.Width;
                AdHeight = CurrentTexture.Height;
			}
			catch
			{
                CurrentTexture = null;
				_success = false;
			}

			return _success;
		}

		/// <summary>
		/// A null or empty URL makes no request, while a malformed URL throws from the Uri
		/// constructor. Downloads time out after 2 seconds.
		/// </summary>
		public void GetTextureFromURL(string imageUrl)
		{
			// Ensure imageUrl is not null
			if (string.IsNullOrEmpty(imageUrl))
			{
				return;
			}

			// Create a URI from the image url
			Uri address = new Uri(imageUrl);

			ALDARO_Game.Manager_Platform.ReadRemoteBinaryStream
				(
					address,
					ProcessTextureFromStream,
					TimeSpan.FromSeconds(2),
					AbortGetTexture,
					CompleteGetTexture
				);
		}

		private void AbortGetTexture()
		{
			CurrentTexture = null;
		}

		private void CompleteGetTexture()
		{
			IsLoaded = true;
		}
		#endregion

		#region Properties
		public bool IsValid { get; protected set; }
        public bool IsLoaded { get; protected set; }
        public int AdWidth { get; protected set; }
        public int AdHeight { get; protected set; }
		#endregion

		public virtual void Initialise()
		{
		}

		#region Content
		protected virtual void Load(ContentManager content)
		{
			DefaultTexture = content.Load<Texture2D>(DefaultTexturePath);
		}

		/// <summary>
		/// A null content manager leaves both flags false. If Load throws, the default texture is
		/// dropped and IsLoaded is set while IsValid stays false.
		/// </summary>
		public void LoadContent(ContentManager content)
		{
            IsLoaded = false;
			IsValid = false;

			if (content != null)
			{
				try
				{
					Load(content);
				}
				catch
				{
					UnloadContent();
					IsValid = false;
                    IsLoaded = true;
				}
			}
		}

		public virtual void UnloadContent()
		{
			DefaultTexture = null;
		}
		#endregion
		#region Update Methods
		public virtual void Update(GameTime gameTime)
		{
		}
		#endregion

		#region Draw Methods
		public void Draw(SpriteBatch sprite, Rectangle boundary)
		{
			Draw(sprite, boundary, Color.White);
		}

		public virtual void Draw(SpriteBatch sprite, Rectangle boundary, Color colour)
		{
		}
		#endregion

		public virtual void OnClick()
		{
		}
    }
}
