/// <summary>
/// The values are the columns of the word tables (Linguist, csInfo): ENGLISH 0, KOREAN 1.
/// </summary>
public enum LanguageUID
{
    ENGLISH = 0,
    KOREAN
}
