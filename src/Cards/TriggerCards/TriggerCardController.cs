/*
 * Controller for trigger cards. It adds nothing, so all of its behaviour comes from
 * CardController.
 */
namespace ALDARO.Cards.TriggerCards
{
    internal class TriggerCardController : CardController
    {
    }
}
