using UnityEngine;

/// <summary>
/// Main menu; DialogHandler reads DialogNo when its panel opens.
/// </summary>
public class mainScene : MonoBehaviour
{
    public static mainScene ins;
    public int DialogNo;
    public GameObject DialogPanel;

    void Start()
    {
        ins = this;
    }

    public void ShowDialog(int no)
    {
        DialogNo = no;
        DialogPanel.SetActive(true);
    }

    public void Play()
    {
        Application.LoadLevel(1);
    }
}
