/*
 * Base layout for animated sequences. It hosts one animation sequence screen as a child, keeps the
 * device awake while focused, and leaves through Back or Complete transitions that both lead to
 * CompletionLayout. Subclasses set SequencePath, CompletionLayout and music in their own
 * constructors, which run after this one has created the child screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using ALDARO.Screens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Templates
{
    public class ST_AnimSequenceLayout : LayoutScreen
    {
        /// <summary>
        /// A shared counter that gives each child sequence screen a unique name, such as
        /// AnimSequenceScreen_0 and then AnimSequenceScreen_1.
        /// </summary>
        private static int ScreenCounter = 0;

        ST_AnimSequenceScreen SequenceScreen;

        protected string CompletionLayout {get; set;}

        #region Accessors
        /// <summary>
        /// Forwards to the child screen, so it works only once the constructor has created it and
        /// the cast has succeeded.
        /// </summary>
        protected string SequencePath { get { return SequenceScreen.SequencePath; } set { SequenceScreen.SequencePath = value; } }
        #endregion

        protected ST_AnimSequenceLayout()
            : base()
        {
            SequenceScreen = Manager.CreateScreen("AnimSequenceScreen", "AnimSequenceScreen_" + (ScreenCounter++), RC.Sequence) as ST_AnimSequenceScreen;
            Children.AddLast(SequenceScreen);

            // The tooltip is registered here but killed at once; TakeFocus kills it again each
            // time focus returns.
            ToolTips["Blocking"] = new ALDARO.Screens.ToolTips.ToolTip_CaptionPermanent("Tap to continue...", new Vector2(20f, 780f), HAlignment.Left, VAlignment.Bottom);
            ToolTips["Blocking"].Kill();

            Context = "AnimSequence";
        }
        #region Base Methods
        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, CompletionLayout);
            Transitions["Complete"] = new TransitionF2B(this, CompletionLayout);

            base.Initialise();
        }
        public override void TakeFocus()
        {
            ALDARO_Game.Manager_Platform.DisableSleep();
            base.TakeFocus();
            // Rebuilt after base.TakeFocus so that a CompletionLayout changed by a subclass just
            // before this call takes effect.
            Transitions["Back"] = new TransitionF2B(this, CompletionLayout);
            Transitions["Complete"] = new TransitionF2B(this, CompletionLayout);
            ToolTips["Blocking"].Kill();
        }
        public override void LoseFocus()
        {
            // Re-enables sleep that TakeFocus disabled, so the two calls stay paired.
            ALDARO_Game.Manager_Platform.EnableSleep();
            base.LoseFocus();
        }
        public override bool HandleBackButton()
        {
            // Finishes the sequence before the base handles Back.
            SequenceScreen.Complete();
            return base.HandleBackButton();
        }
        public override void UpdateLayout(bool ads)
        {
            base.UpdateLayout(ads);
        }
        #endregion Base Methods
    }
}
