/*
 * Draws the stored capture of another screen, named by TargetName, at the top-left corner, and
 * sets ConsumeInput.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Input;
using System.Xml.Serialization;

namespace ALDARO.Screens.Templates
{
    public class ST_CaptureScreen : Screen
    {
        public ST_CaptureScreen()
        {
            ConsumeInput = true;
        }

        /// <summary>
        /// The name of the screen being captured.
        /// </summary>
        public string TargetName { get; set; }

        protected override void Load(ContentManager content)
        {
            base.Load(content);
        }


        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // With no name, nothing is drawn. A given name must be one the screen manager can
            // return, and a null capture just skips the draw.
            if (TargetName != null && TargetName != string.Empty)
            {
                Screen targetScreen = ALDARO_Game.Manager_Screen.GetScreen(TargetName);
                Texture2D screenCapture = targetScreen.ScreenCapture;
                if (screenCapture != null)
                {
                    spriteBatch.Draw(screenCapture, Vector2.Zero, Color.White);
                }
            }
            base.DrawContents(spriteBatch);
        }


    }
}
