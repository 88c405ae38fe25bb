/// <summary>
/// Three values in declared order: FLY_IN = 0, LANDING = 1, FLY_OUT = 2.
/// </summary>
public enum CllcBranchFlySeq
{
    FLY_IN,
    LANDING,
    FLY_OUT
}
