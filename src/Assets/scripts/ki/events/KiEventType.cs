/*
 * Kinds of ki events; Interrupted is the one DeepView's Interrupted looks for.
 */
namespace ki.events
{
    public enum KiEventType
    {
        Start,
        End,
        Interrupted,
        NewTurn,
        Blue,
        BuildingId,
        Placement,
        Placements,
        Regions,
        Score,
        Turns,
        TurnsPrevented
    }
}
