/*
 * Shows two buttons, Discard and Cancel, that act on the current duel when clicked. A click inside
 * the discard rectangle stores the front card of the player discard scroll screen as the player's
 * selection in the duel's current state. A click inside the cancel rectangle asks the duel to
 * cancel its action. Button textures load in Load, and DrawContents loads content again if it is
 * not loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Cards;
using ALDARO.GrabBag;
using ALDARO.Graphics;
using ALDARO.Input;
using ALDARO.GameLogic;
using ALDARO.Cards.GameCards;

namespace ALDARO.Screens.Templates
{
  public class ST_DiscardCancelScreen : Screen
  {
    #region Private Variables

    private Texture2D _textureDiscard;

    private Texture2D _textureCancel;

    /// <summary>
    /// The hit areas sit side by side: discard covers X 0 to 240 and cancel covers X 240 to 480,
    /// both over Y 120 to 180.
    /// </summary>
    private Rectangle _rectangleDiscard = new Rectangle( 0, 120, 240, 60 );

    private Rectangle _rectangleCancel = new Rectangle( 240, 120, 240, 60 );

    /// <summary>
    /// Draw positions for the button art, each 8 units left of and 2 units above the corner of its
    /// hit rectangle.
    /// </summary>
    private Vector2 _originDiscard = new Vector2( -8.0f, 118.0f );

    private Vector2 _originCancel = new Vector2( 232.0f, 118.0f );

    #endregion

    #region Public Interface

    // Constructor
    public ST_DiscardCancelScreen()
      : base()
    {
      LocalInputs = InputSample.Click;
    }

    // Load specific stuff not handled by layout
    protected override void Load( ContentManager content )
    {
      base.Load(content);
      _textureDiscard = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_ButtonDiscard");
      _textureCancel = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_ButtonCancel");
    }

    // Unload the content we've made
    public override void UnloadContent()
    {
      _textureDiscard = null;
      _textureCancel = null;
      base.UnloadContent();
    }

    // Called when there is a single touch event to handle (basic input)
    protected override bool HandleNewInputLocal( InputHandler input, InputSample sample )
    {
      // The two rectangles are tested independently; the click counts as handled if either was
      // hit, and otherwise returning false leaves it unhandled.
      bool nullInputs = false;

      switch ( sample )
      {
        case InputSample.Click:
          if ( EDC.IsPointInsideRectangle( input.Position, _rectangleDiscard ) )
          {
            Discard();
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
            nullInputs = true;
          }

          if ( EDC.IsPointInsideRectangle( input.Position, _rectangleCancel ) )
          {
            Cancel();
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
            nullInputs = true;
          }

          if ( nullInputs == false )
          {
            return false;
          }

          return true;
      }

      return false;
    }

    // Draw the menu contents
    protected override void DrawContents( SpriteBatch spriteBatch )
    {
      // Loads content here if it is not loaded yet, so the button textures are set before the
      // draws below.
      if ( IsLoaded == false )
      {
        LoadContent();
      }

      // Draw the discard nob first!
      spriteBatch.Draw( _textureDiscard, _originDiscard, Color.White );

      // Then draw the cancel
      spriteBatch.Draw( _textureCancel, _originCancel, Color.White );

      base.DrawContents( spriteBatch );
    }

    // Discard
    public void Discard()
    {
      // Does nothing when there is no current duel.
      Duel d = ALDARO_Game.Manager_Campaign.CurrentDuel;
      if ( d != null )
      {
        // Depends on a screen registered under this exact name that is an ST_CardScrollScreen.
        ST_CardScrollScreen s = ( ST_CardScrollScreen ) ALDARO_Game.Manager_Screen.GetScreen( "PlayerDiscardScrollScreen_01" );
        // The selection is written to the entry of States indexed by the duel's CurrentState.
        d.States[ d.CurrentState ].PlayerSelection = ( GameCardModel ) ( s.GetFrontCard().Model );
      }
    }

    // Cancel
    public void Cancel()
    {
      Duel d = ALDARO_Game.Manager_Campaign.CurrentDuel;
      // With no current duel the click still plays its sound but changes nothing.
      if ( d != null )
      {
        d.CancelAction();
      }
    }

    #endregion
  }
}
