/*
 * Serves as a base screen that shows one CardView as an animated 3D card model drawn outside the
 * sprite batch. Setting Enabled true calls Initialise, which restarts the EnterLeft animation at
 * frame 0, and makes the screen consume input. Update advances the frame counter by 3 per tick
 * while not Idle. EnterLeft switches to Idle once past 60, and ExitRight switches Enabled off once
 * past 60. Clicks reach the virtual HandleInputOnCard only while Idle, so subclasses decide what a
 * click does, such as starting ExitRight. The model and its animation tracks are static and shared
 * by every instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Input;
using ALDARO.Screens;
using ALDARO.Graphics;
using ALDARO.Screens.Templates;
using ALDARO.GrabBag;
using ALDARO.Cards;

namespace ALDARO.Screens.Templates
{
    public class ST_CardPopUpScreen : Screen
    {
        /// <summary>
        /// Each value also serves as a key for the shared model's animation tracks added in
        /// LoadStatic.
        /// </summary>
        protected enum CardAnimState
        {
            None,
            Idle,
            EnterLeft,
            ExitRight,
            EnterRight,
            ExitLeft
        };

        /// <summary>
        /// Chooses how the card being replaced in DisplayCard is released: destroyed with its
        /// subscribers cleared, or only unsubscribed.
        /// </summary>
        public bool DestroyCardOnRemove;
        
        private CardView _displayCard;
        public CardView DisplayCard
        {
            get
            {
                return _displayCard;
            }
            // The previous view is always released before the new one is stored and subscribed;
            // assigning null just releases the current card.
            set
            {
                if (_displayCard != null)
                {
                    if (DestroyCardOnRemove)
                    {
                        _displayCard.ClearSubscribers();
                        _displayCard.Card.Destroy();
                    }
                    else
                    {
                        _displayCard.Unsubscribe();
                    }
                }

                _displayCard = value;

                if (_displayCard != null)
                {
                    _displayCard.Subscribe();
                }
            }
        }


        /// <summary>
        /// Edges are inclusive, so a point exactly on Right or Bottom counts as inside.
        /// </summary>
        protected bool PointInsideRectangle(Rectangle r, Vector2 p)
        {
            //Determine if the point is within bounds
            if ((p.X >= r.Left && p.X <= r.Right) && (p.Y <= r.Bottom && p.Y >= r.Top))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Counts animation frames within the current state; Update steps it by 3 and resets it to
        /// 0 on each state change.
        /// </summary>
        private int _frameCounter;
        protected int AnimationFrameCounter { get { return _frameCounter; } set { _frameCounter = value; } }
    
        private CardAnimState _currentState = CardAnimState.EnterLeft;
        protected CardAnimState CurrentState { get { return _currentState; } set { _currentState = value; } }

        /// <summary>
        /// Applied to the world matrix only while the card model draws; Identity leaves it in
        /// place.
        /// </summary>
        private Matrix _offsetMatrix = Matrix.Identity;
        
        public Matrix OffsetMatrix { get { return _offsetMatrix; } set { _offsetMatrix = value; } }

        private static RigidBodyModel CardModel;

        public ST_CardPopUpScreen() : base()
        {
            LocalInputs = InputSample.Click;
            CompletionTrigger = null;
        }

        public override void Initialise()
        {
            AnimationFrameCounter = 0;
            CurrentState = CardAnimState.EnterLeft;

            base.Initialise();

            if (DisplayCard != null)
            {
                DisplayCard.UpdateView();
            }
        }

        private static bool _staticLoaded = false;
        protected override void LoadStatic(ContentManager content)
        {
            if(!_staticLoaded)
            {
                CardModel = new RigidBodyModel(content, @"Models/MDL_Card");
                // Idle and None hold a single frame; each moving state spans 60 frames of the
                // model's timeline.
                CardModel.AddAnimationTrack(CardAnimState.None, 0, 0);
                CardModel.AddAnimationTrack(CardAnimState.Idle, 60, 60);
                CardModel.AddAnimationTrack(CardAnimState.EnterLeft, 0, 60);
                CardModel.AddAnimationTrack(CardAnimState.ExitRight, 60, 120);
                CardModel.AddAnimationTrack(CardAnimState.EnterRight, 120, 180);
                CardModel.AddAnimationTrack(CardAnimState.ExitLeft, 180, 240);
                _staticLoaded = true;
            }
            
            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            if (DisplayCard != null)
            {
                DisplayCard.UpdateView();
            }
            base.Load(content);
        }

        protected override bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {

            // While disabled or animating, input is left unhandled, so clicks during enter and
            // exit animations are ignored.
            if (!Enabled || CurrentState != CardAnimState.Idle)
            {
                return false;
            }

            switch (sample)
            {
                case InputSample.Click:
                    {
                        HandleInputOnCard(input.Position);
                        return true;   
                    }
            }

            return false;
        }

        /// <summary>
        /// Does nothing here; subclasses override it to react to a click on the idle card.
        /// </summary>
        protected virtual void HandleInputOnCard(Vector2 point)
        {
        }
        
        public GrabBag.Trigger CompletionTrigger { get; set; }

        private bool _enabled;
        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                // Enabling re-runs Initialise every time, restarting the enter animation.
                // Disabling only stops consuming input, and Update and DrawContents then skip the
                // card.
                _enabled = value;

                if (_enabled)
                {
                    Initialise();
                    ConsumeInput = true;
                }
                else
                {
                    ConsumeInput = false;
                }
            }
        }
        
        public override void Update(GameTime gameTime)
        {
            if (Enabled)
            {
                if (CurrentState != CardAnimState.Idle)
                {

                    // The counter is below 3 only on the first tick of each animation, so the flip
                    // sound plays once per enter or exit.
                    if (AnimationFrameCounter < 3)
                    {
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_card_flip");
                    }
                    AnimationFrameCounter += 3;
                }
                // Counting 3, 6, … the counter first exceeds 60 at 63, so an animation takes 21
                // updates before the state changes and the counter returns to 0.
                if (AnimationFrameCounter > 60 && CurrentState == CardAnimState.EnterLeft)
                {
                    CurrentState = CardAnimState.Idle;
                    AnimationFrameCounter = 0;
                }
                if (AnimationFrameCounter > 60 && CurrentState == CardAnimState.ExitRight)
                {
                    CurrentState = CardAnimState.EnterLeft;
                    AnimationFrameCounter = 0;
                    // Leaving ExitRight also re-arms EnterLeft, but since disabling does not call
                    // Initialise, the next enable resets the state anyway.
                    Enabled = false;
                }
            }
            base.Update(gameTime);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            if (Enabled)
            {
                // The sprite batch is ended so the 3D model can draw under the offset matrix, then
                // the matrix is popped and a batch restarted. This needs DisplayCard to be set
                // whenever Enabled is true.
                ALDARO_Game.Manager_Graphics.EndSpriteBatch();
                ALDARO_Game.Manager_Graphics.TransformWorldMatrix(OffsetMatrix);

                CardModel.Colour = Color.White;
                if (DisplayCard.CardTexture != null)
                {
                    // Without a card texture, the model draws with whatever texture it holds,
                    // which is null after any earlier draw because of the reset below.
                    CardModel.Texture = DisplayCard.CardTexture;
                }
                CardModel.Draw(CurrentState, AnimationFrameCounter);
                CardModel.Texture = null;

                ALDARO_Game.Manager_Graphics.PopWorldMatrix();
                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);
            }
            base.DrawContents(spriteBatch);
        }
    }
}
