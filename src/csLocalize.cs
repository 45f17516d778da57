/*
 * Sets the attached `UILabel` to the localized string for `id` once, in `Awake`.
 */
using UnityEngine;

public class csLocalize : MonoBehaviour
{
    public StringUID id;

    private void Awake()
    {
        UILabel lbl = GetComponent<UILabel>();
        lbl.text = Linguist.Inst.GetString(id);
    }
}
