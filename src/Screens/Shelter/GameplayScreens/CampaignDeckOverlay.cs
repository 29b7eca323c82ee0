/*
 * Draws the deck-list overlay as two slices of one texture, with a counter reading "NN/20" taken
 * from the builder's DuelPack card count, or "--" when no builder was fetched. Initialise fetches
 * the campaign's DeckBuilder. Load and UnloadContent acquire and release the texture and font.
 * UpdateLayout stretches the bottom slice to fill whatever height remains below the fixed
 * 400-pixel top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.Graphics;
using ALDARO.GrabBag;
using ALDARO.GameLogic;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignDeckOverlay : Screen
    {
        /// <summary>
        /// Texture regions: a 512x512 top square and a bottom slice whose height and Y are
        /// recomputed in UpdateLayout.
        /// </summary>
        private Rectangle _sourceBackgroundTop = new Rectangle(0, 0, 512, 512);
        private Rectangle _sourceBackgroundBottom = new Rectangle(0, 512, 512, 340);

        /// <summary>
        /// The top 512x512 region is drawn into 480x400; the bottom destination starts at y 400 and
        /// its height is set by UpdateLayout.
        /// </summary>
        private Rectangle _destBackgroundTop = new Rectangle(0, 0, 480, 400);
        private Rectangle _destBackgroundBottom = new Rectangle(0, 400, 480, 320);

        private Texture2D OverlayTexture;
        private SpriteFont CounterFont;

        private Vector2 CounterOrigin;
        private Vector2 TotalOrigin;

        private DeckBuilder _builder;
        private CampaignDeckScreen _deckScreen;
        private CampaignDeckSortScreen _sortScreen;

        public CampaignDeckOverlay()
            : base()
        {
            // The counter is drawn at full scale at (12, 130), and "/20" at 0.4 scale at (105,
            // 185).
            CounterOrigin = new Vector2(12, 130);
            TotalOrigin = new Vector2(105, 185);
        }

        public override void Initialise()
        {
            _builder = ALDARO_Game.Manager_Campaign.GetDeckBuilder();

            if (_deckScreen == null)
            {
                _deckScreen = (CampaignDeckScreen)Manager.GetScreen("CampaignDeckScreen_01");
            }
            if (_sortScreen == null)
            {
                _sortScreen = (CampaignDeckSortScreen)Manager.GetScreen("CampaignDeckSortScreen_01");
            }

            base.Initialise();
        }

        protected override void Load(ContentManager content)
        {
            base.Load(content);
            OverlayTexture = content.Load<Texture2D>(@"Textures/BackGrounds/TEX_Static_DeckListOverlay");
            CounterFont = content.Load<SpriteFont>(@"Fonts/BMF_FeatureLarge");
        }

        public override void UnloadContent()
        {
            OverlayTexture = null;
            CounterFont = null;
            base.UnloadContent();
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            //Draw the top and bottom background fill textures - these are stretched out for devices which have longer screens
            spriteBatch.Draw(OverlayTexture, _destBackgroundTop, _sourceBackgroundTop, Color.White);
            spriteBatch.Draw(OverlayTexture, _destBackgroundBottom, _sourceBackgroundBottom, Color.White);

            string content;

            if (_builder != null)
            {
                // D2 pads to two digits, so 7 cards shows "07".
                content = _builder.DuelPack.Cards.Count.ToString("D2");
            }
            else
            {
                content = "--";
            }

            spriteBatch.DrawString(CounterFont, content, CounterOrigin, Color.White);
            spriteBatch.DrawString(CounterFont, "/20", TotalOrigin, Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, 0f);

            base.DrawContents(spriteBatch);
        }

        //Alter the size of the Bottom background and sources so that they occupy the whole screen correctly
        public override void UpdateLayout(bool ads)
        {
            int adjustedHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
            {
                adjustedHeight -= 80;
            }

            // Keeps the bottom slice at the top's vertical scale of 512 texture rows per 400
            // pixels and ends it at texture row 1024. With a height of 800 and no ads, this gives
            // a 400-pixel destination, a 512-row source and Y 512. With ads, 720 gives 320 pixels,
            // (320/400)*512 = 409 rows and Y 615.
            _destBackgroundBottom.Height = adjustedHeight - 400;
            _sourceBackgroundBottom.Height = (int)(((float)(adjustedHeight - 400) / 400) * 512);
            _sourceBackgroundBottom.Y = 1024 - _sourceBackgroundBottom.Height;

            base.UpdateLayout(ads);
        }

    }
}
