/*
 * Loads a model whose Tag carries an AnimationTimeline, registers named frame ranges as tracks,
 * and draws the model with one keyframe transform applied to every mesh. Draw maps a frame number,
 * counted from a track's start, onto a keyframe index, using the track's pre- and post-infinity
 * modes outside its range. It then sets each BasicEffect's matrices, texture, colour and lighting
 * from the graphics manager and this instance before drawing. A track must be added before it is
 * drawn.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace ALDARO.Graphics
{
    public class RigidBodyModel
    {
        private Model _model;
        private AnimationTimeline _anim;
        
        /// <summary>
        /// Track ids are enum values, and each id can be added only once because Dictionary.Add
        /// throws on a duplicate.
        /// </summary>
        private Dictionary<Enum, AnimationTrack> _tracks = new Dictionary<Enum, AnimationTrack>();

        private Texture2D _texture;
        public Texture2D Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        private Texture2D _defaultTexture;
        public Texture2D DefaultTexture
        {
            get { return _defaultTexture; }
            set { _defaultTexture = value; }
        }

        private Vector3 _diffuse = new Vector3(1.0f, 1.0f, 1.0f);
        private float _alpha = 1.0f;
        /// <summary>
        /// Becomes true on the first Colour assignment and is never cleared. Until then, Draw
        /// leaves the effects' existing diffuse and alpha alone.
        /// </summary>
        private bool _customColour = false;
        public Color Colour
        {
            get
            {
                // Reads as opaque white until Colour is assigned.
                return new Color(_diffuse.X, _diffuse.Y, _diffuse.Z, _alpha);
            }
            set
            {
                _customColour = true;
                // Converts 0–255 byte channels to the 0–1 floats that BasicEffect takes; for
                // example, R 128 becomes about 0.502.
                _diffuse.X = value.R / 255.0f;
                _diffuse.Y = value.G / 255.0f;
                _diffuse.Z = value.B / 255.0f;
                _alpha = value.A / 255.0f;
            }
        }

     

        private RigidBodyModel() { }
        public RigidBodyModel(ContentManager content, string name)
        {
            _model = content.Load<Model>(name);
            // as yields null when the Tag holds anything else.
            _anim = _model.Tag as AnimationTimeline;
        }



        public void AddAnimationTrack(Enum id, int startFrame, int endFrame)
        {
            this.AddAnimationTrack(id, startFrame, endFrame, AnimationTrack.Infinity.Continuous, AnimationTrack.Infinity.Continuous);
        }

        public void AddAnimationTrack(Enum id, int start, int end, AnimationTrack.Infinity pre, AnimationTrack.Infinity post)
        {
            // Start may equal end, giving a zero-length track whose Loop modes show a single
            // keyframe.
            if (start > end)
                throw new ArgumentException("Start frame comes after end frame");
            if (end > _anim.Duration)
                throw new ArgumentException("Frames past end of animation timeline");
            
            _tracks.Add(id, new AnimationTrack(start, end, pre, post));
        }

        public int GetTrackLength(Enum id)
        {
            AnimationTrack track;
            if(!_tracks.TryGetValue(id, out track))
                return - 1;
            return track.EndFrame - track.StartFrame;
        }

        public void Update()
        {
            //nothing to update for now
        }
        
        /// <summary>
        /// A quarter turn about X, applied after the keyframe transform on every draw.
        /// </summary>
        private static Matrix _handednessMatrix = Matrix.CreateRotationX(MathHelper.PiOver2);
        public void Draw(Enum animTrack, int frame)
        {
            Draw(animTrack, frame, false);
        }

        public void Draw(Enum animTrack, int frame, bool defaultLighting)
        {
            // Throws KeyNotFoundException for an id that was never added.
            AnimationTrack track = _tracks[animTrack];
            
            Matrix localTransform = Matrix.Identity;
            // frame counts from the track's StartFrame, so in-range frames run from 0 to length −
            // 1 and map to keyframe StartFrame + frame.
            if (frame < 0) // PreInfinity
            {
                switch (track.PreInfinity)
                {
                    case AnimationTrack.Infinity.Continuous:
                        // Before the range, Continuous holds the first keyframe.
                        localTransform = _anim.Keyframes[track.StartFrame].Transform;
                        break;
                    case AnimationTrack.Infinity.Zero:
                        localTransform = Matrix.Identity;
                        break;
                    case AnimationTrack.Infinity.Loop:
                        // Adds whole periods until non-negative, e.g. frame -7 with period 5 gives
                        // 3. A zero-length track shows its one frame.
                        int forwardFrame = track.EndFrame > track.StartFrame ? frame : 0;
                        int period = track.EndFrame - track.StartFrame;
                        do
                        {
                            forwardFrame += period;
                        } while (forwardFrame < 0);
                        localTransform = _anim.Keyframes[track.StartFrame + forwardFrame].Transform;
                        break;
                }                   
            }
            else if (frame >= track.EndFrame - track.StartFrame) // PostInfinity
            {
                switch (track.PostInfinity)
                {
                    case AnimationTrack.Infinity.Continuous:
                        // After the range, Continuous holds the EndFrame keyframe.
                        localTransform = _anim.Keyframes[track.EndFrame].Transform;
                        break;
                    case AnimationTrack.Infinity.Zero:
                        localTransform = Matrix.Identity;
                        break;
                    case AnimationTrack.Infinity.Loop:
                        // Subtracts periods while above period, so the result lands in 1..period
                        // rather than 0..period-1; e.g. 12 with period 5 gives 2, 10 gives 5. A
                        // zero-length track shows its one frame.
                        int backwardFrame = track.EndFrame > track.StartFrame ? frame : 0;
                        int period = track.EndFrame - track.StartFrame;
                        do
                        {
                            backwardFrame -= period;
                        } while (backwardFrame > period); //a trick to avoid needing to clamp the grand total afterwards
                        localTransform = _anim.Keyframes[track.StartFrame + backwardFrame].Transform;
                        break;
                }
            }
            else // Normal linear animation
            {
                localTransform = _anim.Keyframes[track.StartFrame + frame].Transform;
            }

            // View, projection and world matrices are read from the game's graphics manager at
            // draw time, so they must be set before Draw.
            STK1Manager_Graphics graphicsManager = ALDARO_Game.Manager_Graphics;
            
            // Draw the model.
            foreach (ModelMesh mesh in _model.Meshes)
            {
                // foreach casts every effect to BasicEffect and throws InvalidCastException for
                // any other effect type.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.View = graphicsManager.CurrentViewMatrix;
                    effect.Projection = graphicsManager.CurrentProjectionMatrix;
                    
                    // XNA multiplies row vectors, so the keyframe transform applies first, then
                    // the quarter-turn rotation, then the world matrix.
                    effect.World = localTransform * _handednessMatrix * graphicsManager.CurrentWorldMatrix;
                    
                    
                    #region Nasty default texture hack
                    // Falls back to DefaultTexture when no texture was assigned.
                    if (_texture == null)
                        effect.Texture = DefaultTexture;
                    else
                        effect.Texture = _texture;
                    #endregion

                    #region Nasty colour hack
                    // Because the effects are shared, a colour written here stays on them for
                    // later draws of the model that never set Colour.
                    if (_customColour)
                    {
                        effect.Alpha = _alpha;
                        effect.DiffuseColor = _diffuse;
                    }
                    #endregion

                    // The effects are shared by every user of the model, so lighting is switched
                    // off again for a draw without it.
                    if (defaultLighting)
                    {
                        effect.EnableDefaultLighting();
                    }
                    else
                    {
                        effect.LightingEnabled = false;
                    }
                }
                // Draws this mesh with the settings just written to its effects.
                mesh.Draw();
            }


        }
    }
}
