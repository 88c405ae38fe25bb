/// <summary>
/// Three values in declared order: RATED = 0, NO = 1, LATE = 2.
/// </summary>
public enum RateStatus
{
    RATED,
    NO,
    LATE
}
