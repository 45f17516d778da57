using UnityEngine;

/// <summary>
/// An item card: its icon, named as the loot sprites are ("ring", "neck", "meda", "poti" + (id - 1),
/// "misc" + id), and its quantity.
/// </summary>
public class csItemTemplate : MonoBehaviour
{
    public enum PREFIX
    {
        RING, NECK, MEDA, POTI, MISC
    }

    public PREFIX prefix;
    [SerializeField] UISprite iconSpr;
    [SerializeField] UILabel quantLbl;
    int id;

    public Transform TmpltTf { get { return transform; } }
    public UILabel QuantLbl { get { return quantLbl; } }

    public void SetID(PREFIX prefix, int id)
    {
        this.prefix = prefix;
        this.id = id;
        iconSpr.spriteName = prefix.ToString().ToLowerInvariant() + (prefix == PREFIX.MISC ? id : id - 1);
    }

    public int GetID()
    {
        return id;
    }

    public void SetQuant(int quant)
    {
        quantLbl.text = quant.ToString();
    }
}
