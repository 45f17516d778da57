using UnityEngine;

public class csSoundManager : MonoBehaviour
{
    static csSoundManager inst;
    public static csSoundManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csSoundManager>();
            }
            return inst;
        }
    }

    public void PlaySound(int id) { }
    public void PlaySound(int id, bool loop, float vol) { }
    public void StopSound() { }
    public void ResumeSound() { }
}
