using UnityEngine;

public class csItemTemplate : MonoBehaviour
{
    public enum PREFIX
    {
        RING, NECK, MEDA, POTI, MISC
    }

    public PREFIX prefix;
    [SerializeField] UILabel quantLbl;
    int id;

    public Transform TmpltTf { get { return transform; } }
    public UILabel QuantLbl { get { return quantLbl; } }

    public void SetID(PREFIX prefix, int id)
    {
        this.prefix = prefix;
        this.id = id;
    }

    public int GetID()
    {
        return id;
    }

    public void SetQuant(int quant)
    {
    }
}
