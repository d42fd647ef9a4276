/*
 * Configures a shared confirm panel on the main menu each time it is enabled, reading
 * mainScene.ins.DialogNo and, for purchases, shopControler.ins.ItemNo to choose the text and the
 * visible buttons. OnEnable records in YesorNo what Yes will do, and YesActions acts on it, so
 * DialogNo must be set before the panel is activated. Purchases move value from
 * Utility.ins.totalCoins to totalPotions; the other handlers close the panel, switch to the shop
 * or open the rating page.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogHandler : MonoBehaviour {

    public Text dialogText;
    /// <summary>
    /// 1 means Yes quits the app, 2 means Yes buys potions; only OnEnable assigns it.
    /// </summary>
    int YesorNo;
    public GameObject buycoinsButn;
    public GameObject YesButn;
    public GameObject OkButn;
    public GameObject NoButn;
    public GameObject rateBtn;

    public GameObject ShopMenu;
    public GameObject UpgradesMenu;
    private void OnEnable()
    {
        if (mainScene.ins.DialogNo == 1)
        {
            OkButn.SetActive(false);
            buycoinsButn.SetActive(false);
                rateBtn.SetActive(false);
            YesButn.SetActive(true);
            NoButn.SetActive(true);
            dialogText.text = "Are you sure you want to Quit the game?";
            YesorNo=1;
        }
        else if (mainScene.ins.DialogNo == 3)
        {
            dialogText.text = "You are already Signed In.";
            OkButn.SetActive(true);
                rateBtn.SetActive(false);
            buycoinsButn.SetActive(false);
            YesButn.SetActive(false);
            NoButn.SetActive(false);
        } else if (mainScene.ins.DialogNo == 2)
        {
            OkButn.SetActive(false);
            buycoinsButn.SetActive(false);
            YesButn.SetActive(true);
            NoButn.SetActive(true);
                rateBtn.SetActive(false);
            YesorNo = 2;
            // ItemNo 1, 2 and 3 are packs of 6, 12 and 24 potions; any other value leaves the
            // previous text in place.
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
        else if(mainScene.ins.DialogNo==4)
        {
            dialogText.text = "Rate Us with 5 stars to get better experience in future.";
            OkButn.SetActive(false);
            buycoinsButn.SetActive(false);
            YesButn.SetActive(false);
            rateBtn.SetActive(true);
            NoButn.SetActive(true);
        }
    }



    /// <summary>
    /// Opens the store listing through a market URI, hides the object two levels above the rate
    /// button in the hierarchy, and increments Utility.ins.rateCounter.
    /// </summary>
    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.singles.avenge.boyfriend.girlfriend.dating.couple.smasher.breakup.master.google.run");
        rateBtn.transform.parent.gameObject.transform.parent.gameObject.SetActive(false);
        Utility.ins.rateCounter++;
    }


    /// <summary>
    /// Prices are checked before deducting: ItemNo 1 costs 3000, 2 costs 5000, 3 costs 8000.
    /// Example: with 4000 coins, item 1 leaves 1000 coins, adds 6 potions and closes the panel,
    /// while item 2 fails the check and spends nothing.
    /// </summary>
    public void YesActions()
    {
        if (YesorNo == 1)
        {
            Application.Quit();
        }
        else if (YesorNo == 2)
        {
            if (shopControler.ins.ItemNo == 1)
            {
                if (Utility.ins.totalCoins >= 3000)
                {
                    Utility.ins.totalCoins = Utility.ins.totalCoins - 3000;
                    Utility.ins.totalPotions = Utility.ins.totalPotions += 6;
                    print("idr 3");
                    gameObject.SetActive(false);
                }
                else
                {
                    // The panel stays open: Yes is hidden and the buy-coins button is shown with
                    // the shortage message.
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

    public void BuyCoinsToSHop()
    {
        ShopMenu.SetActive(true);
        UpgradesMenu.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only deactivates the panel; the next activation rebuilds the text and buttons in OnEnable.
    /// </summary>
    public void NoActions()
    {
        gameObject.SetActive(false);
    }
    }
