/*
 * Gameplay counterpart of the main-menu dialog, keyed by UIHandler.ins.DialogNo, which
 * UIHandler.ShowDialog sets just before activating the panel so OnEnable sees the new value. Case
 * 1 asks to quit, and case 2 confirms a potion purchase for shopControler.ins.ItemNo; YesorNo
 * carries the choice to YesActions. Quitting here saves Utility.ins and loads scene 0 instead of
 * closing the app. Purchases use the same prices and pack sizes as the menu dialog.
 */
using UnityEngine;
using UnityEngine.UI;
public class GamePlayDialog : MonoBehaviour
{

    public Text dialogText;
    /// <summary>
    /// 1 means Yes returns to scene 0, 2 means Yes buys potions; only OnEnable assigns it.
    /// </summary>
    int YesorNo;
    public GameObject buycoinsButn;
    public GameObject YesButn;
    public GameObject OkButn;
    public GameObject NoButn;
    public GameObject ShopMenu;
    public GameObject UpgradesMenu;
    private void OnEnable()
    {
        if (UIHandler.ins.DialogNo == 1)
        {
            OkButn.SetActive(false);
            buycoinsButn.SetActive(false);
            YesButn.SetActive(true);
            NoButn.SetActive(true);
            dialogText.text = "Are you sure you want to Quit the game?";
            YesorNo = 1;
        }  
        else if (UIHandler.ins.DialogNo == 2)
        {
            OkButn.SetActive(false);
            buycoinsButn.SetActive(false);
            YesButn.SetActive(true);
            NoButn.SetActive(true);
            YesorNo = 2;
            // Any ItemNo other than 1 to 3 keeps the previous message.
            if (shopControler.ins.ItemNo == 1)
            {
                dialogText.text = "Do you really want to purchase 6 Potions ?";
            }
            else if (shopControler.ins.ItemNo == 2)
            {
                dialogText.text = "Do you really want to purchase 12 Potions ?";
            }
            else if (shopControler.ins.ItemNo == 3)
            {
                dialogText.text = "Do you really want to purchase 24 Potions ?";
            }
        }
    }



    public void YesActions()
    {
        if (YesorNo == 1)
        {
            // isfromGAmePlay is set before serializing, so the flag is part of the saved data when
            // scene 0 loads.
            Utility.ins.isfromGAmePlay = true;
            Utility.SerializeObject(Utility.ins);
            Application.LoadLevel(0);
        }
        else if (YesorNo == 2)
        {
            print("idr 1");
            if (shopControler.ins.ItemNo == 1)
            {
                print("idr 2");
                // Price check before deduction: with 2500 coins, item 1 (3000) falls to the else
                // branch and nothing is spent; with 3000 coins, it leaves 0 coins and adds 6
                // potions.
                if (Utility.ins.totalCoins >= 3000)
                {
                    Utility.ins.totalCoins = Utility.ins.totalCoins - 3000;
                    Utility.ins.totalPotions = Utility.ins.totalPotions += 6;
                    print("idr 3");
                    gameObject.SetActive(false);
                }
                else
                {
                    // The panel stays open showing the shortage, with Yes hidden and the buy-coins
                    // button shown.
                    buycoinsButn.SetActive(true);
                    YesButn.SetActive(false);
                    dialogText.text = "You do not have enough coins.";
                }
            }
            else if (shopControler.ins.ItemNo == 2)
            {
                if (Utility.ins.totalCoins >= 5000)
                {
                    Utility.ins.totalCoins = Utility.ins.totalCoins - 5000;
                    Utility.ins.totalPotions = Utility.ins.totalPotions += 12;
                    gameObject.SetActive(false);
                }
                else
                {
                    buycoinsButn.SetActive(true);
                    YesButn.SetActive(false);
                    dialogText.text = "You do not have enough coins.";
                }
            }
            else if (shopControler.ins.ItemNo == 3)
            {
                if (Utility.ins.totalCoins >= 8000)
                {
                    Utility.ins.totalCoins = Utility.ins.totalCoins - 8000;
                    Utility.ins.totalPotions = Utility.ins.totalPotions += 24;
                    gameObject.SetActive(false);
                }
                else
                {
                    buycoinsButn.SetActive(true);
                    YesButn.SetActive(false);
                    dialogText.text = "You do not have enough coins.";
                }
            }
        }
    }

    /// <summary>
    /// Leaving for the shop closes this panel, so reopening goes through OnEnable again.
    /// </summary>
    public void BuyCoinsToSHop()
    {
        ShopMenu.SetActive(true);
        UpgradesMenu.SetActive(false);
        gameObject.SetActive(false);
    }

    public void NoActions()
    {
        gameObject.SetActive(false);
    }
}
