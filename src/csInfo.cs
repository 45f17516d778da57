/*
 * Answers every lookup for display text. Item names, prices and stats come from CSV text assets
 * loaded on each call. Class, skill, trait and statistics names come from in-code tables that have
 * an English column and a Korean column. Lang turns Linguist's current language into a column
 * index, while Word picks between two literal strings. The single instance is found lazily through
 * Inst.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Names, prices and stats of the items, classes, traits and skills, and the game's words, each in
/// Linguist's current language. The item tables are Text/ring, neck, medal, potion (row = id, row 0
/// = no item: all "0") with the columns english name, korean name, price, hp, atk, def, trait,
/// weapon trait, and Text/misc (row = id) with english name, korean name, price.
/// </summary>
public class csInfo : MonoBehaviour
{
    static csInfo inst;
    /// <summary>
    /// Finds the instance on first use and caches it. Unity's == null is true for a destroyed
    /// object, so after that it searches again. It gives null when no instance exists.
    /// </summary>
    public static csInfo Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csInfo>();
            }
            return inst;
        }
    }

    public string PKGName { get { return "com.example.knights"; } }
    /// <summary>
    /// Gems for one lucky charm (misc 18); the shop sells them 25 at a time.
    /// </summary>
    public int RabbitFootPrice { get { return 4; } }

    /// <summary>
    /// classIds and classNames are parallel, with 47 entries each. The position of an id here is
    /// its row in classNames, so class 20 at position 3 reads Knight and -1 at position 39 reads
    /// King. A new class must be added to both at the same position.
    /// </summary>
    static readonly int[] classIds =
    {
        0, 10, 11, 20, 21, 22, 23, 30, 31, 32, 33, 40, 41, 42, 43, 44, 45, 46, 47,
        50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69,
        -1, -3, -4, -5, -6, -7, -8, -9
    };
    static readonly string[,] classNames =
    {
        { "Soldier", "병사" }, { "Bowman", "궁수" }, { "Mage", "마법사" },
        { "Knight", "기사" }, { "Paladin", "팔라딘" }, { "Sharpshooter", "명사수" }, { "Warlock", "흑마법사" },
        { "General", "장군" }, { "High Priest", "대사제" }, { "Marksman", "저격수" }, { "Sorcerer King", "마법왕" },
        { "Hero", "영웅" }, { "Saint", "성자" }, { "Ranger", "레인저" }, { "Enchanter", "인챈터" },
        { "Assassin", "암살자" }, { "Monk", "수도승" }, { "Blademaster", "검성" }, { "Archmage", "대마법사" },
        { "Warlord", "군주" }, { "Holy Knight", "성기사" }, { "Storm Archer", "폭풍 궁수" }, { "Great Mage", "위대한 마법사" },
        { "Death Knight", "죽음의 기사" }, { "Spellmaster", "주문의 대가" }, { "Templar", "성전사" },
        { "Beastmaster", "야수 조련사" }, { "Shadow Blade", "그림자 검객" }, { "Elementalist", "원소술사" },
        { "Dragon Knight", "용기사" }, { "Archangel", "대천사" }, { "Windrunner", "바람 추적자" }, { "Lich", "리치" },
        { "Berserker", "광전사" }, { "Grand Sage", "대현자" }, { "Runeblade", "룬 검사" }, { "Star Caller", "별의 인도자" },
        { "Night Stalker", "밤의 추적자" }, { "Chronomancer", "시간술사" },
        { "King", "왕" }, { "Mercenary", "용병" }, { "Sellsword", "떠돌이 검사" }, { "Bounty Hunter", "현상금 사냥꾼" },
        { "Gladiator", "검투사" }, { "Bard", "음유시인" }, { "Orc Chief", "오크 족장" }, { "Dark Elf", "다크 엘프" }
    };

    /// <summary>
    /// Skills 0-34: english name, korean name, english and korean explanation.
    /// </summary>
    static readonly string[,] skills =
    {
        { "Charge", "돌격", "Rushes at the enemy.", "적에게 돌진합니다." },
        { "Fire Bolt", "화염 화살", "Hurls a bolt of fire.", "불덩이를 날립니다." },
        { "Piercing Arrow", "관통 화살", "Shoots an arrow through armour.", "갑옷을 꿰뚫는 화살을 쏩니다." },
        { "Shield Bash", "방패 강타", "Strikes with the shield.", "방패로 내려칩니다." },
        { "Arrow Rain", "화살비", "Rains arrows on the enemies.", "적들에게 화살비를 내립니다." },
        { "Holy Light", "성스러운 빛", "Burns the enemies with holy light.", "성스러운 빛으로 적을 태웁니다." },
        { "Meteor", "메테오", "Calls a meteor from the sky.", "하늘에서 운석을 떨어뜨립니다." },
        { "Brave Strike", "용맹의 일격", "A blow of pure courage.", "용기를 실은 일격입니다." },
        { "Judgement", "심판", "Brings judgement from above.", "하늘의 심판을 내립니다." },
        { "Triple Shot", "삼연발", "Looses three arrows at once.", "화살 세 발을 한 번에 쏩니다." },
        { "Arcane Burst", "비전 폭발", "Bursts raw magic on the enemies.", "순수한 마력을 터뜨립니다." },
        { "Backstab", "기습", "Strikes from the shadows.", "그림자 속에서 찌릅니다." },
        { "Hundred Fists", "백열권", "A storm of blows.", "주먹을 폭풍처럼 날립니다." },
        { "Blade Storm", "칼날 폭풍", "Whirls the blade through the enemies.", "칼날을 휘몰아칩니다." },
        { "Blizzard", "눈보라", "Freezes the enemies in ice.", "적을 얼음 속에 가둡니다." },
        { "War Cry", "함성", "A cry that shakes the enemies.", "적을 뒤흔드는 함성입니다." },
        { "Holy Lance", "성창", "Throws a lance of light.", "빛의 창을 던집니다." },
        { "Storm Arrow", "폭풍 화살", "An arrow that carries the storm.", "폭풍을 실은 화살입니다." },
        { "Chain Lightning", "연쇄 번개", "Lightning leaps from foe to foe.", "번개가 적에서 적으로 튑니다." },
        { "Soul Reap", "영혼 수확", "Reaps the souls of the enemies.", "적의 영혼을 거둡니다." },
        { "Spell Storm", "주문 폭풍", "Unleashes every spell at once.", "모든 주문을 한꺼번에 풀어놓습니다." },
        { "Crusade", "성전", "Marches on the enemies in holy wrath.", "성스러운 분노로 진격합니다." },
        { "Beast Fang", "야수의 송곳니", "Sends the beasts to bite.", "야수들을 보내 물어뜯습니다." },
        { "Shadow Strike", "그림자 일격", "Strikes from every shadow.", "모든 그림자에서 공격합니다." },
        { "Elemental Fury", "원소의 분노", "Fire, ice and thunder together.", "불, 얼음, 번개가 함께 몰아칩니다." },
        { "Dragon Breath", "용의 숨결", "Breathes dragon fire.", "용의 불길을 뿜습니다." },
        { "Wings of Light", "빛의 날개", "Blinding wings cut the enemies.", "눈부신 날개가 적을 벱니다." },
        { "Gale Shot", "질풍 사격", "Arrows fast as the wind.", "바람처럼 빠른 화살입니다." },
        { "Death Coil", "죽음의 고리", "A coil of dark power.", "어둠의 힘을 감아 던집니다." },
        { "Rampage", "광란", "Smashes everything in reach.", "닥치는 대로 부숩니다." },
        { "Sage's Wrath", "현자의 분노", "The wrath of ancient wisdom.", "오랜 지혜의 분노입니다." },
        { "Rune Slash", "룬 베기", "A slash carved with runes.", "룬을 새긴 베기입니다." },
        { "Starfall", "별똥별", "Stars fall upon the enemies.", "적에게 별이 쏟아집니다." },
        { "Night Raid", "야습", "Attacks under the cover of night.", "밤을 틈타 습격합니다." },
        { "Time Rift", "시간의 균열", "Tears time around the enemies.", "적 주위의 시간을 찢습니다." }
    };

    /// <summary>
    /// Traits 21-35 of each block of 35 (1-20 raise hp, atk, def, lck: csMercTemplate.SetMultiplyFactor).
    /// </summary>
    static readonly string[,] effects =
    {
        { "Sleep", "수면" }, { "Paralysis", "마비" }, { "Berserk", "광폭화" }, { "Extra damage", "추가 피해" },
        { "Critical hit", "치명타" }, { "Healing", "회복" }, { "Poison", "독" }, { "Bleeding", "출혈" },
        { "Double attack", "연속 공격" }, { "Row attack", "가로 공격" }, { "Column attack", "세로 공격" },
        { "Ignore defence", "방어 무시" }, { "Cloak", "은신" }, { "Armour break", "방어구 파괴" }, { "Weaken", "약화" }
    };

    /// <summary>
    /// Eight rows, indexed 0-7 as GetStatisticsWord takes them. Each ends in a separator so that
    /// the value can be appended directly.
    /// </summary>
    static readonly string[,] statisticsWords =
    {
        { "Endless mode best wave : ", "무한 모드 최고 웨이브 : " },
        { "Highest combo : ", "최고 콤보 : " },
        { "Total taps : ", "총 터치 : " },
        { "Successful taps : ", "성공한 터치 : " },
        { "Tap accuracy : ", "터치 정확도 : " },
        { "Monsters slain : ", "처치한 몬스터 : " },
        { "Knights fallen : ", "쓰러진 기사 : " },
        { "Kills per fall : ", "전사당 처치 : " }
    };

    /// <summary>
    /// Used as the column index of every two-language table, so it works only while ENGLISH
    /// converts to 0 and the other language to 1.
    /// </summary>
    int Lang { get { return (int)Linguist.Inst.currentLanguage; } }

    /// <summary>
    /// Unlike Lang, this picks English only for ENGLISH and Korean for any other language.
    /// </summary>
    string Word(string english, string korean)
    {
        return Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? english : korean;
    }

    /// <summary>
    /// Loads and splits the whole table on every call. Rows must be separated by \r\n, because a
    /// file with bare \n forms a single row and any id above 0 is then out of range. Fields are
    /// split on every comma, so names must not contain one.
    /// </summary>
    string[] Item(string table, int id)
    {
        TextAsset textAsset = Resources.Load("Text/" + table) as TextAsset;
        return Regex.Split(textAsset.text, "\r\n")[id].Split(',');
    }

    /// <summary>
    /// { hp, atk, def, trait, weapon trait }, "0" for none.
    /// </summary>
    string[] Stats(string table, int id)
    {
        string[] row = Item(table, id);
        return new string[] { row[3], row[4], row[5], row[6], row[7] };
    }

    public string[] GetRingStat(int id)
    {
        return Stats("ring", id);
    }

    public string[] GetNeckStat(int id)
    {
        return Stats("neck", id);
    }

    public string[] GetMedalStat(int id)
    {
        return Stats("medal", id);
    }

    public string[] GetPotionStat(int id)
    {
        return Stats("potion", id);
    }

    public string GetRingName(int id)
    {
        return Item("ring", id)[Lang];
    }

    public string GetNeckName(int id)
    {
        return Item("neck", id)[Lang];
    }

    public string GetMedalName(int id)
    {
        return Item("medal", id)[Lang];
    }

    public string GetPotionName(int id)
    {
        return Item("potion", id)[Lang];
    }

    public string GetMiscName(int id)
    {
        return Item("misc", id)[Lang];
    }

    /// <summary>
    /// A whole number; the shop charges 100 times it in gold.
    /// </summary>
    public string GetRingPrice(int id)
    {
        return Item("ring", id)[2];
    }

    public string GetNeckPrice(int id)
    {
        return Item("neck", id)[2];
    }

    public string GetMedalPrice(int id)
    {
        return Item("medal", id)[2];
    }

    public string GetPotionPrice(int id)
    {
        return Item("potion", id)[2];
    }

    public string GetMiscPrice(int id)
    {
        return Item("misc", id)[2];
    }

    /// <summary>
    /// Stats of "0" are skipped. For { "5", "0", "3", "12", "0" } it builds "HP +5  DEF +3  " and
    /// then adds trait 12's word, "DEF +11%". The final Trim drops any trailing spaces.
    /// </summary>
    public string GetItemDescription(string[] stats)
    {
        string[] letters = { GetHPLetter(), GetATLetter(), GetDFLetter() };
        string description = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            if (stats[i] != "0")
                description += letters[i] + "+" + stats[i] + "  ";
        }
        if (stats[3] != "0")
            description += GetTraitString(new string[] { stats[3] })[0] + "  ";
        if (stats[4] != "0")
            description += Word("Weapon: ", "무기: ") + GetWeaponTraitString(new string[] { stats[4] })[0];
        return description.Trim();
    }

    /// <summary>
    /// Misc 0-8 are runes, 9-17 jewels, 18 the lucky charm.
    /// </summary>
    public string GetMiscDescription(int id)
    {
        // Any id of 18 or more, not only 18, gets the lucky charm text.
        if (id < 9)
            return Word("Knights need runes and gold to evolve.", "기사를 진화시키려면 룬과 골드가 필요합니다.");
        if (id < 18)
            return Word("A precious jewel that sells well.", "좋은 값에 팔리는 귀한 보석입니다.");
        return Word("Brings luck to the one who carries it.", "지닌 사람에게 행운을 가져다줍니다.");
    }

    /// <summary>
    /// A word per trait id. Each block of 35 ids: 1-5 hp, 6-10 atk, 11-15 def, 16-20 lck, with the
    /// percentages csMercTemplate.SetMultiplyFactor adds; 21-35 the effects.
    /// </summary>
    public string[] GetTraitString(string[] traits)
    {
        string[] letters = { GetHPLetter(), GetATLetter(), GetDFLetter(), GetLKLetter() };
        string[] words = new string[traits.Length];
        for (int i = 0; i < traits.Length; i++)
        {
            // int.Parse throws on text that is not a number. Traced: 1 gives block 0, k 0, n 1, so
            // HP +10%; 5 gives HP +14%; 16 gives LCK +1%; 21 gives effects[0], Sleep. 36 starts
            // the second block and gives HP +15%, and 51 gives LCK +6%. For 0 or less, the block,
            // k and n computed first go unused and the word is empty.
            int t = int.Parse(traits[i]);
            int block = (t - 1) / 35, k = (t - 1) % 35, n = k % 5 + 1;
            if (t <= 0)
                words[i] = string.Empty;
            else if (k >= 20)
                words[i] = effects[k - 20, Lang];
            else
                words[i] = letters[k / 5] + "+" + (k < 15 ? 9 + 5 * block + n : (5 * block + 1) * n) + "%";
        }
        return words;
    }

    /// <summary>
    /// Weapon traits use the trait ids.
    /// </summary>
    public string[] GetWeaponTraitString(string[] traits)
    {
        return GetTraitString(traits);
    }

    public string GetClassName(int cls)
    {
        // An id missing from classIds, for example -2, gives an empty string instead of throwing.
        int i = System.Array.IndexOf(classIds, cls);
        return i < 0 ? string.Empty : classNames[i, Lang];
    }

    public string GetSkillName(int id)
    {
        // id must be 0 to 34; any other value throws IndexOutOfRangeException.
        return skills[id, Lang];
    }

    public string GetSkillExpla(int id)
    {
        // Columns 2 and 3 hold the explanations, hence 2 + Lang. The defence sentence in the
        // current language is appended to every skill's text.
        return skills[id, 2 + Lang] + Word(" Ignores defence.", " 방어력을 무시합니다.");
    }

    public string GetGoldLetter()
    {
        return Word(" gold", " 골드");
    }

    public string GetGemLetter()
    {
        return Word(" gem", " 보석");
    }

    public string GetHPLetter()
    {
        return Word("HP ", "체력 ");
    }

    public string GetATLetter()
    {
        return Word("ATK ", "공격 ");
    }

    public string GetDFLetter()
    {
        return Word("DEF ", "방어 ");
    }

    public string GetLKLetter()
    {
        return Word("LCK ", "행운 ");
    }

    public string GetStatisticsWord(int index)
    {
        // An index outside 0-7 throws.
        return statisticsWords[index, Lang];
    }

    public string GetGemCheckWord()
    {
        return Word("Checking your gems...", "보석을 확인하고 있습니다...");
    }

    public string GetGemFailWord()
    {
        return Word("Could not check your gems. Please try again.", "보석을 확인하지 못했습니다. 다시 시도해 주세요.");
    }

    public string GetReadyToAD()
    {
        return Word("No video is ready yet. Please try again later.", "아직 준비된 영상이 없습니다. 잠시 후 다시 시도해 주세요.");
    }

    /// <summary>
    /// The number comes first in Korean and after the verb in English, so each language builds its
    /// own string.
    /// </summary>
    public string GetEarningGem(int amount)
    {
        return Word("You earned " + amount + " gems!", amount + " 보석을 얻었습니다!");
    }
}
