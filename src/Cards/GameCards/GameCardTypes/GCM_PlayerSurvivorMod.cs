/*
 * Player modifier for survivors that adjusts their action points and draw modifier. Populate
 * stores only nonzero APMod and DrawMod values. DoMod adds them to the target, and UndoMod takes
 * them off again.
 */
using System.Collections.Generic;
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerSurvivorMod : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "SurvivorMod";
        }

        private void OnPlaceMod(GameCardModel model)
        {
            IntProperties["APCost"].Value = 0;
        }

        private void DoModSurvivor(GameCardModel model)
        {
            // The target must hold ActionPoints, which GCM_HeroSurvivor.Populate always adds.
            if (IntProperties.ContainsKey("APMod"))
                model.IntProperties["ActionPoints"].Value += IntProperties["APMod"].Value;

            if (IntProperties.ContainsKey("DrawMod"))
            {
                // A survivor may lack DrawMod, because its Populate skips a zero value, so the
                // first mod creates the key with its own value and returns.
                if (!model.IntProperties.ContainsKey("DrawMod"))
                {
                    model.IntProperties.Add("DrawMod", new GameCardProperty<int>(model, IntProperties["DrawMod"].Value));
                    return;
                }
                model.IntProperties["DrawMod"].Value += IntProperties["DrawMod"].Value;
            }
        }

        private void UndoModSurvivor(GameCardModel model)
        {
            if (IntProperties.ContainsKey("APMod"))
                model.IntProperties["ActionPoints"].Value -= IntProperties["APMod"].Value;

            if (IntProperties.ContainsKey("DrawMod"))
            {
                model.IntProperties["DrawMod"].Value -= IntProperties["DrawMod"].Value;
                // Removing the key once it reaches 0 keeps the rule that an absent DrawMod means
                // no change. Adding 1 to a missing key and then undoing it leaves the key gone,
                // and GCM_HeroSurvivor.ModDraw skips it.
                if (model.IntProperties["DrawMod"].Value == 0)
                    model.IntProperties.Remove("DrawMod");
            }
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceMod;
            DoMod += DoModSurvivor;
            UndoMod += UndoModSurvivor;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerSurvivorMod file = (FileTypes.Cards.GameCardPlayerSurvivorMod)card_file;
            if (file.APModifier != 0)
                IntProperties.Add("APMod", new GameCardProperty<int>(this, file.APModifier));
            if (file.DrawModifier != 0)
                IntProperties.Add("DrawMod", new GameCardProperty<int>(this, file.DrawModifier));
            base.Populate(card_file);
        }
    }
}
