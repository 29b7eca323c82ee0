/*
 * Draws one rectangle of a texture from the animated sequences folder as a sequence element. The
 * texture is loaded through the manager passed to LoadContent and pivots on the rectangle's
 * centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALDARO.FileTypes.Screens.SequenceElements;

namespace ALDARO.Graphics.Sequence
{
    public class SeqTextureElement : SeqVisualElement
    {
        private string _texturePath;
        private Texture2D _texture;
        private Rectangle _sourceRect;
        private Vector2 _center;

        public SeqTextureElement(VisualElement intermediate) : base(intermediate)
        {
            VisualElement_Texture textureElement = intermediate as VisualElement_Texture;
            // The file name is appended to a fixed folder, so it is relative to that folder.
            _texturePath = "Textures/Sequences/Animated/" + textureElement.FileName;
            _sourceRect = textureElement.SourceRectangle;
            // The centre is in source-rectangle pixels, so a 64×32 rectangle pivots at (32, 16)
            // and Position marks the middle of the drawn image.
            _center = new Vector2(_sourceRect.Width / 2.0f, _sourceRect.Height / 2.0f);  
        }

        public override void LoadContent(ContentManager content)
        {
            _texture = content.Load<Texture2D>(_texturePath);
            base.LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Only drops the reference; the content manager that loaded the texture still holds
            // it.
            _texture = null;
            base.UnloadContent();
        }

        protected override void DrawContents(SpriteBatch spriteBatch, Vector2 offset)
        {
            spriteBatch.Draw(_texture, Position + offset, _sourceRect, DrawColor,
                MathHelper.ToRadians(Rotation),    //rotation
                _center,   //origin
                Scale, //scale
                SpriteEffects.None,
                0.0f //draw order
            );
            base.DrawContents(spriteBatch, offset);
        }
    }
}
