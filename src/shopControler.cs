using UnityEngine;

/// <summary>
/// Shop; the purchase dialogs read ItemNo, 1 to 3 for 6, 12 or 24 potions.
/// </summary>
public class shopControler : MonoBehaviour
{
    public static shopControler ins;
    public int ItemNo;

    void Start()
    {
        ins = this;
    }

    public void SelectItem(int no)
    {
        ItemNo = no;
    }
}
