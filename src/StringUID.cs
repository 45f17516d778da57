/// <summary>
/// Ids of the words Linguist.GetString answers; the order is that of Linguist's table.
/// </summary>
public enum StringUID
{
    MAXUNIT,
    INFO_DEPLOY,
    INFO_GEM,
    INFO_STOCK,
    INFO_GOLD,
    SKILL_LEARNED
}
