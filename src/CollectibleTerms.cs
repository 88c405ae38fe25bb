/// <summary>
/// The skin terms of a Collectible are skin numbers; None means any skin.
/// </summary>
public static class CollectibleTerms
{
    public const int None = 0;
}
