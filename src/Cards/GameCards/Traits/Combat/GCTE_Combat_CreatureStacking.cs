using System;
using System.Linq;
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A creature that fights as GCTE_Combat_CreatureBasic and defends as a stack: StackDepth
    /// creatures of HealthPerStack each, the top ones being its stacked children (creatures of the same card). Health is lost
    /// exactly as the attack screen shows it.
    /// </summary>
    internal class GCTE_Combat_CreatureStacking : GCTE_Combat_CreatureBasic
    {
        private GameCardModel.CombatEvent _doDefend;

        public GCTE_Combat_CreatureStacking()
        {
            Name = "Stacking";
            ShowName = true;
            _doDefend = DoDefend;
        }

        /// <summary>
        /// A card with a StackDepth defends as a stack. One level is one creature's Health: that of
        /// a stacked child, or this card's own base Health while it stands alone.
        /// </summary>
        public void DoDefend(Fight fight)
        {
            if (!Model.IntProperties.ContainsKey("StackDepth"))
                return;

            GameCardModel child = Model.Children.LastOrDefault(IsStacked);
            int perStack = (child ?? Model).IntProperties["Health"].BaseValue;

            // The attack screen divides by it, so a stack of zero-health levels is not stacked.
            if (perStack > 0)
            {
                fight.StackedDefender = true;
                fight.HealthPerStack = perStack;
            }
        }

        /// <summary>
        /// Without IgnoreStack the damage stops at the wall line (StackDepth - 1) * HealthPerStack
        /// and one level goes: depth 3, 4 per level, Health 12 hit for 6 leaves 8 and depth 2.
        /// With it all the damage lands, and every HealthPerStack hits take a level (the last
        /// level stays while more than one Health is left).
        /// </summary>
        public override void OnAttacked(Fight fight)
        {
            if (!fight.StackedDefender)
            {
                base.OnAttacked(fight);
                return;
            }

            int hits = Hits(fight);
            if (hits <= 0)
                return;

            var health = Model.IntProperties["Health"];
            var depth = Model.IntProperties["StackDepth"];
            int perStack = fight.HealthPerStack;
            int lost = 0;

            if (fight.IgnoreStack)
            {
                for (int j = 1; j <= hits; j++)
                {
                    if (j % perStack == 0 && (health.Value - j <= 1 || depth.Value != 1))
                        lost++;
                }

                health.Value -= hits;
            }
            else
            {
                int wallLine = (depth.Value - 1) * perStack;

                if (health.Value > wallLine && health.Value - hits <= wallLine)
                {
                    health.Value = wallLine;
                    lost = 1;
                }
                else
                {
                    health.Value -= hits;
                }
            }

            lost = Math.Min(lost, Math.Max(depth.Value, 0));
            depth.Value -= lost;

            // A dead stack loses all its children when it dies; a living one loses one stacked
            // creature per level, as ClearChildren takes them off.
            if (health.Value > 0)
            {
                for (int i = 0; i < lost; i++)
                {
                    GameCardModel child = Model.Children.LastOrDefault(IsStacked);
                    if (child == null)
                        break;

                    child.UndoMod(Model);
                    Model.OnUnmodded(child);
                }
            }
        }

        /// <summary>
        /// A stacked level is a child creature of the same card; other children (mods, a
        /// symbiote) are not levels.
        /// </summary>
        private bool IsStacked(GameCardModel child)
        {
            return child.InternalClassName == "Creature" && child.Name == Model.Name;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.DoDefend += _doDefend;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.DoDefend -= _doDefend;
        }
    }
}
