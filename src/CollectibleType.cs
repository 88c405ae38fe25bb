/// <summary>
/// In the order of LanguageManager's CllcMOD rows.
/// </summary>
public enum CollectibleType
{
    BRANCH_FLY,
    CAM_HORIZONTAL,
    TRUNK_VERTICAL,
    TRUNK_FLY
}
