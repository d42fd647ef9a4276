/*
 * Runs the game-over tally. On start it adds the run's gold to Utility.ins.totalCoins and copies
 * the score, gold and breakup counts from UIHandler.ins. After a 0.18 s delay, Update counts the
 * displayed score and gold upward each frame toward those totals.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GGameOver : MonoBehaviour
{
    public bool nowAdd;
    public Text Score;
    public Text Gold;
    public Text potion;
    public Text Brkups;

    int distance;
    int counterScore;
    int Cs;
    int counterGold;
    int Cg;
    int brkCntr;
    float timer = 0f;
    bool EoO;
    bool GoldEoO;
    // Use this for initialization
    void Start()
    {

        Utility.ins.totalCoins = UIHandler.ins.goldcounter + Utility.ins.totalCoins;
        StartCoroutine(adScore());
        counterScore = 0;
        counterGold = 0;
        Cg = UIHandler.ins.goldcounter;
        Cs = UIHandler.ins.SCOcounter;
        brkCntr = UIHandler.ins.Brkpcounter;
        // Odd and even totals choose different step sizes below: score steps by 300 or 301, gold
        // by 22 or 23.
        if (Cg % 2 == 0)
        {
            GoldEoO = true;
        }
        else
        {
            GoldEoO = false;
        }
        if(Cs%2==0)
        {
            EoO = true;
        }
        else
        {
            EoO = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(nowAdd)
        {
            // Steps can overshoot and are clamped back one frame later. Example: a score of 1000
            // (even) shows 300, 600, 900, 1200, then 1000; a total of 0 stays at 0.
            if (counterScore < Cs)
            {
                if (EoO)
                {
                    counterScore = counterScore + 300;
                }
                else
                {
                    counterScore = counterScore + 301;
                }
            }
            else if (counterScore > Cs)
            {
                counterScore = Cs;
            }

            if (counterGold < Cg)
            {
                if (GoldEoO)
                {
                    counterGold = counterGold + 22;
                }
                else
                {
                    counterGold = counterGold + 23;
                }
            }
            else if (counterGold > Cg)
            {
                counterGold = Cg;
            }
            // The potion total is shown directly, without counting up.
            potion.text = Utility.ins.totalPotions.ToString();
            Score.text = counterScore + "";
            Gold.text = counterGold + "";
            Brkups.text = brkCntr + "";
        }
    }
    IEnumerator adScore()
    {
        yield return new WaitForSeconds(0.18f);
        nowAdd = true;
    }
}
