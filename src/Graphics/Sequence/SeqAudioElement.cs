/*
 * Plays a named sound effect through the game's audio manager each time Trigger is called. The
 * name is copied from the loaded AudioElement when the element is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALDARO.FileTypes.Screens.SequenceElements;

namespace ALDARO.Graphics.Sequence
{
    public class SeqAudioElement
    {
        private STK1Manager_Audio _audioManager;
        private string _effectKey;

        public SeqAudioElement(AudioElement intermediate)
        {
            // The manager is read from the game's static property once, at construction, so it
            // must already exist by then.
            _audioManager = ALDARO_Game.Manager_Audio;
            _effectKey = intermediate.EffectName;
        }

        public void Trigger()
        {
            _audioManager.PlayEffect(_effectKey);
        }

    }
}
