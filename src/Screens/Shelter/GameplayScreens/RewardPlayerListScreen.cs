/*
 * Lets the player pick one of three reward packs offered by the current map location and shows a
 * counter of which reward point this is. Initialise rebuilds one list element per reward type, and
 * each element draws an illustration with name and description captions. Tapping an element picks
 * a random card from that pack, keeps its key in the static RewardKey, and shows the built card in
 * the "RewardPlayerPopupScreen_01" popup. When the popup fires its completion trigger, OnComplete
 * spends a reward point, grants the card for RewardKey to the player and saves.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GameLogic;
using ALDARO.Screens.Templates;
using ALDARO.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using ALDARO.GrabBag;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.FileTypes.Cards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class RewardPlayerListScreen : ST_ListScreen
    {
        /// <summary>
        /// One list entry for a reward pack. Path is the pack asset and IllustrationPath is its
        /// picture.
        /// </summary>
        class RewardPlayerListElement : ST_ListScreen.IElement
        {
            static readonly Vector2 _offsetIllustration = new Vector2(20.0f, 24.0f);
            static readonly Vector2 _offsetName = new Vector2(12.0f, 12.0f);
            static readonly Vector2 _offsetDescription = new Vector2(12.0f, 12.0f);

            /// <summary>
            /// Captions take their font and background from the statics. These must be set by
            /// LoadStatic before any caption is built, because the font is passed to the base
            /// constructor.
            /// </summary>
            public class CaptionBox : TextBox
            {
                public static bool StaticLoaded = false;
                public static SpriteFont CB_Font;
                public static Texture2D CB_BackgroundTexture;

                public CaptionBox(string text, int maxWidth) : base(text, CB_Font, maxWidth, true)
                {
                    BackgroundTexture = CB_BackgroundTexture;
                }
            }

            string Path;
            public string IllustrationPath;
            ShowCardScreen Popup;
            GrabBag.Trigger _trigger;

            /// <summary>
            /// Each element has its own Random, created with the element.
            /// </summary>
            System.Random RandomIndex = new System.Random();
            public static Texture2D BackgroundTexture;
            Texture2D _illustration;

            CaptionBox _nameCaption;
            CaptionBox _descriptionCaption;

            /// <summary>
            /// The rectangles are reused on every Draw, which overwrites their position and, for
            /// the captions, their size.
            /// </summary>
            Rectangle _rectBackground = new Rectangle(0, 0, 460, 212);
            Rectangle _rectIllustration = new Rectangle(0, 0, 420, 164);
            Rectangle _rectName = new Rectangle(0, 0, 460, 212);
            Rectangle _rectDescription = new Rectangle(0, 0, 420, 164);

            public RewardPlayerListElement(string path, string illustration, ShowCardScreen popup, GrabBag.Trigger trigger)
            {
                Path = path;
                IllustrationPath = illustration;
                Popup = popup;
                _trigger = trigger;
            }

            public int GetSize()
            {
                // A fixed 210-pixel height is used by the list layout and by IsPointOnElement.
                return 210;
            }

            public void Draw(SpriteBatch sprite, Vector2 origin)
            {
                // Nothing is drawn until the background, the illustration and both captions with
                // their textures exist, for example between UnloadContent and LoadContent.
                if (BackgroundTexture != null && _illustration != null && _nameCaption != null
                    && _nameCaption.Texture != null && _descriptionCaption != null && _descriptionCaption.Texture != null)
                {
                    _rectBackground.X = (int)origin.X;
                    _rectBackground.Y = (int)origin.Y;
                    _rectIllustration.X = (int)(origin.X + _offsetIllustration.X);
                    _rectIllustration.Y = (int)(origin.Y + _offsetIllustration.Y);
                    _rectName.X = (int)(origin.X + _offsetName.X);
                    _rectName.Y = (int)(origin.Y + _offsetName.Y);
                    _rectName.Width = _nameCaption.Width;
                    _rectName.Height = _nameCaption.Height;
                    // The description is anchored to the bottom-right of the 460x212 background
                    // with a 12-pixel inset. For example, a 300x40 caption at origin (0,0) goes to
                    // (148,160).
                    _rectDescription.X = (int)(origin.X + _rectBackground.Width - _descriptionCaption.Width - _offsetDescription.X);
                    _rectDescription.Y = (int)(origin.Y + _rectBackground.Height - _descriptionCaption.Height - _offsetDescription.Y);
                    _rectDescription.Width = _descriptionCaption.Width;
                    _rectDescription.Height = _descriptionCaption.Height;

                    sprite.Draw(BackgroundTexture, _rectBackground, Color.White);
                    sprite.Draw(_illustration, _rectIllustration, Color.White);
                    sprite.Draw(_nameCaption.Texture, _rectName, Color.White);
                    sprite.Draw(_descriptionCaption.Texture, _rectDescription, Color.White);
                }
            }

            /// <summary>
            /// The point is not used. Any tap that reaches this element rolls a new card and
            /// overwrites the static RewardKey.
            /// </summary>
            public void HandleInput(Vector2 point)
            {
                ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");

                var cm = ALDARO_Game.Manager_Card;
                var packfile = cm.Game.Content.Load<PackGame>(Path);
                GameCardPack pack = new GameCardPack(packfile);

                // Next(Count) gives an index from 0 to Count - 1, so every card in the pack has an
                // equal chance.
                var index = RandomIndex.Next(pack.Cards.Count);
                RewardPlayerListScreen.RewardKey = pack.Cards[index];
                // The pack's card set is loaded before BuildCard uses the key.
                cm.LoadCardSet(pack.CardSet);
                ALDARO.Cards.Card card = cm.BuildCard(RewardPlayerListScreen.RewardKey, RC.Intermediate);
                card.Pack = pack;
                Popup.DisplayCard = card.View;
                Popup.Enabled = true;
                // The popup's completion fires this screen's OnComplete through the shared
                // trigger.
                Popup.CompletionTrigger = _trigger;
            }

            public bool IsPointOnElement(Vector2 point, Vector2 origin)
            {
                // The hit area reaches 2 pixels past the left and top edges, is 464 wide and is
                // GetSize tall. For example, origin (10,120) covers x 8 to 472 and y 118 to 328.
                Rectangle rectangle = new Rectangle((int)origin.X - 2, (int)origin.Y - 2, 460 + 4, GetSize());
                return GrabBag.EDC.IsPointInsideRectangle(point, rectangle);
            }

            public void LoadContent(ContentManager content)
            {
                PackGame pack = content.Load<PackGame>(Path);
                // The illustration is loaded only once, but the captions are rebuilt on every
                // load.
                if (_illustration == null)
                    _illustration = content.Load<Texture2D>(IllustrationPath);

                _nameCaption = new CaptionBox(pack.Name, 320);
                _descriptionCaption = new CaptionBox(pack.Description, 320);
            }

            public void UnloadContent()
            {
                // References are only dropped here and are not released through the content
                // manager.
                _illustration = null;
                _nameCaption = null;
                _descriptionCaption = null;
            }
        }

        /// <summary>
        /// These statics are loaded once by LoadStatic and shared by every instance and element.
        /// </summary>
        static bool _staticLoaded = false;
        static SpriteFont _fontCounter;
        string _counter;
        ALDARO.GrabBag.Trigger _completionTrigger;

        public RewardPlayerListScreen()
            : base()
        {
            Region = new Rectangle(10, 120, 460, 675);
            SeparatorSize = 10;

            _completionTrigger = new GrabBag.Trigger(OnComplete);
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
                height -= 80;
            if (height < 800)
            {
                int amount = 800 - height;
                // The list rises by almost the whole lost height while keeping its 675 height. For
                // example, 720 gives amount 80 and Y = 120 - 76 = 44.
                Region.Y = 120 - (int)(amount * 0.95f);
                Region.Height = 675;
            }
            else
            {
                Region.Y = 120;
                Region.Height = 675;
            }

            base.UpdateLayout(ads);
        }

        Vector2 _offsetCounter_Ads = new Vector2(460.0f, 4.0f);
        Vector2 _offsetCounter_NoAds = new Vector2(460.0f, 20.0f);
        /// <summary>
        /// With ads shown, the counter is drawn higher and at half scale.
        /// </summary>
        Vector2 OffsetCounter
        {
            get
            {
                if (CurrentLayout != null && CurrentLayout.ShowAds)
                    return _offsetCounter_Ads;
                else
                    return _offsetCounter_NoAds;
            }
        }
        float ScaleCounter
        {
            get
            {
                if (CurrentLayout != null && CurrentLayout.ShowAds)
                    return 0.5f;
                else
                    return 1.0f;
            }
        }

        Vector2 _offsetCurrent = new Vector2();

        public override void Initialise()
        {
            var cm = ALDARO_Game.Manager_Campaign;
            var popup = (ShowCardScreen)Manager.GetScreen("RewardPlayerPopupScreen_01");

            // The old elements' content is dropped before the list is rebuilt from the current
            // location.
            UnloadContent();
            Elements.Clear();

            var location = cm.CurrentLocation;
            var map = cm.CurrentMap;
            if (location != null && map != null)
            {
                // RewardPacks is indexed by reward type, and the illustration asset name ends with
                // the same reward type.
                Elements.Add(new RewardPlayerListScreen.RewardPlayerListElement(map.RewardPacks[location.RewardType1], "Textures/Menus/Illustrations/TEX_REWARD_" + location.RewardType1, popup, _completionTrigger));
                Elements.Add(new RewardPlayerListScreen.RewardPlayerListElement(map.RewardPacks[location.RewardType2], "Textures/Menus/Illustrations/TEX_REWARD_" + location.RewardType2, popup, _completionTrigger));
                Elements.Add(new RewardPlayerListScreen.RewardPlayerListElement(map.RewardPacks[location.RewardType3], "Textures/Menus/Illustrations/TEX_REWARD_" + location.RewardType3, popup, _completionTrigger));
                // The counter shows the current point out of the total. For example, 3 points with
                // 3 remaining gives "1/3", and 2 remaining gives "2/3". With no location or map,
                // the list stays empty and _counter keeps its previous value.
                _counter = (cm.CurrentLocation.NumRewardPoints - cm.NumRewardPoints + 1) + "/" + cm.CurrentLocation.NumRewardPoints;
            }       

            LoadContent();
            base.Initialise();
        }
        
        protected override void LoadStatic(ContentManager content)
        {
            if (!_staticLoaded)
            {
                _fontCounter = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");
                RewardPlayerListElement.CaptionBox.CB_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");
                RewardPlayerListElement.CaptionBox.CB_Font = content.Load<SpriteFont>("Fonts/SPF_ToolTip");
                RewardPlayerListElement.BackgroundTexture = content.Load<Texture2D>("Textures/Menus/Tutorial/TEX_GUI_ButtonTutorialBackground");
                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            foreach (RewardPlayerListElement i in Elements)
                i.LoadContent(content);
            
            base.Load(content);
        }

        public override void UnloadContent()
        {
            foreach (RewardPlayerListScreen.RewardPlayerListElement i in Elements)
            {
                i.UnloadContent();
            }
            base.UnloadContent();
        }

        /// <summary>
        /// Set by the last element tapped and read by OnComplete, so the granted card is the one
        /// most recently shown.
        /// </summary>
        static string RewardKey = null;

        protected override void DrawContents(SpriteBatch sprite)
        {
            // The counter is right-aligned at x = 460 using its scaled width. For example, a width
            // of 100 with ads gives 460 - 50 = 410.
            _offsetCurrent.X = OffsetCounter.X - _fontCounter.MeasureString(_counter).X * ScaleCounter;
            _offsetCurrent.Y = OffsetCounter.Y;
            sprite.DrawString(_fontCounter, _counter, _offsetCurrent, Color.White, 0.0f, Vector2.Zero, ScaleCounter, SpriteEffects.None, 0.0f);

            base.DrawContents(sprite);
        }

        /// <summary>
        /// The point is spent and the reward granted before SaveData, so the save includes both.
        /// </summary>
        void OnComplete()
        {
            var cm = ALDARO_Game.Manager_Campaign;
            cm.NumRewardPoints--;
            cm.RewardPlayer(RewardKey);
            cm.STKGame.SaveData();
        }
    }
}
