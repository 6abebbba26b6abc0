// Tests of the game's round as a user plays it: start, pages and popups, a round's taps, game over,
// score, rank and sound, and the branches they rest on (speed, dropped taps, time reward, Endless).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = GameModeManager.GameMode;

public class RoundTests
{
    // From a fresh start: the mode set, the game page, Play, and the start animation over (stage idle).
    static void Round(Mode mode = Mode.S30Mode)
    {
        UnityEngine.Random.InitState(7);
        Play.Start();
        GameModeManager.Instance.mode = mode;
        Play.Do("click StartButton", "wait 1", "click PlayButton", "wait 2");
    }

    // The segment a tap acts on (StageManager's prevPhase[1]) and the taps that hit or miss it.
    static StagePhase Current => ((StagePhase[])typeof(StageManager)
        .GetField("prevPhase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(StageManager.Instance))[1];
    static string Kind => Current.GetComponent<Image>().sprite.name;
    static string Hit => Kind == "Target" ? "click ShotButton" : "click EvadeButton";
    static string Miss => Kind == "Target" ? "click EvadeButton" : "click ShotButton";

    static float Value(ScoreType type) => ScoreManager.Instance.Value(type);
    static float Speed => StageManager.Instance.MoveSpeed;
    static string TimeLeft(float limit) => string.Format("Time {0:0.0}", limit - Value(ScoreType.Time));

    static void Wait(float seconds) => Play.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 800 && !done(); i++) Play.Do("wait 0.05");
        Assert.True(done());
    }

    [Fact]
    public void Start_LoadsScenes_ShowsTitle_WakesGoodAdOnce_ShowsBanner()
    {
        Play.Start();
        foreach (var scene in new[] { "Title", "Game", "Select", "Gacha", "AdsAndNCMB" }) Assert.True(Play.Shown(scene), scene);
        Assert.True(Play.Shown("TitlePage"));
        Assert.Equal("Coin 0", Play.Text("CoinText"));
        Assert.False(Play.Shown("GamePage"));
        var android = Engine.Lines.Where(l => l.StartsWith("[android]")).ToArray();
        Assert.Equal(2, android.Length);
        Assert.EndsWith(".registerEvent", android[0]);
        Assert.EndsWith(".showGoodAdWithSimpleCallBack", android[1]);
        Assert.Equal(1, Play.Printed("[ad] banner 0 shown"));
        Assert.Equal("clicked StartButton", Play.Do("click StartButton"));
    }

    [Fact]
    public void PageButtonFadesOnePageOutAndTheNextIn_PopupOpensAndCloses()
    {
        Play.Start();
        Play.Do("click StartButton", "wait 0.1");
        Assert.True(Play.Shown("TitlePage"));
        Assert.False(Play.Shown("GamePage"));
        Assert.Equal("can't click StartButton: not interactable", Play.Do("click StartButton"));
        Play.Do("wait 0.3");
        Assert.False(Play.Shown("TitlePage"));
        Assert.True(Play.Shown("GamePage"));
        Assert.False(Play.Shown("ModeSelectPopup"));
        Play.Do("wait 0.6");
        Assert.True(Play.Shown("ModeSelectPopup"));
        Play.Do("click PlayButton", "wait 0.1");
        Assert.True(Play.Shown("ModeSelectPopup"));
        Play.Do("wait 0.3");
        Assert.False(Play.Shown("ModeSelectPopup"));
        Assert.True(Play.Shown("GamePage"));
    }

    [Fact]
    public void Round_StartsAfterItsAnimation_HitScoresAndMovesOn_TapInMoveSpeedsUp_MissCosts_InputBlocked()
    {
        UnityEngine.Random.InitState(7);
        Play.Start();
        Play.Do("click StartButton", "wait 1", "click PlayButton", "wait 0.5");
        Assert.True(Play.Shown("StartAnime"));
        Assert.Equal(0, Play.Printed("[sound] play BGM1"));
        Assert.Equal("Time 30.0", Play.Text("TimeText"));
        Play.Do("wait 1.5");
        Assert.False(Play.Shown("StartAnime"));
        Assert.Equal(1, Play.Printed("[sound] play BGM1"));
        Assert.NotEqual("Time 30.0", Play.Text("TimeText"));

        for (int i = 0; i < 20 && Kind != "Target"; i++) Play.Do("click EvadeButton", "wait 1");
        var target = Current;
        float score = Value(ScoreType.Score), combo = Value(ScoreType.Combo);
        Assert.Equal("clicked ShotButton", Play.Do("click ShotButton"));
        Assert.Equal("Score " + (score + 2), Play.Text("ScoreText"));
        Assert.Equal("Combo " + (combo + 1), Play.Text("ComboText"));
        Assert.NotSame(target, Current);
        Assert.Equal(1f, Speed);
        Assert.StartsWith("clicked", Play.Do(Hit)); // while the stage moves: faster, and queued
        Assert.Equal(1.5f, Speed);
        Assert.Equal("can't click ShotButton: not interactable", Play.Do("click ShotButton"));

        Play.Do("wait 1");
        Assert.Equal("Miss 0", Play.Text("MissText"));
        Play.Do(Miss);
        Assert.Equal("Miss 1", Play.Text("MissText"));
        Assert.Equal("Combo 0", Play.Text("ComboText"));
        Assert.EndsWith(": not interactable", Play.Do(Hit));
        Play.Do("wait 0.5");
        Assert.StartsWith("clicked", Play.Do(Hit));
    }

    [Fact]
    public void TimeUp_PlaysTimeupAnime_ShowsResult_AddsScoreToCoins_ReportsGameOver()
    {
        Round();
        Play.Do(Hit);
        float score = Value(ScoreType.Score);
        Assert.True(score > 0);
        Wait(29 - Value(ScoreType.Time)); // a second before the time's up (a Rock gives 2 s more)
        Assert.False(Play.Shown("TimeupAnime"));
        Play.Do("wait 0.9");
        Assert.StartsWith("clicked", Play.Do(Miss)); // its reaction ends after the time-up
        Play.Do("wait 0.6");
        Assert.True(Play.Shown("TimeupAnime"));
        Assert.False(Play.Shown("ResultPopup"));
        Assert.Equal("can't click ShotButton: not interactable", Play.Do("click ShotButton"));
        Assert.Equal(0, Play.Printed("[analytics] GameOver"));
        Until(() => Play.Shown("ResultPopup"));
        Assert.False(Play.Shown("TimeupAnime"));
        Assert.Equal("Score " + score, Play.Text("ResultScoreText"));
        Assert.Equal("Coin " + score, Play.Text("ResultCoinText")); // before any movie-ad reward
        Assert.Equal(new[] { "[analytics] GameOver mode=S30Mode, score=" + score },
            Engine.Lines.Where(l => l.StartsWith("[analytics] GameOver")).ToArray());

        Play.Do("wait 2");
        var coins = Play.Text("ResultCoinText");
        Play.Do("click BackButton", "wait 1");
        Assert.False(Play.Shown("ResultPopup"));
        Assert.False(Play.Shown("GamePage"));
        Assert.Equal(coins, Play.Text("CoinText"));
    }

    [Fact]
    public void ScoreIsShotPlusMaxCombo_RecordKeptForTheMode_TimeTextShowsTimeLeft()
    {
        Round(Mode.S60Mode);
        int shots = 0;
        foreach (var hit in new[] { true, true, false, true })
        {
            if (hit && Kind == "Target") shots++;
            Play.Do(hit ? Hit : Miss, "wait 1");
        }
        Assert.Equal("Combo 1", Play.Text("ComboText"));
        Assert.Equal("Score " + (shots + 2), Play.Text("ScoreText"));
        var records = ScoreRecordManager.Instance;
        Assert.Equal(shots + 2, records.Value(Mode.S60Mode, ScoreRecordType.ScoreRecord));
        Assert.Equal(2, records.Value(Mode.S60Mode, ScoreRecordType.ComboRecord));
        Assert.Equal(0, records.Value(Mode.S30Mode, ScoreRecordType.ScoreRecord));
        Assert.Equal(TimeLeft(60), Play.Text("TimeText"));
    }

    [Fact]
    public void RankByScoreAndMode_ShownAfterTheRound_MessageLetterByLetter()
    {
        Round(Mode.S15Mode);
        for (int i = 0; i < 20 && Value(ScoreType.Score) <= 5; i++) Play.Do(Hit, "wait 0.6");
        Assert.True(Value(ScoreType.Score) <= 10); // Beginner in S30Mode, Shooter in S15Mode
        Until(() => Play.Shown("ResultPopup"));
        Play.Do("wait 0.6");
        Assert.Equal("Shooter", Play.Text("RankNameText"));
        var message = Play.Text("RankMessageText");
        Assert.Contains("<color=#ffffff00>", message);
        Assert.NotEqual("Nice shooting", message);
        Play.Do("wait 2");
        Assert.Equal("Nice shooting", Play.Text("RankMessageText"));
    }

    [Fact]
    public void Sound_BgmPlaysWithTheRoundAndStopsAtItsEnd_SeOnButtonsAndResult()
    {
        Round();
        Play.Do("click ShotButton", "wait 1", "click EvadeButton");
        Until(() => Play.Shown("ResultPopup"));
        Assert.Equal(new[] { "play BGM1", "one shot Shot", "one shot Evade", "stop BGM1", "one shot ShowResult" },
            Engine.Lines.Where(l => l.StartsWith("[sound] ")).Select(l => l.Substring(8)).ToArray());
    }

    [Fact]
    public void MissSlowsTheScrollAndDropsQueuedTaps()
    {
        Round();
        Play.Do(Hit);
        var missed = Current;
        Play.Do(Miss); // while the stage moves: faster, and queued
        Assert.Equal(1.5f, Speed);
        Until(() => Play.Text("MissText") == "Miss 1");
        var score = Play.Text("ScoreText");
        Assert.StartsWith("clicked", Play.Do(Hit)); // taken while the miss resolves, then dropped
        Play.Do("wait 1");
        Assert.Equal(1f, Speed);
        Assert.Equal(score, Play.Text("ScoreText"));
        Assert.Equal("Combo 0", Play.Text("ComboText"));
        Assert.Same(missed, Current);
    }

    [Fact]
    public void SpeedStaysBetweenBaseAndMax()
    {
        Round();
        float top = 0;
        for (int i = 0; i < 20; i++)
        {
            Play.Do(Hit);
            top = Math.Max(top, Speed);
            Play.Do("wait 0.1");
        }
        Assert.Equal(StageManager.Instance.PhaseAnimeSpeedMax, top);
        float low = top;
        for (int i = 0; i < 8; i++)
        {
            Play.Do("wait 0.5", Miss);
            low = Math.Min(low, Speed);
        }
        Assert.Equal(StageManager.Instance.PhaseAnimeSpeed, low);
    }

    [Fact]
    public void EvadingARockGivesTwoSecondsMore()
    {
        Round();
        for (int i = 0; i < 20 && Kind != "Rock"; i++) Play.Do(Hit, "wait 0.6");
        float before = Value(ScoreType.Time);
        Assert.Equal("clicked EvadeButton", Play.Do("click EvadeButton"));
        Assert.Equal(string.Format("Time {0:0.0}", 32 - before), Play.Text("TimeText"));
        Wait(31 - before);
        Assert.False(Play.Shown("TimeupAnime"));
        Play.Do("wait 1.5");
        Assert.True(Play.Shown("TimeupAnime"));
    }

    [Fact]
    public void Endless_ShowsInfinity_EndsOnTheThirdMiss()
    {
        Round(Mode.EndlessMode);
        Assert.Equal("Time ∞", Play.Text("TimeText"));
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(Play.Shown("TimeupAnime"));
            Play.Do(Miss, "wait 0.5");
            Assert.Equal("Miss " + i, Play.Text("MissText"));
            if (i < 3) Play.Do(Hit, "wait 1"); // a segment costs one miss at most
        }
        Assert.True(Play.Shown("TimeupAnime"));
        // Not checked: input should stay blocked through the time-up, but the miss's own end
        // (StageManager.ActionCroutine) lets it back in (see the report).
        Until(() => Play.Shown("ResultPopup"));
        Assert.Equal(1, Play.Printed("[analytics] GameOver mode=EndlessMode, score="));
    }
}
