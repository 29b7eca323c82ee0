using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

using ALDARO.Graphics;

namespace ALDARO.Pipeline
{
    /// <summary>
    /// Builds a model as the stock ModelProcessor does and puts an AnimationTimeline in its Tag,
    /// one Keyframe per frame from 0 to Duration, as RigidBodyModel reads it.
    /// </summary>
    [ContentProcessor(DisplayName = "Rigid Body Model - ALDARO")]
    public class RigidBodyModelProcessor : ModelProcessor
    {
        #region Parameters

        /// <summary>
        /// Last frame of the timeline; it holds Duration + 1 keyframes. 0 takes the length of the
        /// model's animation.
        /// </summary>
        [DefaultValue(0)]
        public int Duration { get; set; }

        /// <summary>
        /// Frames per second at which the model's animation is sampled.
        /// </summary>
        [DefaultValue(30)]
        public int FramesPerSecond { get; set; } = 30;

        /// <summary>
        /// Texture (relative to the model file) put on a material that has none, so that the built
        /// BasicEffect has texturing on and takes the texture the game sets.
        /// </summary>
        [DefaultValue("")]
        public string PlaceholderTexture { get; set; } = "";

        #endregion

        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            AnimationContent animation = FindAnimation(input, out NodeContent animated);
            ModelContent model = base.Process(input, context);

            int duration = Duration;
            if (duration <= 0 && animation != null)
                duration = (int)Math.Ceiling(animation.Duration.TotalSeconds * FramesPerSecond);

            List<Keyframe> keyframes = new List<Keyframe>(duration + 1);
            for (int frame = 0; frame <= duration; frame++)
            {
                Matrix transform = animation == null
                    ? input.Transform
                    : Sample(animation, animated, TimeSpan.FromSeconds((double)frame / FramesPerSecond));
                keyframes.Add(new Keyframe(0, transform));
            }

            model.Tag = new AnimationTimeline(duration, keyframes);
            return model;
        }

        /// <summary>
        /// The imported material becomes a BasicMaterialContent (the only kind the game's
        /// BasicEffect cast accepts), with the placeholder texture where it has none.
        /// </summary>
        protected override MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            BasicMaterialContent basic = material as BasicMaterialContent;
            if (basic == null)
            {
                basic = new BasicMaterialContent { Name = material.Name, Identity = material.Identity };
                foreach (KeyValuePair<string, ExternalReference<TextureContent>> texture in material.Textures)
                    basic.Textures[texture.Key] = texture.Value;
            }

            if (basic.Texture == null && !string.IsNullOrEmpty(PlaceholderTexture))
            {
                string folder = Path.GetDirectoryName(material.Identity.SourceFilename);
                basic.Texture = new ExternalReference<TextureContent>(Path.Combine(folder, PlaceholderTexture));
            }

            return base.ConvertMaterial(basic, context);
        }

        #region Animation

        /// <summary>
        /// The first animation found, the root's before its children's, and the node it is on.
        /// </summary>
        private static AnimationContent FindAnimation(NodeContent node, out NodeContent owner)
        {
            foreach (AnimationContent animation in node.Animations.Values)
            {
                owner = node;
                return animation;
            }

            foreach (NodeContent child in node.Children)
            {
                AnimationContent animation = FindAnimation(child, out owner);
                if (animation != null)
                    return animation;
            }

            owner = null;
            return null;
        }

        /// <summary>
        /// The transform at a time: the last key at or before it of the channel for the animated
        /// node, or of the first channel.
        /// </summary>
        private static Matrix Sample(AnimationContent animation, NodeContent node, TimeSpan time)
        {
            AnimationChannel channel;
            if (!animation.Channels.TryGetValue(node.Name ?? "", out channel))
            {
                foreach (AnimationChannel first in animation.Channels.Values)
                {
                    channel = first;
                    break;
                }
            }

            if (channel == null || channel.Count == 0)
                return node.Transform;

            Matrix transform = channel[0].Transform;
            foreach (AnimationKeyframe key in channel)
            {
                if (key.Time > time)
                    break;
                transform = key.Transform;
            }
            return transform;
        }

        #endregion
    }
}
