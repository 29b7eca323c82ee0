using System;
using System.Collections.Generic;
//STK1 Classes
using ALDARO.Time;
using ALDARO.Graphics.Sequence;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.FileTypes.Screens.SequenceElements;
using ALDARO.Screens;
//XNA Classes
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ALDARO.Graphics.Sequence
{
    /// <summary>
    /// Time Segment allowing for keyframe timing, and different sound and view events.
    /// </summary>
    public class SeqTimeSegment : TimeSegment
    {
        public bool Blocking { get; private set; }
        public BlockingAlignment ToolTipAlign { get; private set; }
        public ALDARO.Screens.Templates.ST_AnimSequenceScreen SequenceScreen { get; private set; }

        /// <summary>
        /// Keyframes wait here in frame order and each TriggerKey takes the head, so queue order
        /// has to match the order the OnFrame events fire.
        /// </summary>
        public Queue<SeqKeyframe> ForwardQueueKeyFrames = new Queue<SeqKeyframe>();
        /// <summary>
        /// Keyframes already fired, kept in firing order so Reset can restore the forward queue to
        /// its original order.
        /// </summary>
        public Queue<SeqKeyframe> ReverseQueueKeyFrames = new Queue<SeqKeyframe>();

        private FrameComparer _frameComparer = new FrameComparer();

        //Store initial saved state, so looping data can be reset
        private bool _blocking;
        /// <summary>
        /// LoopCount is counted down while looping, so the loaded value is kept here for
        /// ResetState.
        /// </summary>
        private int _originalLoopCount;

        /// <summary>
        /// Create a sequence segment for this sequence, using the timing as provided.
        /// </summary>
        /// <param name="duration">Time extent of this segment</param>
        /// <param name="screen">Sequence that holds this sequence.</param>
        public SeqTimeSegment(int duration, ST_AnimSequenceScreen screen) : base(duration)
        {
            //Store sequence screen that this sequence segment is a part of
            SequenceScreen = screen;

            //Store OnStart and OnComplete actions (PlaySound and Vibration events handled through key frames)
            OnStart = SignalBlocking;
            // Completion, loop and start go to the screen rather than to callers, so constructor
            // arguments for these events do not apply to this class.
            OnComplete = SignalCompletion;
            OnLoop = DoLoop;
        }

        #region KeyFrame Stuff

        /// <summary>
        /// Remove Top Keyframe, perform its action, and add to the back of the reverse queue.
        /// </summary>
        public void TriggerKey()
        {
            // Throws if the forward queue is empty, so there must be one keyframe queued for every
            // TriggerKey added to OnFrame.
            SeqKeyframe key = ForwardQueueKeyFrames.Dequeue();
            key.Trigger();
            ReverseQueueKeyFrames.Enqueue(key);
        }

        #endregion

        #region KeyFrame Types

        

        /// <summary>
        /// Show an element.
        /// </summary>
        public class ShowKeyframe : SeqKeyframe
        {
            public ShowKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                if (SequenceScreen.ElementsVisual.ContainsKey(Element))
                    SequenceScreen.ElementsVisual[Element].Show();
            }
        }

        /// <summary>
        /// Hide an element.
        /// </summary>
        public class HideKeyframe : SeqKeyframe
        {
            public HideKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                if (SequenceScreen.ElementsVisual.ContainsKey(Element))
                    SequenceScreen.ElementsVisual[Element].Hide();
            }
        }

        /// <summary>
        /// Reset an element's Transforms.
        /// </summary>
        public class ResetTransformsKeyframe : SeqKeyframe
        {
            public ResetTransformsKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                if (SequenceScreen.ElementsVisual.ContainsKey(Element))
                    SequenceScreen.ElementsVisual[Element].Reset();
            }
        }

        /// <summary>
        /// Pause an element.
        /// </summary>
        public class PauseKeyframe : SeqKeyframe
        {
            public PauseKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                if (SequenceScreen.ElementsVisual.ContainsKey(Element))
                    SequenceScreen.ElementsVisual[Element].Pause();
            }
        }

        /// <summary>
        /// Resume an element.
        /// </summary>
        public class ResumeKeyframe : SeqKeyframe
        {
            public ResumeKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                if (SequenceScreen.ElementsVisual.ContainsKey(Element))
                    SequenceScreen.ElementsVisual[Element].Resume();
            }
        }

        /// <summary>
        /// Vibrate.
        /// </summary>
        public class VibrateKeyframe : SeqKeyframe
        {
            public VibrateKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                // Vibration is left out while the screen fast forwards, but the keyframe is still
                // dequeued and moved to the reverse queue.
                if (!SequenceScreen.FastForward && SequenceScreen.ElementsVibration.ContainsKey(Element))
                    SequenceScreen.ElementsVibration[Element].Trigger();
            }
        }

        /// <summary>
        /// Play Sound.
        /// </summary>
        public class PlaySoundKeyframe : SeqKeyframe
        {
            public PlaySoundKeyframe(ST_AnimSequenceScreen screen, string element) : base(screen, element) { }
            public override void Trigger()
            {
                // Sounds are left out while fast forwarding for the same reason as vibration.
                if (!SequenceScreen.FastForward && SequenceScreen.ElementsAudio.ContainsKey(Element))
                    SequenceScreen.ElementsAudio[Element].Trigger();
            }
        }

        /// <summary>
        /// Default keyframe that does nothing.
        /// </summary>
        public class SeqKeyframe
        {
            public SeqKeyframe(ST_AnimSequenceScreen screen, string element)
            {
                SequenceScreen = screen;
                Element = element;
            }

            public ST_AnimSequenceScreen SequenceScreen { get; private set; }
            public string Element { get; private set; }

            public virtual void Trigger() { }
        }

        /// <summary>
        /// Class for sorting Keys by Frame.
        /// </summary>
        public class FrameComparer : IComparer<Segment.Key>
        {
            public int Compare(Segment.Key x, Segment.Key y)
            {
                // Subtraction can overflow for frame numbers far apart in sign; List.Sort is also
                // not stable, so keys on the same frame may run in any order.
                return x.Frame - y.Frame;
            }
        }

        #endregion

        /// <summary>
        /// Reset State so it can be replayed if needed.
        /// </summary>
        public void ResetState()
        {
            // Restores what Load saved; Counter and the keyframe queues are restored by Reset, not
            // here.
            LoopCount = _originalLoopCount;
            Blocking = _blocking;
        }

        /// <summary>
        /// OverRided reset function that resets timer and keyframe queues to original state.
        /// </summary>
        public override void Reset()
        {
            // Keys not yet fired go behind the fired ones first, so the fired keys lead again.
            while (ForwardQueueKeyFrames.Count > 0)
                ReverseQueueKeyFrames.Enqueue(ForwardQueueKeyFrames.Dequeue());

            //bring all reverse keyframes back into forward queue
            while (ReverseQueueKeyFrames.Count > 0)
            {
                // Keys dequeue in firing order followed by the unfired ones, which is the original
                // frame order.
                ForwardQueueKeyFrames.Enqueue(ReverseQueueKeyFrames.Dequeue());
            }
            base.Reset();
        }

        /// <summary>
        /// Automatically fast forwards auto switching sequences on loop.
        /// </summary>
        private void DoLoop()
        {
            // In auto mode each loop is followed by a Skip, so the next Tick completes the segment
            // instead of playing another pass.
            if (SequenceScreen.Auto)
                Skip();
        }

        /// <summary>
        /// Tell screen that segment has completed.
        /// </summary>
        public void SignalCompletion()
        {
            SequenceScreen.SignalSegmentCompletion();
        }

        /// <summary>
        /// Tell screen that this segment is blocking and signal which side tips should appear on.
        /// </summary>
        public void SignalBlocking()
        {
            // Runs through OnStart, so the screen gets this segment's blocking state at the start
            // of every pass.
            SequenceScreen.ToolTipAlign = ToolTipAlign;
            SequenceScreen.Blocking = Blocking;
        }

        /// <summary>
        /// Load segment data from json data.
        /// </summary>
        /// <param name="content">File read helper</param>
        /// <param name="intermediate">Segment data</param>
        public void Load(ContentManager content, Segment intermediate)
        {
            LoopCount = intermediate.LoopCount;
            if (intermediate.Block)
            {
                Blocking = true;
                // Blocking segments always loop; with LoopCount below 0 they repeat until skipped
                // or fast forwarded.
                Loop = true;
            }
            else
            {
                Blocking = false;
                // A non-blocking segment with LoopCount 0 or less plays once; with 2 it plays
                // three passes.
                Loop = LoopCount > 0;
            }

            //Store initial values
            _originalLoopCount = LoopCount;
            _blocking = Blocking;

            switch (intermediate.ToolTipAlign)
            {
                case "l":
                case "L":
                    ToolTipAlign = BlockingAlignment.Left;
                    break;
                case "r":
                case "R":
                    ToolTipAlign = BlockingAlignment.Right;
                    break;

                // Any other value leaves ToolTipAlign unchanged, which is its default on a first
                // load.
                default:
                    break;
            }

            //Sort keyframes by Frame
            List<Segment.Key> sortedKeyframes = new List<Segment.Key>(intermediate.Keyframes);
            // Sorting keeps the forward queue in the order OnFrame events fire; keys with frame 0,
            // or past Duration, never fire and leave keys stuck in the queue.
            sortedKeyframes.Sort(_frameComparer);

            //Add all keyframes for this segment.
            foreach (Segment.Key k in sortedKeyframes)
            {
                //Create a keyframe based on action to perform
                SeqKeyframe toAdd;
                switch (k.Action)
                {
                    case "Show":
                        {
                            toAdd = new ShowKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "Hide":
                        {
                            toAdd = new HideKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "ResetTransforms":
                        {
                            toAdd = new ResetTransformsKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "Pause":
                        {
                            toAdd = new PauseKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "Resume":
                        {
                            toAdd = new ResumeKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "PlaySound":
                        {
                            toAdd = new PlaySoundKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    case "Vibrate":
                        {
                            toAdd = new VibrateKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                    //No action specified.
                    default:
                        {
                            //Do a no operation keyframe that will do nothing (override trigger has no behavior)
                            toAdd = new SeqKeyframe(SequenceScreen, k.ElementName);
                            break;
                        }
                }

                //Add to forward queue, and the onFrame event
                ForwardQueueKeyFrames.Enqueue(toAdd);
                // Two keys on one frame chain TriggerKey twice, so two keyframes are dequeued on
                // that tick.
                if (OnFrame.ContainsKey(k.Frame))
                    OnFrame[k.Frame] += TriggerKey;
                else
                    OnFrame.Add(k.Frame, TriggerKey);
            }
        }

        public void Unload()
        {
        }

        public override void OnTick()
        {
            // Elements update on every tick, including ticks that fire keyframes, after the
            // keyframe actions have run.
            SequenceScreen.UpdateViewElements();
            base.OnTick();
        }
    }
}
