/// <summary>
/// Three values in declared order: TRUNK = 0, BUD = 1, COLLECTIBLE = 2.
/// </summary>
public enum SkinType
{
    TRUNK,
    BUD,
    COLLECTIBLE
}
