/// <summary>
/// Selects a level pack; isNull asks for no pack at all.
/// </summary>
public class SelectLevelPackEvent : SelectIdEvent
{
    public bool isNull;

    public SelectLevelPackEvent(bool isNull, int index, bool add, bool stopAtEnd)
        : base(index, add, stopAtEnd)
    {
        this.isNull = isNull;
    }
}
