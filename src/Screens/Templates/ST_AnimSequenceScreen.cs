/*
 * Plays a sequence loaded from SequencePath. Its visual, audio and vibration entries are built
 * into three dictionaries, and its segments are queued in order on a Timeline that is shared under
 * the name "AnimSequence". Initialise must run before Load, because loading ends in Reset, which
 * clears and refills that timeline. SignalSegmentCompletion counts finished segments. When the
 * count covers them all, or when the Stop button is tapped, Complete unloads the elements and
 * marks a reset as pending, so the next Load rebuilds them. A 120-pixel control strip with Play,
 * fast-forward, Stop and Auto buttons opens on a tap and closes after four seconds open, and a tap
 * outside the strip skips the current segment while Blocking is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.FileTypes.Screens;
using ALDARO.FileTypes.Screens.SequenceElements;
using ALDARO.Graphics.Sequence;
using ALDARO.Input;
using ALDARO.Time;
using ALDARO.GrabBag;

namespace ALDARO.Screens.Templates
{
    /// <summary>
    /// Template for an animated sequence of screens which
    /// control a bound Timeline.
    /// </summary>
    public class ST_AnimSequenceScreen : Screen
    {
        /// <summary>
        /// Slide state of the control strip. Opening and Closing move the strip 5 pixels per update
        /// in UpdateControls, and the ControlsCurrentY setter switches to Open or Closed only when
        /// the strip reaches one of its ends.
        /// </summary>
        private enum ControlsState
        {
            Open,
            Closed,
            Opening,
            Closing
        }

        #region private members
        /// <summary>
        /// The Timeline used to control the animation.
        /// </summary>
        private Timeline _timeline;
        /// <summary>
        /// Container for the time segments for the sequence.
        /// </summary>
        private SeqTimeSegment[] _segments;
        /// <summary>
        /// Counter for the number of segments which have been completed.
        /// </summary>
        private int _segmentCounter;

        /// <summary>
        /// _controlsIcons is a sheet of 120-pixel cells whose columns follow the button order Play,
        /// fast-forward, Stop, Auto. _filler is drawn into rectangles with a tint to paint solid
        /// areas, and _iconFFWD is the fast-forward marker drawn in the middle of the screen.
        /// </summary>
        private Texture2D _controlsIcons;
        private Texture2D _filler;
        private Texture2D _iconFFWD;
        /// <summary>
        /// Black at alpha 128 of 255, so the strip background is half transparent.
        /// </summary>
        private Color _controlsColour = new Color(0, 0, 0, 128);

        /// <summary>
        /// _boundaryOpen is the tap zone for the strip and only its Y changes, in UpdateLayout, so
        /// a tap there reaches HandleTap even while the strip is closed. The other boundaries move
        /// with ControlsCurrentY, and the four buttons split the 480-pixel width into 120-pixel
        /// quarters.
        /// </summary>
        private Rectangle _boundaryOpen = new Rectangle(0, 680, 480, 120);
        private Rectangle _boundaryControls = new Rectangle(0, 680, 480, 120);
        private Rectangle _boundaryPlay = new Rectangle(0, 680, 120, 120);
        private Rectangle _boundaryFfwd = new Rectangle(120, 680, 120, 120);
        private Rectangle _boundaryStop = new Rectangle(240, 680, 120, 120);
        private Rectangle _boundaryAuto = new Rectangle(360, 680, 120, 120);

        /// <summary>
        /// Cells in _controlsIcons. DrawControls picks the cell for each toggle by its state, with
        /// the row changing between the two states, and Stop always uses one cell.
        /// </summary>
        private Rectangle _sourcePlay = new Rectangle(0, 120, 120, 120);
        private Rectangle _sourcePause = new Rectangle(0, 0, 120, 120);
        private Rectangle _sourceFfwdOn = new Rectangle(120, 0, 120, 120);
        private Rectangle _sourceFfwdOff = new Rectangle(120, 120, 120, 120);
        private Rectangle _sourceStop = new Rectangle(240, 0, 120, 120);
        private Rectangle _sourceAutoOn = new Rectangle(360, 0, 120, 120);
        private Rectangle _sourceAutoOff = new Rectangle(360, 120, 120, 120);
        /// <summary>
        /// UpdateLayout resets _controlsOpenY to the usable height minus 120, and every write to
        /// ControlsCurrentY resets _controlsClosedY to PortraitRect.Bottom, so these initial values
        /// only hold until then.
        /// </summary>
        private int _controlsOpenY = 680;
        private int _controlsClosedY = 800;
        private int _controlsCurrentY = 680;

        /// <summary>
        /// Game time at which the strip was first seen Open. TimeSpan.Zero means no time has been
        /// recorded yet, and UpdateControls uses that to start the four-second close timer.
        /// </summary>
        private TimeSpan _openTime;
        private ControlsState _controlsState;
        
        private bool _fastForward;
        private bool _auto;
        private bool _blocking;

        /// <summary>
        /// True while the timeline runs. The Play setter writes the inverse of this value to
        /// Timeline.Pause.
        /// </summary>
        private bool _play = true;

        /// <summary>
        /// True before the first Reset and again after Complete. Load rebuilds the elements only
        /// while it is set, so a repeated Load of a running sequence doesn't add duplicate keys to
        /// the dictionaries.
        /// </summary>
        private bool _resetPending = true;
        private BlockingAlignment _toolTipAlign;
        #endregion

        #region public members

        /// <summary>
        /// Elements of the loaded sequence, keyed as in the Sequence dictionaries. LoadElements
        /// fills them and UnloadElements clears them.
        /// </summary>
        public Dictionary<string, SeqVisualElement> ElementsVisual = new Dictionary<string,SeqVisualElement>();
        public Dictionary<string, SeqAudioElement> ElementsAudio = new Dictionary<string, SeqAudioElement>();
        public Dictionary<string, SeqVibrationElement> ElementsVibration = new Dictionary<string, SeqVibrationElement>();
        #endregion

        /// <summary>
        /// Initializes a new instance of the ST_AnimSequenceScren class.
        /// </summary>
        public ST_AnimSequenceScreen()
        {
            // Opts into clicks and double clicks, the two cases that HandleNewInputLocal handles.
            ConsumeInput = false;
            LocalInputs = InputSample.Click | InputSample.DoubleClick;

        }
        /// <summary>
        /// Called when a time segment is skipped or ends.
        /// </summary>
        public void SignalSegmentCompletion()
        {
            // Called once per segment, when it is skipped or ends (a segment's start goes to
            // SignalBlocking), so completion fires once the count reaches the array length.
            _segmentCounter++;

            // Example: with three segments, the third call makes the counter 3 and the sequence
            // completes. With an empty segment array, the first call completes it. The "Complete"
            // transition goes through CurrentLayout, so a layout must be set.
            if (_segmentCounter >= _segments.Length)
            {
                FastForward = false;
                Complete();
                CurrentLayout.TriggerTransition("Complete");
            }
        }

        /// <summary>
        /// The setter clamps the value between _controlsOpenY and the bottom of PortraitRect,
        /// changing the state only when a bound is reached. It then moves the button boundaries and
        /// keeps the Blocking tooltip 20 pixels above the strip. Example: closed at 800 with the
        /// open position at 680, Opening reaches Open after 24 steps of 5.
        /// </summary>
        private int ControlsCurrentY
        {
            get
            {
                return _controlsCurrentY;
            }
            set
            {
                _controlsCurrentY = value;

                // Refreshed on each write, so the closed position follows the current portrait
                // rectangle.
                _controlsClosedY = PortraitRect.Bottom;

                if (_controlsCurrentY <= _controlsOpenY)
                {
                    _controlsCurrentY = _controlsOpenY;
                    _controlsState = ControlsState.Open;
                }

                if (_controlsCurrentY >= _controlsClosedY)
                {
                    _controlsCurrentY = _controlsClosedY;
                    _controlsState = ControlsState.Closed;
                }

                _boundaryControls.Y = _controlsCurrentY;
                _boundaryPlay.Y = _controlsCurrentY;
                _boundaryFfwd.Y = _controlsCurrentY;
                _boundaryStop.Y = _controlsCurrentY;
                _boundaryAuto.Y = _controlsCurrentY;

                if (CurrentLayout != null)
                {
                    CurrentLayout.ToolTips["Blocking"].Origin.Y = _controlsCurrentY - 20;
                }
            }
        }
        /// <summary>
        /// Snaps the strip open and clears the open time, so the next UpdateControls restarts the
        /// four-second count.
        /// </summary>
        private void RefreshControls()
        {
            ControlsCurrentY = _controlsOpenY;
            _openTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Returns true when the tap lands in the strip zone, so the caller doesn't also skip a
        /// segment. While the strip is Open, each button whose X range contains the tap acts;
        /// otherwise the tap only starts Opening.
        /// </summary>
        private bool HandleTap(Vector2 position)
        {
            if (position.IsPointInsideRectangle(_boundaryOpen))
            {
                // Any tap in the zone restarts the four-second close timer.
                _openTime = TimeSpan.Zero;

                if (_controlsState == ControlsState.Open)
                {
                    ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");

                    if (position.X >= _boundaryPlay.Left && position.X <= _boundaryPlay.Right)
                    {
                        Play = !Play;
                    }

                    if (position.X >= _boundaryFfwd.Left && position.X <= _boundaryFfwd.Right)
                    {
                        FastForward = !FastForward;
                    }

                    // Stop ends the sequence at once, without waiting for the segments, and uses
                    // the same transition name as SignalSegmentCompletion.
                    if (position.X >= _boundaryStop.Left && position.X <= _boundaryStop.Right)
                    {
                        Complete();
                        CurrentLayout.TriggerTransition("Complete");
                    }

                    if (position.X >= _boundaryAuto.Left && position.X <= _boundaryAuto.Right)
                    {
                        Auto = !Auto;
                    }
                }
                else
                {
                    _controlsState = ControlsState.Opening;
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// Moves the strip 5 pixels per update while it slides. While Open, the first pass records
        /// the time and Closing starts once four seconds of game time have passed.
        /// </summary>
        private void UpdateControls(GameTime time)
        {
            switch (_controlsState)
            {
                case ControlsState.Opening:
                    ControlsCurrentY -= 5;
                    break;
                case ControlsState.Open:
                    if (_openTime == TimeSpan.Zero)
                    {
                        _openTime = time.TotalGameTime;
                    }
                    else if ((time.TotalGameTime - _openTime).TotalSeconds >= 4)
                    {
                        _controlsState = ControlsState.Closing;
                    }
                    break;
                case ControlsState.Closing:
                    ControlsCurrentY += 5;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Draws nothing while the strip is Closed or before its textures are loaded. The
        /// half-transparent background goes first so the icons sit over it.
        /// </summary>
        private void DrawControls(SpriteBatch sprite)
        {
            if (_filler != null && _controlsIcons != null && _controlsState != ControlsState.Closed)
            {

                sprite.Draw(_filler, _boundaryControls, _controlsColour);

                Rectangle source = Play ? _sourcePlay : _sourcePause;
                sprite.Draw(_controlsIcons, _boundaryPlay, source, Color.White);

                source = FastForward ? _sourceFfwdOn : _sourceFfwdOff;
                sprite.Draw(_controlsIcons, _boundaryFfwd, source, Color.White);

                source = Auto ? _sourceAutoOn : _sourceAutoOff;
                sprite.Draw(_controlsIcons, _boundaryAuto, source, Color.White);

                source = _sourceStop;
                sprite.Draw(_controlsIcons, _boundaryStop, source, Color.White);
            }
        }

        /// <summary>
        /// Setting Play pauses or resumes the shared timeline, so _timeline must already exist,
        /// which Initialise ensures.
        /// </summary>
        public bool Play
        {
            get
            {
                return _play;
            }
            set
            {
                _play = value;
                _timeline.Pause = !_play;
            }
        }

        /// <summary>
        /// Mirrors the flag onto the timeline. While it is on, DrawContents also draws the
        /// fast-forward marker.
        /// </summary>
        public bool FastForward
        {
            get
            {
                return _fastForward;
            }
            set
            {
                _fastForward = value;
                _timeline.FastForward = value;
            }
        }
        /// <summary>
        /// Auto and Blocking apply the same rule: the Blocking tooltip is reset only while Blocking
        /// is true and Auto is false, and killed otherwise, so the result doesn't depend on which
        /// setter runs last. The rule applies only when CurrentLayout is set, and that layout must
        /// hold a tooltip keyed "Blocking" or the dictionary lookup throws.
        /// </summary>
        public bool Auto
        {
            get
            {
                return _auto;
            }
            set
            {
                _auto = value;
                if (CurrentLayout != null)
                {
                    if (Blocking && !_auto)
                    {
                        CurrentLayout.ToolTips["Blocking"].Reset();
                    }
                    else
                    {
                        CurrentLayout.ToolTips["Blocking"].Kill();
                    }
                }
            }
        }
        public bool Blocking
        {
            get
            {
                return _blocking;
            }
            set
            {
                _blocking = value;
                if (CurrentLayout != null)
                {
                    if (_blocking && !Auto)
                    {
                        CurrentLayout.ToolTips["Blocking"].Reset();
                    }
                    else
                    {
                        CurrentLayout.ToolTips["Blocking"].Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Left and Right anchor the tooltip 20 pixels inside the matching edge of the 480-wide
        /// screen, and any other value only stores the field. Unlike Auto and Blocking, this setter
        /// doesn't check CurrentLayout, so a layout must be present when it is set.
        /// </summary>
        public BlockingAlignment ToolTipAlign
        {
            get
            {
                return _toolTipAlign;
            }
            set
            {
                _toolTipAlign = value;
                switch (_toolTipAlign)
                {
                    case BlockingAlignment.Left:
                        CurrentLayout.ToolTips["Blocking"].AlignmentHorizontal = HAlignment.Left;
                        CurrentLayout.ToolTips["Blocking"].Origin.X = 20;
                        break;
                    case BlockingAlignment.Right:
                        CurrentLayout.ToolTips["Blocking"].AlignmentHorizontal = HAlignment.Right;
                        CurrentLayout.ToolTips["Blocking"].Origin.X = 460;
                        break;
                    default:
                        break;
                }

            }
        }
        /// <summary>
        /// Completes the animation sequence.
        /// </summary>
        public void Complete()
        {
            // Stop and Back complete here too, so fast-forward is cleared as on the normal path.
            FastForward = false;
            // The elements are dropped here but the segments are kept. Setting _resetPending makes
            // the next Load rebuild the elements and call Reset.
            UnloadElements();
            _resetPending = true;
        }

        #region Sequence XML
        /// <summary>
        /// Path to the .SEQ XML file.
        /// </summary>
        public string SequencePath { get; set; }

        /// <summary>
        /// Resets the animation to its initial state.
        /// </summary>
        public void Reset()
        {
            // Ensure fast forwarding doesn't carry over.
            FastForward = false;

            //Reset the timeline.
            _timeline.Clear();

            // Iterate over the segments, resetting each, resetting their animation, and adding them to the timeline.
            foreach (SeqTimeSegment segment in _segments)
            {
                // Both resets run before the segment is queued, so a replay starts each segment
                // afresh, in array order.
                segment.Reset();
                segment.ResetState();
                _timeline.Enqueue(segment);
            }

            // Reset all visual elements.
            foreach (SeqVisualElement seqElement in ElementsVisual.Values.ToArray())
            {
                seqElement.Reset();
            }

            // We're currently on the first segment.
            _segmentCounter = 0;

            // Goes through the setter, so the tooltip is also killed when a layout is present.
            Blocking = false;

            _resetPending = false;
        }

        /// <summary>
        /// Looks up or registers the timeline under "AnimSequence", so every instance shares one,
        /// and HandleNewInputLocal later finds the same timeline by that name.
        /// </summary>
        public override void Initialise()
        {
            // Create and register a new animation Timeline if one doesn't already exist.
            if (_timeline == null)
            {
                STK1Manager_Time timeManager = ALDARO_Game.Manager_Time;

                if (timeManager.Timelines.ContainsKey("AnimSequence"))
                {
                    _timeline = timeManager.Timelines["AnimSequence"];
                }
                else
                {
                    _timeline = new Timeline("AnimSequence");
                    timeManager.Timelines.Add("AnimSequence", _timeline);
                }
            }

            base.Initialise();
        }

        /// <summary>
        /// Loads the sequence .XML file.
        /// </summary>
        /// <param name="content"></param>
        protected override void Load(ContentManager content)
        {
            // The control textures load on every Load; the sequence elements load only while a
            // reset is pending.
            _iconFFWD = content.Load<Texture2D>("Textures/System/TEX_IconFFWD");
            _filler = content.Load<Texture2D>("Textures/System/TEX_Filler");
            _controlsIcons = content.Load<Texture2D>("Textures/System/TEX_ControlsIcons");

            if (_resetPending)
            {
                LoadElements(content);
            }

            base.Load(content);
        }

        public override void UnloadContent()
        {
            _iconFFWD = null;
            _filler = null;
            base.UnloadContent();
        }

        /// <summary>
        /// Loads a sequence into its constituent elements.
        /// </summary>
        /// <param name="content"></param>
        private void LoadElements(ContentManager content)
        {
            // Builds one element per entry of the loaded Sequence and loads each visual element's
            // content at once. Keys are added with Add, so the dictionaries must be empty, as they
            // are at first and after UnloadElements.
            Sequence sequence = content.Load<Sequence>(SequencePath);

            foreach (KeyValuePair<string, VisualElement> visualElement in sequence.Visuals.ToArray())
            {
                SeqVisualElement element;
                // The ElementType string picks the subclass, and an unknown type falls back to a
                // plain SeqVisualElement instead of failing.
                switch (visualElement.Value.ElementType)
                {
                    case "Texture":
                        element = new SeqTextureElement(visualElement.Value);
                        break;
                    case "TextBox":
                        element = new SeqTextBoxElement(visualElement.Value);
                        break;
                    default:
                        element = new SeqVisualElement(visualElement.Value);
                        break;
                }
                
                element.LoadContent(content);
                ElementsVisual.Add(visualElement.Key, element);

            }

            foreach (KeyValuePair<string, AudioElement> audioElement in sequence.Audio.ToArray())
            {
                SeqAudioElement element = new SeqAudioElement(audioElement.Value);
                ElementsAudio.Add(audioElement.Key, element);
            }

            foreach (KeyValuePair<string, VibrationElement> vibrationElement in sequence.Vibrations.ToArray())
            {
                // Vibration elements receive this screen, as segments do.
                SeqVibrationElement element = new SeqVibrationElement(vibrationElement.Value, this);
                ElementsVibration.Add(vibrationElement.Key, element);
            }

            // Only create the segments if this is the first time through.
            if (_segments == null)
            {
                LinkedList<SeqTimeSegment> segments = new LinkedList<SeqTimeSegment>();

                // Iterate over all the defined segments in the .XML file.
                foreach (Segment segment in sequence.Segments)
                {
                    SeqTimeSegment newSegment = new SeqTimeSegment(segment.Duration, this);
                    newSegment.Load(content, segment);

                    // Add the new time segment to the list.
                    if (newSegment != null)
                    {
                        segments.AddLast(newSegment);
                    }
                }

                // Record the array.
                _segments = segments.ToArray();
            }

            // Reset queues the segments on the timeline and zeroes the counter, so the sequence is
            // ready to run when loading finishes.
            Reset();
        }
        /// <summary>
        /// Only the visual elements get UnloadContent here; the audio and vibration elements are
        /// just removed from their dictionaries.
        /// </summary>
        private void UnloadElements()
        {
            foreach (SeqVisualElement element in ElementsVisual.Values.ToArray())
            {
                element.UnloadContent();
            }

            ElementsVisual.Clear();
            ElementsAudio.Clear();
            ElementsVibration.Clear();
        }
        #endregion

        #region Input
        /// <summary>
        /// Screens need to declare their input opt-ins.
        /// </summary>
        /// <param name="input">STK1 input handler instance.</param>
        /// <param name="sample">Information about the input condition that was raised.</param>
        /// <returns>True if input condition was handled.</returns>
        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            switch (sample)
            {
                // Regardless of whether or not the tap was handled by
                // the custom controls, this method should tell the
                // time manager to skip the current time segment
                // if it can be skipped.
                case InputSample.Click:
                    bool insideBounds = HandleTap(input.Position);
                    // A tap inside the strip goes to the controls and never skips, and skipping
                    // also requires Blocking. Every click returns true, whether or not anything
                    // happened.
                    if (!insideBounds && Blocking)
                    {
                        ALDARO_Game.Manager_Time.Timelines["AnimSequence"].Current.Skip();
                    }
                    return true;
                case InputSample.DoubleClick:
                    // A double click anywhere on the screen toggles fast-forward.
                    FastForward = !FastForward;
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Called once per frame.
        /// </summary>
        /// <param name="gameTime">Timing values for this game cycle.</param>
        public override void Update(GameTime gameTime)
        {
            // Only the control strip updates here; the visual elements update through
            // UpdateViewElements.
            UpdateControls(gameTime);     
            base.Update(gameTime);
        }

        /// <summary>
        /// Updates each visible visual element, looping over a copied array so the dictionary may
        /// change during the loop.
        /// </summary>
        public void UpdateViewElements()
        {
            foreach (var element in ElementsVisual.Values.ToArray())
            {
                if (element.Visible)
                {
                    element.Update();
                }
            }
        }

        /// <summary>
        /// The 256x128 fast-forward marker. X 112 centres it on the 480-wide screen, and
        /// UpdateLayout centres its Y on the usable height.
        /// </summary>
        private Rectangle _boundsFFWD = new Rectangle(112, 336, 256, 128);
        /// <summary>
        /// Draws the screen contents.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch instance to use.</param>
        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // Visible elements are drawn shifted by _renderOffset, which centres the 800-high game
            // area between the bands.
            foreach (var element in ElementsVisual.Values.ToArray())
            {
                if (element.Visible)
                {
                    element.Draw(spriteBatch, _renderOffset);
                }
            }

            if (FastForward && _iconFFWD != null)
            {
                spriteBatch.Draw(_iconFFWD, _boundsFFWD, Color.White);
            }

            // The black bands cover the areas above and below the game area. They are empty when
            // the usable height is no greater than the game height.
            if (_filler != null && _regionBandTop != Rectangle.Empty && _regionBandBottom != Rectangle.Empty)
            {
                spriteBatch.Draw(_filler, _regionBandTop, Color.Black);
                spriteBatch.Draw(_filler, _regionBandBottom, Color.Black);
            }

            // The controls are drawn after the elements and the bands, so the strip appears over
            // them.
            DrawControls(spriteBatch);
            base.DrawContents(spriteBatch);
        }
        #endregion


        /// <summary>
        /// Set in UpdateLayout: the vertical offset for visual elements, and the letterbox bands
        /// above and below the game area.
        /// </summary>
        private Vector2 _renderOffset = new Vector2(0, 0);
        private Rectangle _regionBandTop = Rectangle.Empty;
        private Rectangle _regionBandBottom = Rectangle.Empty;

        /// <summary>
        /// Updates rendering logic to reflect the app extent virtual resolution
        /// (Unless otherwise caused, like sequences).
        /// </summary>
        /// <param name="ads"></param>
        public override void UpdateLayout(bool ads)
        {
            // Layout treats the game as 800 pixels high, and with ads both heights lose 80.
            // Example: a height of 854 without ads gives a 27-pixel offset, a top band 27 high and
            // a bottom band from 827 that is 107 high. With ads, 774 against 720 gives the same
            // offset and a bottom band from 747 to 854.
            int appHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            int gameHeight = 800;
            if (ads)
            {
                appHeight -= 80;
                gameHeight -= 80;
            }

            // Centres the 128-high marker vertically.
            _boundsFFWD.Y = (appHeight / 2) - 64;

            if (appHeight > gameHeight) // guard for exact equal or negative 
            {
                _renderOffset.Y = (appHeight - gameHeight) / 2;
            }
            else
            {
                _renderOffset.Y = 0;
            }

            if (appHeight > gameHeight)
            {
                int widthBand = ALDARO_Game.Manager_Platform.VirtualScreenWidth;

                int heightBand = (appHeight - gameHeight) / 2;

                _regionBandTop = new Rectangle(0, 0, widthBand, heightBand);

                // The extra 80 pixels of height let the bottom band reach the full screen height
                // when ads take 80 off the usable height.
                _regionBandBottom = new Rectangle(0, gameHeight + heightBand, widthBand, heightBand + 40 + 40);
            }
            else
            {
                _regionBandTop = Rectangle.Empty;
                _regionBandBottom = Rectangle.Empty;
            }

            // The strip opens 120 pixels above the bottom of the usable height, for example at 734
            // when the height is 854. RefreshControls then snaps the strip open there.
            _controlsOpenY = appHeight - 120;
            _boundaryOpen.Y = _controlsOpenY;
            RefreshControls();

            base.UpdateLayout(ads);
        }
    }
}
