using UnityEngine;

public class csStat : MonoBehaviour
{
    public int ATK;

    public void SetStat(int id)
    {
    }

    public void SetStat(int hp, int atk, int def, int gold, int lck, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douAtk, int rowAtk, int colAtk, int ignoreDef)
    {
    }

    public void SetStat(int hp, int atk, int def, int lck, int gold, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douAtk, int rowAtk, int colAtk, int ignoreDef, int cloak, int armorBreak, int weaken, int pierce, int silence)
    {
    }
}
