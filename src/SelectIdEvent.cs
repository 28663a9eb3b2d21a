using WelbeVel.Events;

/// <summary>
/// Asks for a selection by index: the index itself, or added to the current selection when
/// addToCurrentSelectedId; stopAtEnd keeps the result within the range instead of wrapping round.
/// </summary>
public class SelectIdEvent : GameEvent
{
    public int index;
    public bool addToCurrentSelectedId;
    public bool stopAtEnd;

    public SelectIdEvent(int index, bool addToCurrentSelectedId, bool stopAtEnd)
    {
        this.index = index;
        this.addToCurrentSelectedId = addToCurrentSelectedId;
        this.stopAtEnd = stopAtEnd;
    }
}
