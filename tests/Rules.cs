/*
 * Checks the branches behind the flows in Jobs: refused purchases, dialog variants, input filters,
 * jump cooldowns, timed pickups, death and revive speed rules, spawner placement, sky timing and
 * login failure. It drives the game with the same Play and Levels helpers, so each outcome is read
 * after a set amount of simulated time. Coin totals are set just short of a price to reach the
 * refusal branch. Body reads a runner's Rigidbody so falling can be checked as vertical velocity
 * instead of position.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules
{
    static Rigidbody Body(Component runner) => runner.GetComponent<Rigidbody>();

    [Fact]
    public void MenuPurchase_ShortOfCoins_OffersTheCoinShop()
    {
        Levels.Start(1);
        // 2999 is one coin short of the 3000 that buys six in Jobs, so confirming must fail.
        Utility.ins.totalCoins = 2999;
        Levels.Tap("buy6");
        Levels.Tap("yes");
        Assert.Equal("You do not have enough coins.", Play.Text("DialogText"));
        Assert.True(Play.Shown("BuyCoinsButton"));
        Assert.False(Play.Shown("YesButton"));
        // On refusal the text changes, YesButton hides, BuyCoinsButton shows, and potions stay at
        // 2.
        Assert.Equal(2, Utility.ins.totalPotions);
        // Opening upgrades first lets the coin button show it closes UpgradesMenu and the dialog
        // as it opens ShopMenu.
        Levels.Tap("upgrades");
        Levels.Tap("buycoins");
        Assert.True(Play.Shown("ShopMenu"));
        Assert.False(Play.Shown("UpgradesMenu") || Play.Shown("DialogPanel"));
    }

    [Fact]
    public void GameplayPurchase_ShortOfCoins_OffersTheCoinShop()
    {
        Play.Run();
        // The same refusal from within a run; here no closes the dialog.
        Utility.ins.totalCoins = 7999;
        Levels.Tap("buy24");
        Levels.Tap("yes");
        Assert.Equal("You do not have enough coins.", Play.Text("DialogText"));
        Assert.True(Play.Shown("BuyCoinsButton") && !Play.Shown("YesButton"));
        Assert.Equal(2, Utility.ins.totalPotions);
        Levels.Tap("no");
        Assert.False(Play.Shown("DialogPanel"));
    }

    [Fact]
    public void MenuDialogs_QuitSignedInAndRate()
    {
        Levels.Start(1);
        Levels.Tap("signin");
        // Sign-in reports an existing sign-in and shows only the OK button.
        Assert.Equal("You are already Signed In.", Play.Text("DialogText"));
        Assert.True(Play.Shown("OkButton") && !Play.Shown("YesButton") && !Play.Shown("NoButton"));
        Levels.Tap("ok");
        Levels.Tap("rate");
        Assert.True(Play.Shown("RateButton") && Play.Shown("NoButton") && !Play.Shown("OkButton"));
        Levels.Tap("ratenow");
        // Rate now opens an address with the expected prefix, closes the dialog and adds one to
        // rateCounter.
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Assert.False(Play.Shown("DialogPanel"));
        Assert.Equal(1, Utility.ins.rateCounter);
        Levels.Tap("quit");
        // Quit is requested only after the yes confirmation.
        Assert.False(Application.quitRequested);
        Levels.Tap("yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EltevelJump_WaitsOutTheCooldown_AndPlaysNoSoundWithMusicOff()
    {
        Play.Run();
        // With music off, the first jump must leave the second AudioSource silent.
        Utility.ins.PlayMusic = false;
        Levels.Swipe("left", "up");
        Levels.Run(0.7f);
        Assert.Equal(0f, Levels.Lui.transform.position.y);
        Assert.False(Levels.Lui.GetComponents<AudioSource>()[1].isPlaying);
        Utility.ins.PlayMusic = true;
        // 0.7 s after the first jump, this up swipe is held rather than dropped: no lift after 0.2
        // s, lift by 0.35 s, now with sound.
        Levels.Swipe("left", "up");
        Levels.Run(0.2f);
        Assert.Equal(0f, Levels.Lui.transform.position.y);
        Levels.Run(0.15f);
        Assert.True(Levels.Lui.transform.position.y > 0);
        Assert.True(Levels.Lui.GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void EltevelSwipes_IgnoredOverUIOrWhileSlowed_AndKeptWithinThreeLanes()
    {
        Play.Run();
        // A swipe over UI and one made while timeScale is 0.5 are both ignored, leaving x at 0.
        Levels.Swipe("left", "left", overUI: true);
        Time.timeScale = 0.5f;
        Levels.Swipe("left", "left");
        Time.timeScale = 1f;
        Levels.Run(0.3f);
        Assert.Equal(0f, Levels.Lui.transform.position.x);
        Levels.Swipe("left", "left");
        Levels.Swipe("left", "left");
        Levels.Run(0.5f);
        // Two left swipes stop at -3, not -6, so he stays within the lanes -3, 0 and 3.
        Assert.Equal(-3f, Levels.Lui.transform.position.x, 2);
    }

    [Fact]
    public void DownSwipeInTheAir_Drops()
    {
        Play.Run();
        // Lifting him to y 5 puts him in the air, and a down swipe must drive vertical velocity
        // below -2 within four frames at 60 per second.
        Levels.Lui.transform.position = new Vector3(0, 5, Levels.Lui.transform.position.z);
        Levels.Swipe("left", "down");
        Levels.Run(4 / 60f);
        Assert.True(Body(Levels.Lui).velocity.y < -2f);
        Levels.Tap("up");
        Levels.Run(0.1f);
        float before = Body(Levels.Clarie).velocity.y;
        Levels.Tap("down");
        Levels.Run(4 / 60f);
        // Her down tap in mid-jump must cut her vertical velocity by more than 2 against the
        // reading taken just before it.
        Assert.True(Body(Levels.Clarie).velocity.y < before - 2f);
    }

    [Fact]
    public void Clarie_IgnoresTheLeftHalf_AndWaitsOutHerCooldown()
    {
        Play.Run();
        Levels.Swipe("left", "right");
        Levels.Run(0.3f);
        // A left-half swipe moves only Levels.Lui to x 3; she stays at 10.
        Assert.Equal(10f, Levels.Clarie.transform.position.x);
        Assert.Equal(3f, Levels.Lui.transform.position.x, 1);
        Levels.Swipe("right", "up");
        Levels.Run(0.7f);
        Levels.Swipe("right", "up");
        Levels.Run(0.1f);
        // Her second up swipe, 0.7 s after the first, must give no lift after 0.1 s but a lift by
        // 0.25 s.
        Assert.Equal(0f, Levels.Clarie.transform.position.y);
        Levels.Run(0.15f);
        Assert.True(Levels.Clarie.transform.position.y > 0);
    }

    [Fact]
    public void Magnet_EachExtraAddsFiveSeconds_ThenTheCollectorsGo()
    {
        Play.Run(3);
        Levels.Swipe("left", "right");
        Levels.Run(0.3f);
        GameObject magnet = EltevelObsgenerator.ins.PickupsPrefab[1];
        // The first magnet, 3 ahead in his lane at x 3, is collected within 0.3 s.
        Object.Instantiate(magnet, new Vector3(3, 0, Levels.Lui.transform.position.z + 3), Quaternion.identity);
        Levels.Run(0.3f);
        // nowSearch is set before the second magnet and must be false again once the collectors
        // have gone.
        EltevelObsgenerator.ins.nowSearch = true;
        Object.Instantiate(magnet, new Vector3(3, 0, Levels.Lui.transform.position.z + 20), Quaternion.identity);
        Levels.Run(14.5f);
        // About 15 s after the first pickup one collector is still on; a second later both are
        // off.
        Assert.True(Levels.Lui.coinsCollector.activeSelf);
        Levels.Run(1f);
        Assert.False(Levels.Lui.coinsCollector.activeSelf || Levels.Lui.coinsCollector2.activeSelf);
        Assert.False(EltevelObsgenerator.ins.nowSearch);
    }

    [Fact]
    public void EltevelDown_ClarieRunsOnFaster_AndEarnsGoldOnEverySecondCoin()
    {
        Play.Run();
        Levels.Tap("right");
        Levels.Run(0.3f);
        float z = Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0]).transform.position.z;
        Levels.Run(0.3f);
        Assert.True(Levels.Lui.anim.GetBool("LuiDie"));
        // He must stop 2.9 to 3.6 short of the obstacle, with the fourth AudioSource playing,
        // while her speed rises to 28.5 to 28.6.
        Assert.InRange(Levels.Lui.transform.position.z, z - 3.6f, z - 2.9f);
        Assert.True(Levels.Lui.GetComponents<AudioSource>()[3].isPlaying);
        Assert.InRange(Levels.Clarie.ClarieRunningSpeed, 28.5f, 28.6f);
        int score = UIHandler.ins.SCOcounter, gold = UIHandler.ins.goldcounter;
        for (int i = 0; i < 2; i++)
        {
            Object.Instantiate(EltevelObsgenerator.ins.CoinsPrefab[0], new Vector3(2.7f, 0, Levels.Clarie.transform.position.z + 3), Quaternion.identity);
            Levels.Run(0.2f);
        }
        // Two coins give 1 gold and 30 to 33 score, and she pulls more than 10 ahead of him.
        Assert.Equal(gold + 1, UIHandler.ins.goldcounter);
        Assert.InRange(UIHandler.ins.SCOcounter - score, 30, 33);
        Assert.True(Levels.Clarie.transform.position.z > Levels.Lui.transform.position.z + 10);
    }

    [Fact]
    public void Revive_WithFewerThanTwoPotions_FreezesOnce()
    {
        Play.Run();
        Utility.ins.totalPotions = 1;
        Levels.Swipe("left", "right");
        Levels.Run(0.3f);
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0]);
        Levels.Run(0.3f);
        Levels.Tap("clariepotion");
        // With one potion, reviving shows the shop message instead.
        Assert.Equal("Not enough Potions, Go to shop.", Play.Text("HelpText"));
        Levels.Run(1.2f);
        // Time is slowed for about 1.2 to 1.3 s and then restored to 1; a second tap does not slow
        // it again, and she stays down.
        Assert.True(Time.timeScale < 1);
        Levels.Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Levels.Tap("clariepotion");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Levels.Clarie.anim.GetBool("ClarieDie"));
    }

    [Fact]
    public void Revive_WithPotions_SpendsTwo_AndEltevelsFreeReviveSkipsAhead()
    {
        Play.Run();
        Levels.Tap("right");
        Levels.Run(0.3f);
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0]);
        Levels.Run(0.3f);
        float dead = Levels.Lui.transform.position.z;
        Levels.Tap("luirevive");
        Assert.False(Levels.Lui.anim.GetBool("LuiDie"));
        // His revive clears LuiDie and moves him 5 forward.
        Assert.Equal(dead + 5, Levels.Lui.transform.position.z, 2);
        Levels.Swipe("left", "right");
        Levels.Tap("left");
        Levels.Run(0.3f);
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0]);
        Levels.Run(0.3f);
        float before = Levels.Lui.speedBeforeDeath, z = Levels.Clarie.transform.position.z;
        Levels.Tap("clariepotion");
        // Her revive spends two potions (2 to 0), moves her 3 forward and sets his speed to
        // speedBeforeDeath + 0.25. Since the base was 2, his revive spent none.
        Assert.Equal(0, Utility.ins.totalPotions);
        Assert.False(Levels.Clarie.anim.GetBool("ClarieDie"));
        Assert.Equal(z + 3, Levels.Clarie.transform.position.z);
        Assert.Equal(before + 0.25f, Levels.Lui.LuiRunningSpeed, 3);
    }

    [Fact]
    public void Revive_ClarieFirst_WhileEltevelIsDown_SetsHimBelowHisSpeedBeforeTheBoost()
    {
        Play.Run();
        Levels.Run(0.5f);
        float speed = Levels.Lui.LuiRunningSpeed;
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0], 4);
        Levels.Run(0.5f);
        Assert.True(Levels.Lui.anim.GetBool("LuiDie") && Levels.Clarie.anim.GetBool("ClarieDie"));
        Levels.Tap("clarierevive");
        Levels.Tap("luirevive");
        // With both down, reviving her first and then him leaves his speed 1.45 to 1.5 below the
        // earlier reading.
        Assert.InRange(Levels.Lui.LuiRunningSpeed, speed - 1.5f, speed - 1.45f);
        float z = Levels.Lui.transform.position.z;
        Levels.Run(0.5f);
        // Covering more than 10 in half a second shows he is running again.
        Assert.True(Levels.Lui.transform.position.z > z + 10);
    }

    [Fact]
    public void SpeedRamp_StopsWhileDown()
    {
        Play.Run();
        Levels.Tap("right");
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0]);
        Levels.Run(0.3f);
        float speed = Levels.Lui.LuiRunningSpeed, anim = Levels.Lui.anim.speed;
        Levels.Run(2.5f);
        // While he is down, the running speed and the animator speed stay fixed for 2.5 s.
        Assert.Equal(speed, Levels.Lui.LuiRunningSpeed);
        Assert.Equal(anim, Levels.Lui.anim.speed);
    }

    [Fact]
    public void Spawner_PutsTheFirstPiece100Closer()
    {
        Play.Run();
        float z = Levels.Lui.transform.position.z;
        // At the start a tagged ground piece must lie 50 ahead, within 1, and nothing tagged
        // beyond 60.
        Assert.Contains(Engine.Objects, g => g.tag != "Untagged" && g.transform.position.y == 0 && System.Math.Abs(g.transform.position.z - z - 50) < 1);
        Assert.DoesNotContain(Engine.Objects, g => g.tag != "Untagged" && g.transform.position.z > z + 60);
    }

    [Fact]
    public void Sky_DayDimsAfter15Seconds()
    {
        Play.Run(1);
        Color start = Levels.Sky.backgroundColor;
        Levels.Run(14.9f);
        // Play.Run(1) starts in day, and the colour must stay unchanged for 14.9 s.
        Assert.Equal(start, Levels.Sky.backgroundColor);
        Levels.Run(3f);
        // Within 3 more seconds the blue drops by at least 0.1 but stays at 0.5 or above.
        Assert.InRange(Levels.Sky.backgroundColor.b, 0.5f, start.b - 0.1f);
    }

    [Fact]
    public void Sky_Prob9RainsHalfAMinuteOrMore_NightRainsAgainAfter85Seconds()
    {
        Play.Run(4);
        // Play.Run(4) starts with rain that lasts past 29.5 s and is gone by 60 s.
        Assert.True(Play.Shown("Rain"));
        Levels.Run(29.5f);
        Assert.True(Play.Shown("Rain"));
        Levels.Run(30.5f);
        Assert.False(Play.Shown("Rain"));
        Play.Run(2);
        // Night also starts with rain: it is off by 84 s and back by 85.5 s.
        Assert.True(Play.Shown("Rain"));
        Levels.Run(84f);
        Assert.False(Play.Shown("Rain"));
        Levels.Run(1.5f);
        Assert.True(Play.Shown("Rain"));
    }

    [Fact]
    public void Facebook_LoginError_ShowsTheErrorPanel()
    {
        Levels.Start(1);
        Levels.Tap("fblogout");
        // FB.NextLoginError makes the next login fail, so the error panel shows and the share
        // panel stays hidden.
        FB.NextLoginError = "access denied";
        Levels.Tap("fblogin");
        Assert.False(FB.IsLoggedIn);
        Assert.True(Play.Shown("ShareErrorPanel"));
        Assert.False(Play.Shown("SharePanel"));
    }
}
