/*
 * Card-game enumerations for factions, board rows, play types, animation tracks and deck icons,
 * plus a generic handler for property changes.
 */
using Microsoft.Xna.Framework;

namespace ALDARO.Cards.GameCards
{
    public enum Faction
    {
        Enemy,
        Player,
        Neutral,
        /// <summary>
        /// Declared last, so its value, 3, equals the number of factions above it.
        /// </summary>
        COUNT
    }

    public enum PropertyType
    {
        None,
        Value,
        Content
    }

    public enum CardRow
    {
        EnemySwarms,
        EnemyDeploy,
        Barricades,
        PlayerDeploy,
        PlayerSurvivors
    }

    public enum CardPlayType
    {
        Offence,
        Support,
        Ambient
    }

    public enum AnimTrack
    {
        Idle,
        Hide,
        Show,
        Replace
    }

    public enum GameDeckIcon
    {
        Hand,
        Graveyard
    }

    /// <summary>
    /// Receives a property's previous value and its new value.
    /// </summary>
    public delegate void PropertyChangeHandler<T>( T oldValue, T newValue );
}
