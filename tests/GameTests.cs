/*
 * Drives the game end to end through Host. Run launches the program with a script of command
 * lines, Do feeds one more line to the running game, and Find looks objects up by path. The
 * commands used here are click, key, wait, show and send. The constructor resets static state so
 * one test's leftovers cannot reach the next, and it routes Console into a buffer that Log drains,
 * so a log check sees only output written since the previous drain. Calling Start again inside a
 * test relaunches the program but keeps PlayerPrefs, which is how the tests check what is
 * remembered.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Water;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the program does, from cleared PlayerPrefs, and types a player's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Ends in a newline so it can be joined in front of other commands into one script.
    /// </summary>
    const string StartButton = "click Canvas/Menu/StartButton\n";
    // One stage that follows the runs of props (centre, right, centre, left), then back to the centre.
    const string AfterRight = "wait 1.1\nkey LeftArrow\nwait 1\nkey LeftArrow\nwait 1\nkey RightArrow\nwait 1.15\n";
    /// <summary>
    /// The first test below types the same timing in pieces: "wait 1", then "wait 0.6" and
    /// RightArrow, then AfterRight. Since 1 + 0.6 = 1.6, that matches one FollowStage.
    /// </summary>
    const string FollowStage = "wait 1.6\nkey RightArrow\n" + AfterRight;
    static readonly Color Completed = new Color(0.2f, 0.8f, 0.2f);
    /// <summary>
    /// Holds everything written to Console once the constructor redirects it; Log reads it and
    /// empties it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        // A new program has no UICommunicator kept from an earlier scene.
        UICommunicator.instance = null;
        // Some tests leave the time scale at 0 (the customer-service tip sets it), so it is set
        // back here.
        Time.timeScale = 1;
        // With 1 the customer-service widget is shown; a test sets 0 and relaunches to see it
        // hidden.
        Host.KFButton = 1;
        Host.Scenes = Scenes.All;
        Console.SetOut(output);
    }

    /// <summary>
    /// Launches a fresh program that runs the given script and returns the output it logged. Saved
    /// PlayerPrefs stay from earlier launches in the same test.
    /// </summary>
    string Start(string commands = "")
    {
        Host.Run(new StringReader(commands));
        return Log();
    }

    /// <summary>
    /// Sends lines to the game that is already running, without relaunching it. Empty pieces are
    /// dropped, so a trailing newline in the constants adds no blank command.
    /// </summary>
    string Type(string commands)
    {
        foreach (string line in commands.Split('\n', StringSplitOptions.RemoveEmptyEntries)) Host.Do(line);
        return Log();
    }

    string Log()
    {
        // Read first, then cleared, so the next call returns only newer output.
        string log = output.ToString();
        output.GetStringBuilder().Clear();
        return log;
    }

    static GameObject At(string path) => Host.Find(path);
    /// <summary>
    /// Uses activeInHierarchy, which is false when a parent is hidden; the Locker and Gates checks
    /// use activeSelf to test only the object's own flag.
    /// </summary>
    static bool Shown(string path) => At(path).activeInHierarchy;
    static string Text(string path) => At(path).GetComponent<TextMeshProUGUI>().text;
    static Color ColorOf(string path) => At(path).GetComponent<Image>().color;

    [Fact]
    public void LaunchBuildsTheLevelAndShowsTheSavedProgress()
    {
        PlayerPrefs.SetInt("level", 4);
        PlayerPrefs.SetInt("score", 7);
        string log = Start();
        // Three stages of sixteen props, a bonus and a counter.
        Assert.Equal(3 * 18, At("LevelGenerator").transform.Cast<Transform>().Count());
        // The next level is the saved level plus one: 4 gives 5.
        Assert.Equal(("4", "5", "7"), (Text("Canvas/Game/Level"), Text("Canvas/Game/NextLevel"), Text("Canvas/Game/Score")));
        Assert.True(Shown("Canvas/Menu"));
        Assert.False(Shown("Canvas/Game"));
        // The launch itself asks the activity to display ad 1.
        Assert.Contains("activity: DisplayAD 1", log);
    }

    [Fact]
    public void PrivacyPolicyIsReadAgreedToOnceAndDisagreeingQuits()
    {
        Start("click Canvas/PrivacyPolicy/Content/btnPrivacyPolicy");
        Assert.True(Shown("Canvas/PrivacyPolicy/PrivacyPolicy"));
        Type("click Canvas/PrivacyPolicy/btnHide_PP");
        Assert.False(Shown("Canvas/PrivacyPolicy/PrivacyPolicy"));
        Type("click Canvas/PrivacyPolicy/Content/btnAgree");
        // Relaunching with PlayerPrefs kept shows that the agreement is remembered and the panel
        // stays hidden.
        Start();
        Assert.False(Shown("Canvas/PrivacyPolicy"));

        PlayerPrefs.DeleteAll();
        // The "show" after the disagree click writes no Canvas lines, so nothing after the quit
        // ran.
        string log = Start("click Canvas/PrivacyPolicy/Content/btnDisagree\nshow");
        Assert.True(Host.Quit);
        Assert.DoesNotContain("Canvas", log);
    }

    [Fact]
    public void CustomerServiceTipPausesAndItsButtonHides()
    {
        Start("click Canvas/CustomerService/btnCustomerService");
        Assert.True(Shown("Canvas/CustomerService/imgTips_CS"));
        Assert.Equal(0, Time.timeScale);
        Type("click Canvas/CustomerService/btnHideCS");
        Assert.False(Shown("Canvas/CustomerService/imgTips_CS"));
        Assert.Equal(1, Time.timeScale);
        Type(StartButton);
        Assert.False(Shown("Canvas/CustomerService/btnCustomerService"));

        // Turning the flag off and relaunching hides the whole CustomerService group, not just its
        // button.
        Host.KFButton = 0;
        Start();
        Assert.False(Shown("Canvas/CustomerService"));
    }

    [Fact]
    public void SoundSettingsToggleTheMixerAndAreRemembered()
    {
        // Muting sets the Music channel to -80 dB and greys the button to 0.5.
        Assert.Contains("mixer: Music = -80 dB", Start("click Canvas/Menu/Music"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), ColorOf("Canvas/Menu/Music"));
        // On relaunch the saved choice is applied again: Music stays at -80 dB while Sound is
        // still 0 dB.
        string log = Start();
        Assert.Contains("mixer: Music = -80 dB", log);
        Assert.Contains("mixer: Sound = 0 dB", log);
        Assert.Contains("mixer: Music = 0 dB", Type("click Canvas/Menu/Music"));
        Assert.Equal(Color.white, ColorOf("Canvas/Menu/Music"));
    }

    [Fact]
    public void ShopSellsSkinsAtTheirPriceAndSelectsUnlockedOnes()
    {
        PlayerPrefs.SetInt("score", 10);
        Start();
        // In file order: skin_default (free, unlocked, selected when nothing is saved), skin_gold, skin_red.
        Transform[] holders = At("Canvas/Menu/Shop/Skins").transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "0", "100", "10" }, holders.Select(h => h.Find("Price").GetComponent<TextMeshProUGUI>().text));
        Assert.Equal(new[] { false, true, true }, holders.Select(h => h.Find("Locker").gameObject.activeSelf));
        // Selector is found as a child of the holder it marks, so its parent shows which skin is
        // chosen.
        Assert.NotNull(holders[0].Find("Selector"));

        // Skin 1 costs 100 but only 10 is held, so the Tip appears, the skin stays locked and the
        // score is unchanged.
        Type("click Canvas/Menu/Shop/Skins/1");
        Assert.True(Shown("Canvas/Menu/Shop/Tip"));
        Assert.True(holders[1].Find("Locker").gameObject.activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("score", 0));

        // Skin 2 costs 10, exactly the 10 held: it unlocks, the money drops to 10 - 10 = 0, and it
        // becomes the saved selection.
        Type("click Canvas/Menu/Shop/Skins/2");
        Assert.False(holders[2].Find("Locker").gameObject.activeSelf);
        Assert.Equal("0", Text("Canvas/Menu/Shop/Money"));
        Assert.Equal("skin_red", PlayerPrefs.GetString("selected_skin", ""));
        Assert.NotNull(holders[2].Find("Selector"));

        Type("click Canvas/Menu/Shop/Skins/0");
        Assert.Equal("skin_default", PlayerPrefs.GetString("selected_skin", ""));
        // playerMat is private, so it is read by reflection to check that the chosen skin's
        // texture reached the player's material.
        var playerMat = (Material)typeof(ShopManager).GetField("playerMat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ShopManager.Instance);
        Assert.Equal("skin_default", playerMat.mainTexture.name);
    }

    [Fact]
    public void FollowingTheRunsOfAStageOpensItsGates()
    {
        string log = Start(StartButton + "wait 1");
        Transform player = At("Player").transform;
        // The player grows while it collects props, and shrinks again once a counter has used
        // them.
        Assert.True(player.localScale.x > 1.1f);
        Assert.Contains("sound: bonus", log);
        Assert.Contains("sound: propsHit", log);
        Type("wait 0.6\nkey RightArrow");
        // The right run is at x = 2; the comparison is exact.
        Assert.Equal(2, player.localPosition.x);

        Type(AfterRight);
        // All 16 props of the stage are counted against the 12 required, and the score rises by
        // the same 16.
        Assert.Equal("16/12", Text("LevelGenerator/Counter/Count"));
        Assert.Equal("16", Text("Canvas/Game/Score"));
        Assert.False(At("LevelGenerator/Counter/Gates").activeSelf);
        Assert.Equal((Completed, Color.white), (ColorOf("Canvas/Game/Stage1"), ColorOf("Canvas/Game/Stage2")));
        Assert.True(player.localPosition.z > 56);
        Assert.True(player.localScale.x < 1.05f);
    }

    [Fact]
    public void TheThirdStageCompletesTheLevel()
    {
        PlayerPrefs.SetInt("score", 5);
        string log = Start(StartButton + FollowStage + FollowStage + FollowStage);
        Assert.Contains("sound: confetti", log);
        Assert.Contains("activity: DisplayAD 3", log);
        Assert.Equal("Level 1 completed!", Text("Canvas/Message/Text"));
        Assert.Equal(new Color(1, 0.8f, 0.6f), At("LevelTheme").GetComponent<LevelTheme>().trackMaterial.color);
        Assert.Equal(("2", "3"), (Text("Canvas/Game/Level"), Text("Canvas/Game/NextLevel")));
        Assert.All(new[] { "1", "2", "3" }, stage => Assert.Equal(Color.white, ColorOf("Canvas/Game/Stage" + stage)));
        // The score 53 is the starting 5 plus 3 stages × 16 props = 48.
        Assert.Equal((2, 53), (PlayerPrefs.GetInt("level", 1), PlayerPrefs.GetInt("score", 0)));
        Assert.True(Shown("Canvas/Menu/StartButton"));
        Assert.Equal("0/12", Text("LevelGenerator/Counter/Count"));
        // After the level ends, the counter and the player go back to their starting state for the
        // next level.
        Assert.Equal((Vector3.zero, Vector3.one), (At("Player").transform.localPosition, At("Player").transform.localScale));
    }

    [Fact]
    public void TooFewPropsEndTheRun()
    {
        string log = Start(StartButton + "wait 6");
        // Staying in the centre run collects only 8 of the 12 needed, so the gates stay shut and
        // the run ends.
        Assert.Equal("8/12", Text("LevelGenerator/Counter/Count"));
        Assert.Contains("activity: DisplayAD 4", log);
        Assert.Contains("sound: lost", log);
        // The activity answered ADAward "4", which must leave the panel open.
        Assert.True(Shown("Canvas/GameOver"));
        Assert.False(At("Player").GetComponent<Player>().isMoving);
    }

    [Fact]
    public void ACounterOpensAtExactlyItsRequiredCountAndNotOneShort()
    {
        Start(StartButton);
        // The required count is changed after the start but before the props reach the counter; 9
        // with 8 collected still loses.
        At("LevelGenerator/Counter").GetComponent<ScoreCounter>().requiredCount = 9;
        Type("wait 6");
        Assert.True(Shown("Canvas/GameOver"));

        Start(StartButton);
        // 8 with 8 collected opens the gates, so a count equal to the requirement is enough.
        At("LevelGenerator/Counter").GetComponent<ScoreCounter>().requiredCount = 8;
        Type("wait 6");
        Assert.False(Shown("Canvas/GameOver"));
        Assert.False(At("LevelGenerator/Counter/Gates").activeSelf);
    }

    [Fact]
    public void ReviveWatchesAnAdAndOpensTheLastCounter()
    {
        Start(StartButton + "wait 6");
        string log = Type("click Canvas/GameOver/Revive\nwait 0.5");
        Assert.Contains("activity: DisplayAD 2", log);
        // The ad answer arrives during the half-second wait, and the revive then opens the counter
        // as if it had been reached.
        Assert.Contains("ADAward-str=2", log);
        Assert.False(Shown("Canvas/GameOver"));
        Assert.False(At("LevelGenerator/Counter/Gates").activeSelf);
        Assert.Equal(Completed, ColorOf("Canvas/Game/Stage1"));
        Assert.True(At("Player").transform.localPosition.z > 56);
    }

    [Fact]
    public void RestartRebuildsAndReloadsTheSavedLevel()
    {
        PlayerPrefs.SetInt("level", 3);
        Start(StartButton + "wait 6");
        GameManager lost = GameManager.Instance;
        Type("click Canvas/GameOver/Restart");
        // A new GameManager shows the scene was rebuilt, yet the saved level 3 is loaded again
        // rather than reset.
        Assert.NotSame(lost, GameManager.Instance);
        Assert.Equal(3, PlayerPrefs.GetInt("level", 1));
        Assert.Equal("3", Text("Canvas/Game/Level"));
        Assert.False(Shown("Canvas/GameOver"));

        Type(StartButton + "wait 6");
        lost = GameManager.Instance;
        // ADAward 22 from the activity restarts the same way, unlike the answer 4 that keeps the
        // game-over panel open.
        Type("send UICommunicator ADAward 22");
        Assert.NotSame(lost, GameManager.Instance);
        Assert.Equal(3, PlayerPrefs.GetInt("level", 1));
    }

    [Fact]
    public void PauseContinueHomeAndStartAgain()
    {
        Start(StartButton + "click Canvas/Game/TopPanel/Pause");
        Transform player = At("Player").transform;
        float z = player.localPosition.z;
        Type("wait 1");
        // While paused, a second of waiting leaves the player exactly where it was.
        Assert.Equal(z, player.localPosition.z);
        Type("click Canvas/Game/TopPanel/PausePanel/Continue\nwait 1");
        Assert.True(player.localPosition.z > z);

        Type("click Canvas/Game/TopPanel/Pause\nclick Canvas/Game/TopPanel/PausePanel/Home");
        // Home leaves the game scene: the Flash screen appears and no GameManager exists until
        // Flash/Start is clicked.
        Assert.NotNull(At("Flash"));
        Assert.Null(GameManager.Instance);
        Type("click Flash/Start");
        Assert.NotNull(GameManager.Instance);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackKeyReloadsTheGameAndQuits()
    {
        string log = Start("key Escape\nshow");
        Assert.True(Host.Quit);
        Assert.Contains("activity: QuitGame", log);
        // The scene was built twice, and nothing after the quit ran.
        Assert.Equal(2, Regex.Matches(log, "ShowKFButton").Count);
        Assert.DoesNotContain("Canvas", log);
    }

    [Fact]
    public void WaterAreaGivesTheBlockWithTheWaterColour()
    {
        Start();
        // The block must carry the area's colour under "_Color".
        Assert.Equal(new Color(0.1f, 0.4f, 0.8f), At("Water").GetComponent<WaterArea>().WaterPropertyBlock.GetColor("_Color"));
    }

    [Fact]
    public void ASingletonKeepsItsFirstInstance()
    {
        Start();
        SoundManager first = SoundManager.Instance;
        // The copy brings a second SoundManager, which reports an error instead of taking over
        // Instance.
        GameObject second = UnityEngine.Object.Instantiate(first.gameObject, null);
        Assert.Contains("error: [Singleton]", Log());
        UnityEngine.Object.Destroy(second);
        // The wait lets the copy's destruction take effect before Instance is checked.
        Type("wait 0");
        Assert.Same(first, SoundManager.Instance);
    }
}
