/*
 * Plays a timed 3D animation of drawn cards sliding in one after another, then hands control back
 * to the layout. ResetCards, run from Initialise, wraps each card in Drawn in a ScrollableCard
 * with a staggered start frame and works out the total Duration. Update advances every card and
 * the Counter by IncrementAmount per call. Once Counter reaches Duration, or a click arrives, it
 * triggers the "Continue" transition and fires CompletionTrigger. The card model is static and
 * shared by all instances; it loads once in LoadStatic, and in DrawContents each card borrows it
 * in turn by swapping its texture in and out.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Cards;
using ALDARO.GrabBag;
using ALDARO.Graphics;
using ALDARO.Input;

namespace ALDARO.Screens.Templates
{
  public class ST_CardDrawScreen : Screen
  {
    #region Constants

    /// <summary>
    /// Card counters rise by IncrementAmount, so this must stay a multiple of it; otherwise a
    /// card's counter never lands exactly on 0 and its flip sound never plays.
    /// </summary>
    private const int               FrameSeparation       = 48;   // How many frames the cards are offset by
    private const int               MidPointFrame         = 60;   // The midpoint frame of the animation that all calculations are based off
    
    /// <summary>
    /// Extra frames added to Duration after the last card's offset, so the final cards stay on
    /// screen before the screen continues.
    /// </summary>
    private int PauseAmount = 90;
    private const int               MaxSpeed              = 8;
    /// <summary>
    /// Frames added to every card counter and to Counter on each Update, so a larger value shortens
    /// the whole sequence.
    /// </summary>
    private int IncrementAmount = 3;

    private const int               DampeningStep         = 10;
    private const int               InputDragDivisor      = 2;
    #endregion

    #region Private Variables

    /// <summary>
    /// Names the animation tracks registered on the shared card model in LoadStatic, where each
    /// maps to a frame range, such as EnterLeft to frames 0 to 60.
    /// </summary>
    protected enum CardAnimState
    {
      None,
      Idle,
      EnterLeft,
      ExitRight,
      EnterRight,
      ExitLeft
    }

    // Static Vars
    private static bool                   _staticLoaded = false;

    // Instance Vars
    private ScrollableCard[]              _displayCards;
    /// <summary>
    /// Shared by every instance and every ScrollableCard; its Texture is overwritten per card at
    /// draw time and cleared afterwards.
    /// </summary>
    private static RigidBodyModel         CardModel;

    /// <summary>
    /// Pushed onto the world matrix only while the cards are drawn, so it moves all the cards
    /// together.
    /// </summary>
    private Matrix                        _offsetMatrix = Matrix.Identity;
    /// <summary>
    /// Duration is the length of the whole sequence and Counter is the progress through it, both in
    /// the same frame units as the card counters.
    /// </summary>
    private int                           Duration, Counter;

    #endregion

    #region Properties

    /// <summary>
    /// Read only by ResetCards, so it must be set before Initialise; when it is null, Update skips
    /// straight to the "Skip" transition.
    /// </summary>
    public Card[] Drawn
    {
      get;
      set;
    }

    /// <summary>
    /// Fired when the sequence ends or is clicked through; null is allowed and is checked before
    /// each call.
    /// </summary>
    public Trigger CompletionTrigger
    {
      get;
      set;
    }

    /// <summary>
    /// Pairs a card view with its own frame counter; the constructor subscribes the view, and
    /// UnloadContent unsubscribes it.
    /// </summary>
    protected class ScrollableCard
    {
      // Constructor
      public ScrollableCard(CardView c)
      {
        _c = c;
        _c.Subscribe();

        AnimationFrameCounter = 0;
      }

      // The underlying card
      public CardView _c
      {
        get;
        private set;
      }

      // The animation frame offset of the card
      public int AnimationFrameCounter
      {
        get;
        set;
      }

      // Draw the card
      public void Draw( bool reverse )
      {
        // Draw it with an offset
        CardAnimState state = CardAnimState.EnterLeft;

        // With reverse true the card stays on the EnterLeft track (frames 0 to 60); with false it
        // uses EnterRight (frames 120 to 180). DrawContents always passes true.
        if ( reverse == false )
        {
          state = CardAnimState.EnterRight;
        }

        if ( _c.CardTexture != null )
        {
          // A card without a texture draws with whatever Texture the model holds, which is null
          // after any earlier card has finished drawing.
          CardModel.Texture = _c.CardTexture;
        }

        CardModel.Draw( state, AnimationFrameCounter );

        // Cleared so that the next card, which may have no texture, does not show this one.
        CardModel.Texture = null;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Start frames step down by FrameSeparation: three cards get 0, -48 and -96, so the third
    /// reaches frame 0 after 96 frames of progress. Duration is then 3 * 48 + 90 = 234, which is
    /// reached after 78 Updates at an increment of 3. A null or empty Drawn gives an empty array
    /// and a Duration equal to PauseAmount.
    /// </summary>
    private void ResetCards()
    {
      int startFrame = 0;

      // Copy the list
      List<ScrollableCard> displayCards = new List<ScrollableCard>();
      
      if (Drawn != null)
      {
        // Iterate and set up
        foreach (Card c in Drawn)
        {
          ScrollableCard s = new ScrollableCard(c.View);
          s.AnimationFrameCounter = startFrame;
          
          startFrame -= FrameSeparation;

          displayCards.Add(s);
        }
      }

      _displayCards = displayCards.ToArray();
      Duration = displayCards.Count * FrameSeparation + PauseAmount;
      Counter = 0;
    }

    /// <summary>
    /// Edges count as inside: for a rectangle at 0,0 sized 10 by 10, a point with X of 10 passes
    /// because Right is 10.
    /// </summary>
    protected bool PointInsideRectangle( Rectangle r, Vector2 p )
    {
      if ( p.X >= r.Left && p.X <= r.Right &&
        p.Y <= r.Bottom && p.Y >= r.Top )
      {
        return true;
      }

      return false;
    }

    #endregion

    #region Public Interface

        // Constructor
    public ST_CardDrawScreen()
      : base()
    {
      // Click is the input sample this screen asks for, and it is handled in HandleNewInputLocal.
      LocalInputs  = InputSample.Click;
      Drawn        = null;

      CompletionTrigger    = null;
    }

    // Called before first update
    public override void Initialise()
    {
      // Builds the cards before the base initialisation, so _displayCards is ready for the first
      // Update.
      ResetCards();

      base.Initialise();
    }

    // Loads the static content
    protected override void LoadStatic( ContentManager content )
    {
      // Both fields are static, so the guard loads the model and registers its tracks only once
      // for all screens.
      if ( _staticLoaded == false )
      { 
        CardModel = new RigidBodyModel( content,
                "Models/MDL_Card" );

        // Hold still track
        CardModel.AddAnimationTrack( CardAnimState.None, 0, 0 );

        // Idle track
        CardModel.AddAnimationTrack( CardAnimState.Idle, 60, 60 );

        // Left to middle
        CardModel.AddAnimationTrack( CardAnimState.EnterLeft, 0, 60 );

        // Middle to right
        CardModel.AddAnimationTrack( CardAnimState.ExitRight, 60, 120 );

        // Right to middle
        CardModel.AddAnimationTrack( CardAnimState.EnterRight, 120, 180 );

        // Middle to left
        CardModel.AddAnimationTrack( CardAnimState.ExitLeft, 180, 240 );

        _staticLoaded = true;
      }

      base.LoadStatic( content );
    }

    // Load specific stuff not handled by layout
    protected override void Load( ContentManager content )
    {
      base.Load(content);
    }

    // Unload the content we've made
    public override void UnloadContent()
    {
      // Unsubscribes each view to balance the Subscribe in ScrollableCard's constructor; nulling
      // the array makes a second call do nothing.
      if (_displayCards != null)
      {
        foreach (ScrollableCard s in _displayCards)
        {
          s._c.Unsubscribe();
        }

        _displayCards = null;
      }

      base.UnloadContent();
    }

    // Called when there is a single touch event to handle (basic input)
    protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
    {
        switch (sample)
        {
          case InputSample.Click:
            // A click ends the sequence early with the same transition and trigger as a finished
            // animation; returning true marks the input as handled.
            CurrentLayout.TriggerTransition("Continue");
            if (CompletionTrigger != null)
            {
                CompletionTrigger.Fire();
            }
            return true;
        }

      return false;
    }

    // Handle Complex Input
    protected virtual void HandleInputOnCard( InputState state )
    {
    }

    // Update the state
    public override void Update( GameTime gameTime )
    {
      if ( Drawn != null )
      {
        // Counter is 0 only on the first Update after ResetCards, so the deck sound plays once per
        // sequence.
        if (Counter == 0)
        {
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_deck_flick");
        }

        // Iterate and advance
        foreach ( ScrollableCard r in _displayCards )
        {
          // Each card's counter starts at 0 or a negative multiple of FrameSeparation and rises
          // steadily, so it equals 0 on exactly one Update, when that card's turn begins.
          if (r.AnimationFrameCounter == 0)
          {
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_card_flip");
          }

          r.AnimationFrameCounter += IncrementAmount;  
        }

        Counter += IncrementAmount;
        // The >= test ends the sequence even when an increment jumps past Duration, for example
        // from 234 to 237 if Duration were 235.
        if ( Counter >= Duration )
        {
          CurrentLayout.TriggerTransition( "Continue" );

          if ( CompletionTrigger != null )
          {
            CompletionTrigger.Fire();
          }

          if (_displayCards != null)
          {
            foreach (ScrollableCard s in _displayCards)
            {
              s._c.ClearSubscribers();
            }
          }
        }
      }
      else
      {
        // Skip the animation if there is nothing to do
        CurrentLayout.TriggerTransition("Skip");

        // The skip path fires the trigger too, just as the completed path does.
        if (CompletionTrigger != null)
        {
          CompletionTrigger.Fire();
        }

        if (_displayCards != null)
        {
          foreach (ScrollableCard s in _displayCards)
          {
            s._c.ClearSubscribers();
          }
        }
      }

      base.Update( gameTime );
    }

    #endregion

    #region Draw Methods

    // Draw the menu contents
    protected override void DrawContents( SpriteBatch spriteBatch )
    {
      // The sprite batch is ended before the 3D draw and begun again after it, and OffsetMatrix is
      // pushed and then popped, so the base contents drawn afterwards use neither.
      if ( _displayCards != null )
      {
        // Draw with 3d cards
        ALDARO_Game.Manager_Graphics.EndSpriteBatch();
        ALDARO_Game.Manager_Graphics.TransformWorldMatrix( OffsetMatrix );

        foreach ( ScrollableCard r in _displayCards )
        {
          r.Draw( true );
        }

        ALDARO_Game.Manager_Graphics.PopWorldMatrix();
        ALDARO_Game.Manager_Graphics.BeginSpriteBatch( true );
      }

      base.DrawContents( spriteBatch );
    }

#endregion

        /// <summary>
        /// Read by DrawContents on every draw, so a new value takes effect on the next frame.
        /// </summary>
        public Matrix OffsetMatrix
        {
            get
            {
                return _offsetMatrix;
            }
            set
            {
                _offsetMatrix = value;
            }
        }
    }
}
