/*
 * Drives whole game flows end to end through the Play and Levels helpers. Each test starts a run
 * with Play.Run or a menu level with Levels.Start, then feeds taps, swipes and simulated seconds.
 * It reads results back from the Utility.ins save object, the UIHandler.ins counters, the two
 * runners Levels.Lui and Levels.Clarie, and on-screen text. Time moves only through Levels.Run and
 * Levels.Frame, so every position, speed and panel check depends on the seconds advanced just
 * before it.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, each played as the example plays it.</summary>
public class Jobs
{
    [Fact]
    public void SavedProgress_QuitSavesWhatTheMenuLoads()
    {
        // A fresh run is expected to hold two potions with music on; the potion totals later in
        // this class (3, 8, 14) are built on that base of 2.
        Play.Run();
        Assert.Equal(2, Utility.ins.totalPotions);
        Assert.True(Utility.ins.PlayMusic);
        // Keeps a reference to the live save object so the test can later prove that quitting
        // replaced it rather than keeping the same instance.
        GameData before = Utility.ins;
        before.totalCoins = 1234;
        Levels.Tap("quit");
        Levels.Tap("yes");
        // One frame is advanced before reading Levels.Level, so the quit confirmation has had a
        // frame to switch to level 0.
        Levels.Frame();
        Assert.Equal(0, Levels.Level);
        // The save is expected as XML text under the UtilityData key, so the coin total appears as
        // a tagged element.
        Assert.Contains("<totalCoins>1234</totalCoins>", PlayerPrefs.GetString("UtilityData"));
        // A different instance that still holds 1234 shows the menu rebuilt the save from
        // PlayerPrefs; isfromGAmePlay marks the menu as reached from a run.
        Assert.NotSame(before, Utility.ins);
        Assert.Equal(1234, Utility.ins.totalCoins);
        Assert.True(Utility.ins.isfromGAmePlay);
    }

    [Fact]
    public void MainMenuDialog_BuysPotions()
    {
        Levels.Start(1);
        // Worked case: 3000 coins buys six potions, so 2 becomes 8 and coins drop to exactly 0.
        // The 2999-coin refusal is checked in Rules.
        Utility.ins.totalCoins = 3000;
        Levels.Tap("buy6");
        Assert.Equal("Do you really want to purchase 6 Potions ?", Play.Text("DialogText"));
        Levels.Tap("yes");
        Assert.Equal(8, Utility.ins.totalPotions);
        Assert.Equal(0, Utility.ins.totalCoins);
        // A completed purchase is expected to close the dialog with no further tap.
        Assert.False(Play.Shown("DialogPanel"));
    }

    [Fact]
    public void StartRun_BothRunAndScoreCounts()
    {
        Play.Run();
        // After one simulated second the runners must be level in z between 25 and 26.5, with
        // Levels.Clarie still in her centre lane at x 10.
        Levels.Run(1);
        Assert.InRange(Levels.Lui.transform.position.z, 25f, 26.5f);
        Assert.Equal(Levels.Lui.transform.position.z, Levels.Clarie.transform.position.z);
        Assert.Equal(10f, Levels.Clarie.transform.position.x);
        // ScoreLeft is parsed as an integer and must be 6 or 7 after that second.
        Assert.InRange(int.Parse(Play.Text("ScoreLeft")), 6, 7);
    }

    [Fact]
    public void EltevelControls_LanesJumpAndSlide()
    {
        Play.Run();
        // The first argument picks the screen half and the second the direction; one left swipe on
        // the left half moves Levels.Lui one lane to x -3.
        Levels.Swipe("left", "left");
        Levels.Run(0.5f);
        Assert.Equal(-3f, Levels.Lui.transform.position.x, 2);
        Levels.Swipe("left", "up");
        Levels.Run(0.2f);
        // 0.2 s after an up swipe he must be above y 0.3; the next full second lets the jump end
        // before the slide.
        Assert.True(Levels.Lui.transform.position.y > 0.3f);
        Levels.Run(1f);
        Levels.Swipe("left", "down");
        Levels.Run(0.2f);
        CapsuleCollider capsule = Levels.Lui.GetComponent<CapsuleCollider>();
        // The slide halves the capsule height from 2 to 1, and within a further second it is back
        // to 2.
        Assert.Equal(1f, capsule.height);
        Levels.Run(1f);
        Assert.Equal(2f, capsule.height);
    }

    [Fact]
    public void ClarieControls_LanesAndJump()
    {
        Play.Run();
        // Right-half input steers Levels.Clarie, whose centre lane is x 10; one right swipe puts
        // her at 12.7, a lane step of 2.7.
        Levels.Swipe("right", "right");
        Levels.Run(0.3f);
        Assert.Equal(12.7f, Levels.Clarie.transform.position.x, 2);
        // Taps named left and up also act on her, returning her to 10 and then lifting her into a
        // jump.
        Levels.Tap("left");
        Levels.Run(0.3f);
        Assert.Equal(10f, Levels.Clarie.transform.position.x, 2);
        Levels.Tap("up");
        Levels.Run(0.2f);
        Assert.True(Levels.Clarie.transform.position.y > 0.3f);
    }

    [Fact]
    public void Pickups_CoinPotionMagnetCouple()
    {
        Play.Run();
        Levels.Tap("right");
        Levels.Run(0.3f);
        EltevelObsgenerator spawner = EltevelObsgenerator.ins;
        // Play.Ahead places a prefab in the runner's path, and 0.3 s is enough to reach it.
        GameObject coin = Play.Ahead(spawner.CoinsPrefab[0]);
        Levels.Run(0.3f);
        Assert.Equal(1, UIHandler.ins.goldcounter);
        // A coin is expected to add 1 gold and be deactivated, not destroyed.
        Assert.False(coin.activeInHierarchy);
        int score = UIHandler.ins.SCOcounter;
        Play.Ahead(spawner.CouplePrefab[0]);
        Levels.Run(0.3f);
        // The couple piece adds 5 gold (1 to 6) and one Brkpcounter.
        Assert.Equal(6, UIHandler.ins.goldcounter);
        Assert.Equal(1, UIHandler.ins.Brkpcounter);
        Play.Ahead(spawner.PickupsPrefab[0]);
        Levels.Run(0.3f);
        // The first pickup adds one potion to the base 2; the second turns on both coin
        // collectors.
        Assert.Equal(3, Utility.ins.totalPotions);
        Play.Ahead(spawner.PickupsPrefab[1]);
        Levels.Run(0.3f);
        Assert.True(Levels.Lui.coinsCollector.activeSelf && Levels.Lui.coinsCollector2.activeSelf);
        // The score gained since the coin, running time included, must be 135 to 142.
        Assert.InRange(UIHandler.ins.SCOcounter - score, 135, 142);
    }

    [Fact]
    public void Death_ClarieDownEltevelBoostsAndTheDogComes()
    {
        Play.Run();
        // Left-half right swipe moves Levels.Lui to x 3, so the obstacle below is meant for
        // Levels.Clarie.
        Levels.Swipe("left", "right");
        Levels.Run(0.5f);
        float speed = Levels.Lui.LuiRunningSpeed;
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0], 4);
        Levels.Run(0.3f);
        Assert.True(Levels.Clarie.anim.GetBool("ClarieDie"));
        // speedBeforeDeath must hold the speed at impact, within 0.05 of the earlier reading, and
        // the running speed must sit 3.5 to 3.6 above it.
        Assert.InRange(Levels.Lui.LuiRunningSpeed - Levels.Lui.speedBeforeDeath, 3.5f, 3.6f);
        Assert.InRange(Levels.Lui.speedBeforeDeath, speed, speed + 0.05f);
        Levels.Run(2.1f);
        // By 2.1 s the inset camera, extra patch and barking dog are shown, with the dog's Run
        // flag set; 2.5 s later the dog is gone and the Help reminder is up.
        Assert.True(Play.Shown("InsetCamera") && Play.Shown("ExtraPatch") && Play.Shown("BarkingDog"));
        Assert.True(Levels.Clarie.Dog.GetComponent<Animator>().GetBool("Run"));
        Levels.Run(2.5f);
        Assert.False(Play.Shown("BarkingDog"));
        Assert.True(Play.Shown("HelpReminder"));
        Assert.Equal("Help !!!", Play.Text("HelpText"));
    }

    [Fact]
    public void Revive_ClarieRunsAgainAndEltevelSlowsBack()
    {
        Play.Run();
        Levels.Swipe("left", "right");
        Levels.Run(0.5f);
        float speed = Levels.Lui.LuiRunningSpeed;
        Play.Ahead(EltevelObsgenerator.ins.ObstaclesPrefab[0], 4);
        Levels.Run(0.5f);
        Levels.Tap("clarierevive");
        Assert.False(Levels.Clarie.anim.GetBool("ClarieDie"));
        // Reviving clears ClarieDie at once and sets his speed 1.45 to 1.5 below the reading
        // before the crash, so the boost is taken back; half a second later the two run level in z
        // again.
        Assert.InRange(Levels.Lui.LuiRunningSpeed, speed - 1.5f, speed - 1.45f);
        Levels.Run(0.5f);
        Assert.Equal(Levels.Lui.transform.position.z, Levels.Clarie.transform.position.z);
    }

    [Fact]
    public void SpeedRamp_RisesWhileAlive()
    {
        Play.Run();
        Levels.Run(2.1f);
        // After 2.1 s alive the speed must be 25.15 to 25.2 and the animator speed 1.01 to three
        // decimals, so both rise with survival time.
        Assert.InRange(Levels.Lui.LuiRunningSpeed, 25.15f, 25.2f);
        Assert.Equal(1.01f, Levels.Lui.anim.speed, 3);
    }

    [Fact]
    public void EndlessTrack_SpawnsAheadAndMovesPatches()
    {
        Play.Run();
        Levels.Swipe("right", "right");
        Levels.Run(1f);
        // Within a second, active tagged pieces must stand on the ground more than 20 ahead of the
        // runner.
        Assert.Contains(Engine.Objects, g => g.tag != "Untagged" && g.activeInHierarchy && g.transform.position.y == 0
            && g.transform.position.z > Levels.Lui.transform.position.z + 20);
        Levels.Run(9f);
        Assert.True(Levels.Lui.transform.position.z > 239);
        // After ten seconds the runner passes z 239, the Sky camera stays within 0.5 behind, and
        // the two city patches have moved to 702 and 234.
        Assert.InRange(Levels.Lui.transform.position.z - Levels.Sky.transform.position.z, 0f, 0.5f);
        Assert.Equal(702f, InfiniteCity.ins.childone.transform.position.z);
        Assert.Equal(234f, InfiniteCity.ins.childtwo.transform.position.z);
    }

    [Fact]
    public void Pools_HandOutEachPieceOnce()
    {
        // Both pools are reset before the run so the draws below start from known contents.
        CoinsFactory.coinsInstance.resetCoinsFactory();
        ObstaclesFactory.obstacleInstance.resetObstaclesFactory();
        Play.Run();
        GameObject[] coins = Enumerable.Range(0, 3).Select(i => CoinsFactory.coinsInstance.getCoins()).ToArray();
        Assert.All(coins, c => Assert.True(c.activeSelf));
        // Three draws must give three active coins with three different tags.
        Assert.Equal(3, coins.Select(c => c.tag).Distinct().Count());
        Assert.NotNull(ObstaclesFactory.obstacleInstance.getObstacles());
        Assert.NotNull(ObstaclesFactory.obstacleInstance.getObstacles());
        // A fuller pool still draws within what is left, so every piece comes out once, then null.
        CoinsFactory.coinsInstance.max_Coins = ObstaclesFactory.obstacleInstance.max_Obstacles = 10;
        for (int i = 0; i < 10; i++)
        {
            CoinsFactory.coinsInstance.setCoins(new GameObject("coin" + i));
            ObstaclesFactory.obstacleInstance.setObstacles(new GameObject("obstacle" + i));
        }
        Assert.Equal(10, Enumerable.Range(0, 10).Select(i => CoinsFactory.coinsInstance.getCoins().name).Distinct().Count());
        Assert.Equal(10, Enumerable.Range(0, 10).Select(i => ObstaclesFactory.obstacleInstance.getObstacles().name).Distinct().Count());
        Assert.Null(CoinsFactory.coinsInstance.getCoins());
        Assert.Null(ObstaclesFactory.obstacleInstance.getObstacles());
    }

    [Fact]
    public void Sky_NightStartBrightensAtDawn()
    {
        // Play.Run(2) starts at night, so background and fog blue are both 0.
        Play.Run(2);
        Assert.Equal(0f, Levels.Sky.backgroundColor.b);
        Assert.Equal(0f, RenderSettings.fogColor.b);
        Levels.Run(30);
        Assert.InRange(Levels.Sky.backgroundColor.b, 0.1f, 0.85f);
        // After 30 s the blue must rise into 0.1 to 0.85, and the fog must match the background
        // exactly.
        Assert.Equal(Levels.Sky.backgroundColor.b, RenderSettings.fogColor.b);
    }

    [Fact]
    public void GameplayDialog_BuysPotions()
    {
        Play.Run();
        // Worked case: 5000 coins buys twelve potions, so 2 becomes 14 and coins drop to 0.
        Utility.ins.totalCoins = 5000;
        Levels.Tap("buy12");
        Assert.Equal("Do you really want to purchase 12 Potions ?", Play.Text("DialogText"));
        Levels.Tap("yes");
        Assert.Equal(14, Utility.ins.totalPotions);
        Assert.Equal(0, Utility.ins.totalCoins);
        Assert.False(Play.Shown("DialogPanel"));
    }

    [Fact]
    public void GameOver_AddsGoldOnceAndCountsUp()
    {
        Play.Run();
        Utility.ins.totalCoins = 100;
        UIHandler.ins.SCOcounter = 1001;
        UIHandler.ins.goldcounter = 45;
        UIHandler.ins.Brkpcounter = 3;
        // Game over is triggered twice, with the panel hidden between, so gold is banked once: 100
        // + 45 = 145, not 190.
        Levels.Tap("gameover");
        Levels.Run(1);
        Levels.Shown["GameOverPanel"].SetActive(false);
        Levels.Tap("gameover");
        Levels.Run(0.1f);
        Assert.Equal(145, Utility.ins.totalCoins);
        Assert.Equal("1001", Play.Text("FinalScore"));
        Assert.Equal("45", Play.Text("FinalGold"));
        // Potions still reads the base 2, and each label shows its counter as plain text.
        Assert.Equal("2", Play.Text("Potions"));
        Assert.Equal("3", Play.Text("Breakups"));
    }

    [Fact]
    public void Facebook_LoginOpensSharePanel()
    {
        Levels.Start(1);
        // Logging out first gives the login a signed-out start, and FB must already be initialised
        // afterwards.
        Levels.Tap("fblogout");
        Assert.True(FB.IsInitialized);
        Levels.Tap("fblogin");
        Assert.True(FB.IsLoggedIn);
        Assert.True(Play.Shown("SharePanel"));
        Assert.False(Play.Shown("ShareErrorPanel"));
    }

    [Fact]
    public void SmallParts()
    {
        Levels.Start(1);
        Animator dog = Engine.Objects.First(g => g.name == "MenuDog").GetComponent<Animator>();
        // The menu dog barks on start and must stop within 0.1 s.
        Assert.True(dog.GetBool("Bark"));
        Transform camera = Engine.Objects.First(g => g.name == "MenuCamera").transform;
        Levels.Run(0.1f);
        Assert.False(dog.GetBool("Bark"));
        // Both frame labels must read 59, one with the leading space and FPS prefix.
        Assert.Equal(" FPS : 59", Play.Text("FpsLabel"));
        Assert.Equal("59", Play.Text("FrameRateLabel"));
        Assert.InRange(camera.position.y, 1f, 2f);
        Assert.InRange(camera.position.z, -3.5f, -2f);
        Utility.ins.PlayMusic = false;
        // With PlayMusic off, PlayAudio must leave the dog's AudioSource silent.
        dog.GetComponent<DogControler>().PlayAudio();
        Assert.False(dog.GetComponent<AudioSource>().isPlaying);
        Levels.Tap("play");
        Levels.Frame();
        Assert.Contains(Engine.Objects, g => g.name == "Music");
        // After play and one frame, exactly one of the two environments exists, and Levels.Lui
        // wears a material from bodyMats.
        Assert.Equal(1, Engine.Objects.Count(g => g.name == "CityEnvironment" || g.name == "ParkEnvironment"));
        Assert.Contains(Levels.Lui.bodyPlayer.material, Levels.Lui.bodyMats);
    }
}
