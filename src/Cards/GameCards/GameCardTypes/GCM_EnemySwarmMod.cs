/*
 * Deployed enemy modifier that strengthens a swarm through roll and draw modifiers. Populate keeps
 * only nonzero RollMod and DrawMod values. DoMod adds each one both to the target's matching
 * property and to the duel-wide enemy modifier at once, and UndoMod takes both back off.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_EnemySwarmMod : GCM_Enemy
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "SwarmMod";
        }

        private void OnPlaceMod(GameCardModel model)
        {
        }

        private void DoModSwarm(GameCardModel model)
        {
            // For each key this mod holds, the target must already hold a RollMod or DrawMod key,
            // such as those GCM_HeroSwarm.Populate always adds, or the lookup throws.
            if (IntProperties.ContainsKey("RollMod"))
            {
                model.IntProperties["RollMod"].Value += IntProperties["RollMod"].Value;
                // With a target RollMod of 1 and a mod of 2, the target goes to 3 and the duel's
                // EnemyRollModifier rises by 2 straight away, not only when the hero next applies
                // its RollMod.
                CurrentDuel.EnemyRollModifier += IntProperties["RollMod"].Value;
            }
            if (IntProperties.ContainsKey("DrawMod"))
            {
                model.IntProperties["DrawMod"].Value += IntProperties["DrawMod"].Value;
                CurrentDuel.EnemyDrawModifier += IntProperties["DrawMod"].Value;
            }
        }

        private void UndoModSwarm(GameCardModel model)
        {
            if (IntProperties.ContainsKey("RollMod"))
            {
                model.IntProperties["RollMod"].Value -= IntProperties["RollMod"].Value;
                CurrentDuel.EnemyRollModifier -= IntProperties["RollMod"].Value;
            }
            if (IntProperties.ContainsKey("DrawMod"))
            {
                model.IntProperties["DrawMod"].Value -= IntProperties["DrawMod"].Value;
                CurrentDuel.EnemyDrawModifier -= IntProperties["DrawMod"].Value;
            }
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceMod;
            DoMod += DoModSwarm;
            UndoMod += UndoModSwarm;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardEnemySwarmMod file = (FileTypes.Cards.GameCardEnemySwarmMod)card_file;
            if (file.RollModifier != 0)
                IntProperties.Add("RollMod", new GameCardProperty<int>(this, file.RollModifier));
            if (file.DrawModifier != 0)
                IntProperties.Add("DrawMod", new GameCardProperty<int>(this, file.DrawModifier));
            base.Populate(card_file);
        }
    }
}
