
/*
 * Game-card controller that, as shown, only forwards construction and both selection callbacks to
 * CardController.
 */
namespace ALDARO.Cards.GameCards
{
    public class GameCardController : CardController
    {
        public GameCardController() : base()
        {

        }

        public override void OnSelect()
        {
            base.OnSelect();
        }

        public override void OnSelectMultiple()
        {
            base.OnSelectMultiple();
        }
    }
}
