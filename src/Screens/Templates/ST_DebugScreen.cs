/*
 * Draws an optional debug Message in red, using the debug font, at OriginMessage, and then draws
 * the base screen contents over it; a null Message leaves only the base contents.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using ALDARO.Cards;
using ALDARO.GrabBag;
using ALDARO.Input;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GameLogic;


namespace ALDARO.Screens.Templates
{
  public class ST_DebugScreen : Screen
  {
    public string Message;
    /// <summary>
    /// Top-left corner of the message in sprite-batch coordinates, 20 units in from each edge.
    /// </summary>
    public Vector2 OriginMessage = new Vector2( 20.0f, 20.0f );

    public ST_DebugScreen()
      : base()
    {
    }
    
    // Load specific stuff not handled by layout
    protected override void Load( ContentManager content )
    {
      base.Load(content);
    }

    // Draw the menu contents
    protected override void DrawContents(SpriteBatch spriteBatch)
    {
      // Draw the base menu
      if (Message != null)
      {
        spriteBatch.DrawString(ALDARO_Game.Manager_Graphics.FontDebug, Message, OriginMessage, Color.Red);
      }

      base.DrawContents(spriteBatch);
    }
  }
}
