/*
 * Manages background music and sound effects for the game. The constructor records names and
 * content paths, LoadContent loads every effect and creates one playable instance per music track,
 * and Update restarts music by playing the instance named by NextTrack whenever nothing is
 * playing. PlayEffect fires a loaded effect by name when the sound-effects setting allows it.
 * VolumeMusic maps a 0–5 scale onto the instance volume.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace ALDARO
{
    public class STK1Manager_Audio : ALDARO.STK1Manager
    {
        private ALDARO_Game _kernel;

        /// <summary>
        /// Holds the music instance last started; Update restarts from NextTrack once its state
        /// becomes Stopped.
        /// </summary>
        public SoundEffectInstance _currentTrack;
        /// <summary>
        /// Stored as a 0–1 fraction; it starts at 0, so no music plays until VolumeMusic is set
        /// above 0.
        /// </summary>
        private float _volumeMusic;

        // Populate music tracks
        List<KeyValuePair<string, string>> _musicPaths = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Keyed by track name; each track has a single instance, so a track cannot overlap itself.
        /// </summary>
        Dictionary<string, SoundEffectInstance> _tracks = new Dictionary<string, SoundEffectInstance>();
        readonly int _maxVolumeMusic = 5;

        public STK1Manager_Audio(Game game)
            : base(game, STK1_GameComponents.UpdatePriorities.Manager_Audio, STK1_GameComponents.DrawPriorities.Manager_Audio)
        {
            base.DisplayName = "Audio Manager";

            // Check for RAW PCM audio first
            if (ALDARO_Game.Manager_Platform.UseWaves)
            {
                AddMusicTrack("MUS_loop1", "Audio/Music/149_loop1_an-apocalyptic-end_0007");
                AddMusicTrack("MUS_loop3", "Audio/Music/149_loop3_an-apocalyptic-end_0014");
                AddMusicTrack("MUS_loop4", "Audio/Music/149_loop4_an-apocalyptic-end_0014");
                AddMusicTrack("MUS_loop6", "Audio/Music/149_loop6_an-apocalyptic-end_0031");
                AddMusicTrack("MUS_loop7", "Audio/Music/149_loop7_an-apocalyptic-end_0035");

                AddSoundEffect("SFX_hit_dull", "Audio/SFX/0009_combat_punch_hit_c");
                AddSoundEffect("SFX_hit_hard", "Audio/SFX/0042_impact_hit_juicy");
                AddSoundEffect("SFX_dice", "Audio/SFX/0028_dice_foley_01");
                AddSoundEffect("SFX_card_flip", "Audio/SFX/0047_cards_flip_card");
                AddSoundEffect("SFX_deck_flick", "Audio/SFX/0045_index_card_flip");
            }
            else
            {
                AddMusicTrack("MUS_loop1", "Audio/Music/149_loop1_an-apocalyptic-end_0007");
                AddMusicTrack("MUS_loop3", "Audio/Music/149_loop3_an-apocalyptic-end_0014");
                AddMusicTrack("MUS_loop4", "Audio/Music/149_loop4_an-apocalyptic-end_0014");
                AddMusicTrack("MUS_loop6", "Audio/Music/149_loop6_an-apocalyptic-end_0031");
                AddMusicTrack("MUS_loop7", "Audio/Music/149_loop7_an-apocalyptic-end_0035");

                AddSoundEffect("SFX_hit_dull", "Audio/SFX/0009_combat_punch_hit_c");
                AddSoundEffect("SFX_hit_hard", "Audio/SFX/0042_impact_hit_juicy");
                AddSoundEffect("SFX_dice", "Audio/SFX/0028_dice_foley_01");
                AddSoundEffect("SFX_card_flip", "Audio/SFX/0047_cards_flip_card");
                AddSoundEffect("SFX_deck_flick", "Audio/SFX/0045_index_card_flip");
            }

            // Update never changes NextTrack, so this first track repeats until other code assigns
            // a different name.
            NextTrack = "MUS_loop1";
            _kernel = (ALDARO_Game)game;
        }

        /// <summary>
        /// Paths registered after LoadContent has run are never loaded, since LoadContent reads
        /// this list only once.
        /// </summary>
        protected void AddMusicTrack(string name, string path)
        {
            _musicPaths.Add(new KeyValuePair<string, string>(name, path));
        }

        public string NextTrack { get; set; }

        public int VolumeMusic
        {
            // Example: setting 3 stores 3 / 5 = 0.6, and reading multiplies by 5 and truncates
            // back to an integer.
            get { return (int)(_volumeMusic * _maxVolumeMusic); }
            // The value is not clamped, so settings outside 0 to 5 give a volume outside the
            // instance's 0 to 1 range. The playing track changes volume at once.
            set { _volumeMusic = (float)value / (float)_maxVolumeMusic; if (_currentTrack != null) { _currentTrack.Volume = _volumeMusic; } }
        }

        // SFX Handling
        List<KeyValuePair<string, string>> _effectsPaths = new List<KeyValuePair<string, string>>();
        Dictionary<string, SoundEffect> _effects = new Dictionary<string, SoundEffect>();
        protected void AddSoundEffect(string name, string path)
        {
            _effectsPaths.Add(new KeyValuePair<string, string>(name, path));
        }

        public void PlayEffect(string name)
        {
            // Unknown names and a disabled setting are both ignored silently; each accepted call
            // starts a separate play of the effect.
            if (_kernel.Settings.EnableSoundEffects)
            {
                if (_effects.ContainsKey(name))
                {
                    _effects[name].Play();
                }
            }
        }

        // Standard Manager Code
        protected override void OnUpdate(GameTime gameTime)
        {
            // If the platform is under game control, AND we have the audio setting on, switch up some tracks
            if (ALDARO_Game.Manager_Platform.GameHasMusicControl() && _volumeMusic > 0.0f)
            {
                if (_currentTrack == null || _currentTrack.State == SoundState.Stopped)
                {
                    // The indexer throws KeyNotFoundException if NextTrack names no registered
                    // track.
                    _currentTrack = _tracks[NextTrack];
                    _currentTrack.Volume = _volumeMusic;
                    _currentTrack.Play();
                }
            }

            base.OnUpdate(gameTime);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // First Load the sound effects
            foreach (var effect in _effectsPaths)
            {
                // Dictionary.Add throws on a repeated name, so effect and track names must each be
                // unique.
                _effects.Add(effect.Key, base.Game.Content.Load<SoundEffect>(effect.Value));
            }

            // Then load the tracks
            foreach (var track in _musicPaths)
            {
                SoundEffect e = base.Game.Content.Load<SoundEffect>(track.Value);
                SoundEffectInstance n = e.CreateInstance();
                _tracks.Add(track.Key, n);
            }

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
    }
}
