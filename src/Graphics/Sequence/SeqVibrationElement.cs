/*
 * Wraps one vibration cue of an animation sequence screen: it holds a duration in milliseconds
 * and, when triggered, vibrates the device through the platform manager if the game's vibrate
 * setting is on, or otherwise plays a named audio element of the owning screen instead.
 */
using System;
using Microsoft.Xna.Framework.Content;
using ALDARO.FileTypes.Screens.SequenceElements;
using ALDARO.Screens.Templates;

namespace ALDARO.Graphics.Sequence
{
    public class SeqVibrationElement
    {
        public string AlternateSound;

        private ST_AnimSequenceScreen _sequence;
        private TimeSpan _duration;
        
        public SeqVibrationElement(VibrationElement intermediate, ST_AnimSequenceScreen screen)
        {
            _sequence = screen;
            _duration = TimeSpan.FromMilliseconds(intermediate.Duration);
            AlternateSound = intermediate.AlternateSound;
        }

        public int Duration
        {
            get { return (int)_duration.TotalMilliseconds; }
            set { _duration = TimeSpan.FromMilliseconds(value); }
        }

        public void Trigger()
        {
            // With vibration off, the alternate sound plays only when it is non-empty and the
            // screen has an audio element under that exact key; otherwise the trigger does
            // nothing.
            if (ALDARO_Game.Manager_Screen.STKGame.Settings.Vibrate)
                ALDARO_Game.Manager_Platform.Vibrate(_duration);
            else if (!string.IsNullOrEmpty(AlternateSound) && _sequence.ElementsAudio.ContainsKey(AlternateSound))
                _sequence.ElementsAudio[AlternateSound].Trigger();
        }
    }
}
