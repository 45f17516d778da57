/// <summary>
/// ENGLISH must stay 0: some lines compare the language with 0.
/// </summary>
public enum LanguageUID
{
    ENGLISH = 0,
    KOREAN
}
