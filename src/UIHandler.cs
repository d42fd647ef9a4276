/*
 * Holds the run's score, gold and breakup counters and mirrors score and gold to the left-screen
 * texts every frame. It also opens the gameplay dialog through ShowDialog. Score rises by one
 * every 0.15 s while both runners have started.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour {
    public static UIHandler ins;

    Text score;
    Text Gold;

    float nxtInc = 0f;
    public int SCOcounter;
    public int goldcounter;
    public int Brkpcounter;
    public int DialogNo;
    public GameObject DialogPanel;

    //leftScreen
    public Text scoreLeft;
    public Text GoldLeft;
    void Start ()
    {
        ins = this;
        SCOcounter = 0;
        goldcounter = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    /// <summary>
    /// What a gameplay button calls: GamePlayDialog reads DialogNo when its panel opens.
    /// </summary>
    public void ShowDialog(int no)
    {
        DialogNo = no;
        DialogPanel.SetActive(true);
    }
	
	// Update is called once per frame
	void Update ()
    {
        scoreLeft.text = SCOcounter + "";
        GoldLeft.text = goldcounter + "";

        if(Time.time>nxtInc)
        {
            if(ClarieController.ins.ClarieStartRunning && EltevelController.ins.LuiStartRunning)
            {
                // Because this is an OR, scoring continues until both die flags are true, so one
                // surviving runner keeps it going, at about 6 to 7 points per second.
                if(ClarieController.ins.anim.GetBool("ClarieDie")==false
                    ||
                    EltevelController.ins.anim.GetBool("LuiDie")==false)
                {
                    SCOcounter++;
                }
            }
            // The next tick is scheduled even when no point is added.
            nxtInc = 0.15f + Time.time;
        }
    }
}
