using UnityEngine;

/// <summary>
/// Holds the player's language and answers each StringUID in it.
/// </summary>
public class Linguist : MonoBehaviour
{
    static Linguist inst;
    public static Linguist Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<Linguist>();
            }
            return inst;
        }
    }

    public LanguageUID currentLanguage;

    /// <summary>
    /// A row per StringUID, a column per LanguageUID.
    /// </summary>
    static readonly string[,] strings =
    {
        { "No room for another knight", "더 이상 기사를 고용할 수 없습니다" },
        { "Place at least 4 knights", "기사를 4명 이상 배치하세요" },
        { "Not enough gems", "보석이 부족합니다" },
        { "Out of stock", "재고가 없습니다" },
        { "Not enough gold", "골드가 부족합니다" },
        { "A new skill is learned!", "새로운 스킬을 배웠습니다!" },
    };

    public void SetLanguage(LanguageUID language)
    {
        currentLanguage = language;
    }

    public string GetString(StringUID id)
    {
        return strings[(int)id, (int)currentLanguage];
    }
}
