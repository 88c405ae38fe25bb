/// <summary>
/// Four values in declared order, from NORMAL = 0 to NONE = 3.
/// </summary>
public enum CollectibleRarity
{
    NORMAL,
    RARE,
    LEGEND,
    NONE
}
