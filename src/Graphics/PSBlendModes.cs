/*
 * Static BlendState presets named after image-editor layer modes. Each pairs source factors with
 * the InverseSourceAlpha destination factor and one blend function.
 */
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Graphics
{
    public static class PSBlendModes
    {

        /// <summary>
        /// Colour result is src·dest + dest·(1 − srcAlpha), so the source is scaled by what is
        /// already drawn, which darkens it.
        /// </summary>
        public static BlendState Multiply = new BlendState() 
        { 
            ColorSourceBlend = Blend.DestinationColor,
            AlphaSourceBlend = Blend.DestinationColor,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.Add,
        };

        /// <summary>
        /// Colour result is src·(1 − dest) + dest·(1 − srcAlpha), so bright destination areas take
        /// less of the source, which lightens it.
        /// </summary>
        public static BlendState Screen = new BlendState() 
        {
            ColorSourceBlend = Blend.InverseDestinationColor,
            AlphaSourceBlend = Blend.InverseDestinationColor,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.Add,
        };

        /// <summary>
        /// Min keeps the smaller value per channel. With Min and Max the pipeline compares source
        /// and destination directly, so the factors here do not scale them.
        /// </summary>
        public static BlendState Darken = new BlendState() 
        {
            ColorSourceBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.Min,
        };

        /// <summary>
        /// Max keeps the larger value per channel.
        /// </summary>
        public static BlendState Lighten = new BlendState() 
        {
            ColorSourceBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.Max,
        };

        /// <summary>
        /// Result is src + dest·(1 − srcAlpha), the same as premultiplied alpha blending, which
        /// adds the source brightness onto the destination.
        /// </summary>
        public static BlendState LinearDodge = new BlendState() 
        {
            ColorSourceBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.Add,
        };

        /// <summary>
        /// ReverseSubtract gives dest·(1 − srcAlpha) − src, so the source darkens the destination
        /// by its own amount.
        /// </summary>
        public static BlendState LinearBurn = new BlendState() 
        {
            ColorSourceBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceAlpha,
            AlphaDestinationBlend = Blend.InverseSourceAlpha,
            ColorBlendFunction = BlendFunction.ReverseSubtract,
        };

    }
}
