/*
 * Plays one of six pre-animated dice rolls on a 3D model, chosen by RollValue, before the screen's
 * regular 2D contents are drawn. Setting Enabled, or calling Initialise, runs ResetDice, which
 * maps RollValue to a track and rewinds the frame counter. Update then advances the frame by one
 * per call and plays the dice sound at frame 15, and DrawContents renders the chosen track at that
 * frame. The model and texture are static and load once for all instances.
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
  public class ST_DiceRollScreen : Screen
  {
    #region Constants

    /// <summary>
    /// Each value names a frame range on the dice model registered in LoadStatic; None is the
    /// single still frame 0 and also means nothing is drawn.
    /// </summary>
    protected enum DiceRollState
    {
      None,
      Roll1,
      Roll2,
      Roll3,
      Roll4,
      Roll5,
      Roll6
    }

    #endregion

    #region Private Variables

    private static bool _staticLoaded = false;

    /// <summary>
    /// Changed only through Enabled, whose setter reruns ResetDice.
    /// </summary>
    private bool _enabled;

    private int _frameCounter;

    private DiceRollState _currentState;

    #endregion

    #region Public Variables

    // Make the model accessible
    public static RigidBodyModel DiceModel
    {
      get;
      private set;
    }

    // Make the texture available
    public static Texture2D DiceTexture
    {
      get;
      private set;
    }

    // The random value we've got
    public int RollValue
    {
      get;
      set;
    }

    // Whether the roll was a winning roll
    public bool RollWin
    {
      get;
      set;
    }

    #endregion

    #region Protected Properties

    // The current animation frame
    protected int AnimationFrameCounter
    {
      get
      {
        return _frameCounter;
      }
      set
      {
        _frameCounter = value;
      }
    }

    // The current state (locked for now)
    protected DiceRollState CurrentState
    {
      get
      {
        return _currentState;
      }
      set
      {
        _currentState = value;
      }
    }

    #endregion

    #region Public Methods

    // Set it up to display the current roll
    public void ResetDice()
    {
      // Disabled dice, or a RollValue outside 1 to 6, select None, which Update does not advance
      // and DrawContents does not draw. For example, RollValue 4 while enabled selects Roll4
      // (frames 211 to 275) and starts from counter 0. RollValue is read only here, so a new value
      // shows only after this runs again.
      if (_enabled == false)
      {
        CurrentState = DiceRollState.None;
      }
      else
      {
        switch (RollValue)
        {
          case 1:
            CurrentState = DiceRollState.Roll1;
            break;
          case 2:
            CurrentState = DiceRollState.Roll2;
            break;
          case 3:
            CurrentState = DiceRollState.Roll3;
            break;
          case 4:
            CurrentState = DiceRollState.Roll4;
            break;
          case 5:
            CurrentState = DiceRollState.Roll5;
            break;
          case 6:
            CurrentState = DiceRollState.Roll6;
            break;
          default:
            CurrentState = DiceRollState.None;
            break;
        }
      }

      // Rewinding here lets the frame-15 sound play again on the next roll.
      AnimationFrameCounter = 0;
    }

    // Constructor
    public ST_DiceRollScreen()
      : base()
    {
      ConsumeInput = true;

      RollWin   = false;

      // The camera sits 550 units along Z, looks at the origin and uses Vector3.Down as its up
      // vector, so the view is flipped vertically compared with a Vector3.Up camera.
      ViewMatrix = Matrix.CreateLookAt(
        new Vector3( 0.0f, 0.0f, 550.0f ),
        Vector3.Zero, Vector3.Down );

    }

    // Called before first update
    public override void Initialise()
    {
      ResetDice();

      base.Initialise();
    }

    // Loads the static content
    protected override void LoadStatic( ContentManager content )
    {
      // The guard makes the static model and texture load only once for all screens, and the
      // texture is assigned to the model just this once.
      if ( _staticLoaded == false )
      { 
        DiceModel = new RigidBodyModel( content,
                "Models/MDL_Dice" );

        DiceModel.AddAnimationTrack( DiceRollState.None, 0, 0 );
        // The roll tracks are consecutive, non-overlapping ranges covering frames 1 to 455, and
        // their lengths differ: Roll1 spans 80 frames, Roll3 spans 55.
        DiceModel.AddAnimationTrack(DiceRollState.Roll1, 1, 80);
        DiceModel.AddAnimationTrack(DiceRollState.Roll2, 81, 155);
        DiceModel.AddAnimationTrack(DiceRollState.Roll3, 156, 210);
        DiceModel.AddAnimationTrack(DiceRollState.Roll4, 211, 275);
        DiceModel.AddAnimationTrack(DiceRollState.Roll5, 276, 360);
        DiceModel.AddAnimationTrack(DiceRollState.Roll6, 361, 455);
        DiceTexture = content.Load<Texture2D>("Textures/System/TEX_Dice");
        DiceModel.Texture = DiceTexture;

        _staticLoaded = true;
      }

      base.LoadStatic( content );
    }

    // Set whether to display the dice
    public bool Enabled
    {
      get
      {
        return _enabled;
      }
      set
      {
        _enabled = value;
        // Any assignment, even of the same value, rewinds the animation and reads RollValue again.
        ResetDice();
      }
    }

    // Update the state
    public override void Update( GameTime gameTime )
    {
      // Check that we actually enabled something
      if (CurrentState != DiceRollState.None)
      {
        // The counter stays at 0 while the state is None, so the sound check below cannot fire for
        // hidden dice.
        AnimationFrameCounter += 1;
      }

      // The counter rises by exactly one per Update, so this matches once per roll, on the
      // fifteenth Update after ResetDice.
      if (AnimationFrameCounter == 15)
      {
        ALDARO_Game.Manager_Audio.PlayEffect("SFX_dice");
      }

      base.Update( gameTime );
    }
    #endregion

        #region Draw Methods

        // Draw the menu contents
        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            if (CurrentState != DiceRollState.None)
            {
                ALDARO_Game.Manager_Graphics.EndSpriteBatch();

                // For the dice draw, depth is read but not written, and counter-clockwise faces
                // are culled.
                ALDARO_Game.Manager_Graphics.Device.DepthStencilState = DepthStencilState.DepthRead;
                ALDARO_Game.Manager_Graphics.Device.RasterizerState = RasterizerState.CullCounterClockwise;

                DiceModel.Draw(CurrentState, AnimationFrameCounter, true);

                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);
            }

            // Draw the base menu
            base.DrawContents(spriteBatch);
        }

        #endregion
    }
}
