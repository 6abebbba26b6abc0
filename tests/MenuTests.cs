// Tests of the game around its rounds as a user meets it: save and load, title, character select,
// gacha, ads after a round, share, GoodAd, and the helpers the scenes use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test begins with Play.Start or Engine.Reset before it reads any engine state.
/// </summary>
public class MenuTests
{
    // Runs each command and fails on a refused one.
    static void Do(params string[] commands)
    {
        foreach (var c in commands)
        {
            var said = Play.Do(c);
            // A reply starting with "can't" or "unknown" counts as refused, and the reply becomes
            // the assertion message, so a failure shows which command was refused and why.
            Assert.False(said.StartsWith("can't") || said.StartsWith("unknown"), said);
        }
    }

    /// <summary>
    /// The store address expected both from the review button on Android and in every share line.
    /// </summary>
    const string AndroidStore = "https://play.google.com/store/apps/details?id=com.example.sampleapp";

    /// <summary>
    /// Counts exact matches, so a check pins a whole analytics or ad line, arguments included.
    /// </summary>
    static int Lines(string line) => Engine.Lines.Count(l => l == line);
    /// <summary>
    /// Matches the line AndroidJavaClass.CallStatic prints, class and method only; arguments are
    /// never printed, so calls that differ only in arguments count together.
    /// </summary>
    static int Java(string method) => Lines("[android] com.example.quavimex.samplelib.goodADSamplePlugin." + method);
    /// <summary>
    /// Keeps print order, so comparing its result with an array also checks the order of the lines.
    /// </summary>
    static string[] All(string start) => Engine.Lines.Where(l => l.StartsWith(start)).ToArray();
    /// <summary>
    /// An object found without an Image, or an Image without a sprite, fails with a null reference
    /// rather than an assertion.
    /// </summary>
    static string Sprite(string name) => Play.Find(name).GetComponent<Image>().sprite.name;

    // A round from the title to the result popup. Seed 0 makes the first segment a Target, so a
    // Shot tap scores 2; without taps the score is 0.
    static void Round(params string[] taps)
    {
        UnityEngine.Random.InitState(0);
        Do("click StartButton", "wait 1", "click PlayButton", "wait 1.5");
        Do(taps);
        // 31 seconds of game time carries the round to its end, which the next line checks by the
        // result popup.
        Do("wait 31");
        Assert.True(Play.Shown("ResultPopup"));
    }

    /// <summary>
    /// Several checks of the review popup come right after this, on the way back to the title.
    /// </summary>
    static void BackToTitle() => Do("click BackButton", "wait 1");

    // A data folder with PlayerPrefs.json as SaveDataManager writes it.
    static string Saved(int coins, bool chara3 = false, int select = 0)
    {
        // Each call makes a new temporary folder, so each save holds only these prefs.
        var dir = Directory.CreateTempSubdirectory("game").FullName;
        // Chara1 is always unlocked and Chara2 always locked; only Chara3 is up to the caller.
        string unlock(int i, bool on) => "{\"name\":\"Chara" + i + "\",\"unlock\":" + (on ? "true}" : "false}");
        // score and unlock hold JSON text as string values, each an object wrapping an array;
        // select is a plain number. With coins 25, score is {"array":[{"type":1,"value":25}]}.
        var prefs = new JsonObject
        {
            ["score"] = "{\"array\":[{\"type\":1,\"value\":" + coins + "}]}",
            ["unlock"] = "{\"array\":[" + unlock(1, true) + "," + unlock(2, false) + "," + unlock(3, chara3) + "]}",
            ["select"] = select,
        };
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs.ToJsonString());
        return dir;
    }

    // The characters the select page lists, by their cards.
    static string[] Listed() => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<SelectCharacterButton>())
        .Select(b => b.transform.Cast<Transform>().First(t => t.name == "ImageOn").GetComponent<Image>().sprite.name).ToArray();

    /// <summary>
    /// First throws when no character has that name, so a misspelt name fails instead of reading as
    /// locked.
    /// </summary>
    static bool Unlocked(string name) => CharacterManager.Instance.charList.First(c => c.Name == name).Unlock;

    [Fact]
    public void SaveAndLoad_SurviveARestart()
    {
        var data = Saved(coins: 25);
        Play.Start(RuntimePlatform.Android, data);
        // The first GachaButton opens the gacha page from the title; the second, on that page,
        // draws.
        Do("click GachaButton", "wait 1");
        UnityEngine.Random.InitState(0); // draws Chara2
        Do("click GachaButton", "wait 2", "click CloseButton", "wait 1", "click BackButton", "wait 1");
        // "CharacterTemplate(Clone) 2" is the second card of that name, Chara2 once the draw has
        // unlocked it.
        Do("click SelectButton", "wait 1", "click CharacterTemplate(Clone) 2", "click BackButton", "wait 1");
        Round("click ShotButton");
        BackToTitle();
        // Reviewing is stored in the save, which is why no review popup comes up after the last
        // round.
        Do("click ReviewButton", "wait 1");

        Play.Start(RuntimePlatform.Android, data);
        // 25 coins less the 20 the draw costs leaves 5, so the other 2 were gained after the draw
        // and survive the restart.
        Assert.Equal("Coin 7", Play.Text("CoinText"));
        // The one-tap round's score of 2 is kept as this mode's record.
        Assert.Equal(2, ScoreRecordManager.Instance.Value(GameModeManager.GameMode.S30Mode, ScoreRecordType.ScoreRecord));
        Assert.Equal("Chara2", Sprite("CharaImage"));
        Do("click SelectButton", "wait 1");
        // Chara3 was never unlocked in this save, so only two cards are listed.
        Assert.Equal(new[] { "Chara1CardOn", "Chara2CardOn" }, Listed());
        BackToTitle();
        Round("click ShotButton");
        BackToTitle();
        // The round scored, yet no popup: the review was done before the restart.
        Assert.False(Play.Shown("ReviewPopup"));
    }

    [Fact]
    public void Title_Images_ReviewOnce_StoreByPlatform_Recommend()
    {
        // select 2 with Chara3 unlocked picks Chara3 for both the character image and the card.
        Play.Start(RuntimePlatform.Android, Saved(coins: 0, chara3: true, select: 2));
        Assert.Equal(("Chara3", "Chara3CardOn"), (Sprite("CharaImage"), Sprite("CardImage")));

        Round();
        BackToTitle();
        Assert.False(Play.Shown("ReviewPopup")); // score 0: no prompt
        Round("click ShotButton");
        BackToTitle();
        // A round that scores brings the review popup up on the way back to the title.
        Assert.True(Play.Shown("ReviewPopup"));
        Do("click LaterButton", "wait 1");
        Assert.False(Play.Shown("ReviewPopup"));
        Round("click ShotButton");
        BackToTitle();
        Assert.False(Play.Shown("ReviewPopup")); // once only
        // Neither showing the popup nor Later opened any link.
        Assert.Equal(0, Play.Printed("[url]"));

        Do("click RecommendButton");
        // One click gives exactly one link line and exactly one analytics line.
        Assert.Equal((1, 1), (Lines("[url] https://www.example.com/recommend"), Lines("[analytics] PushButton button=recommend")));

        foreach (var (platform, store) in new[] { (RuntimePlatform.Android, AndroidStore),
            (RuntimePlatform.IPhonePlayer, "https://apps.apple.com/app/id0000000000?action=write-review") })
        {
            // No data folder: the game starts unreviewed, as the check below shows, whatever
            // happened before.
            Play.Start(platform);
            Round("click ShotButton");
            BackToTitle();
            // The popup has shown, but only the ReviewButton marks the game reviewed.
            Assert.False(SaveDataManager.Instance.IsReviewed());
            Do("click ReviewButton", "wait 1");
            // A single url line: the recommend link printed before this Play.Start is no longer
            // among the lines, and the store matches the platform.
            Assert.Equal(new[] { "[url] " + store }, All("[url]"));
            Assert.True(SaveDataManager.Instance.IsReviewed());
        }
    }

    [Fact]
    public void Select_ListsUnlocked_ChoiceReachesTitleAndStage()
    {
        // Chara2 stays locked, so the page lists Chara1 and Chara3, and Chara1 is chosen because
        // select is 0.
        Play.Start(RuntimePlatform.Android, Saved(coins: 0, chara3: true));
        Do("click SelectButton", "wait 1");
        Assert.Equal(new[] { "Chara1CardOn", "Chara3CardOn" }, Listed());
        // One toggle per listed card, in the same order; only the chosen character's is on.
        Assert.Equal(new[] { true, false }, Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Toggle>()).Select(t => t.isOn));

        // The second card is clicked twice; the toggles after it show it still on, not switched
        // back off.
        Do("click CharacterTemplate(Clone) 2", "click CharacterTemplate(Clone) 2");
        Assert.Equal(new[] { false, true }, Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Toggle>()).Select(t => t.isOn));
        Do("click BackButton", "wait 1");
        // The choice reaches the title's images and, after StartButton, the stage's Character
        // sprite.
        Assert.Equal(("Chara3", "Chara3CardOn"), (Sprite("CharaImage"), Sprite("CardImage")));
        Do("click StartButton", "wait 1");
        Assert.Equal("Chara3", Sprite("Character"));
    }

    [Fact]
    public void Gacha_NoCoin_ElsePayDrawUnlockShow()
    {
        Play.Start();
        // Play.Start's default save has no coins, so the draw is refused and NoCoin shows.
        Do("click GachaButton", "wait 1", "click GachaButton", "wait 1");
        Assert.True(Play.Shown("NoCoin"));
        // Nothing was spent or logged for the refused draw.
        Assert.Equal(("Coin 0", 0), (Play.Text("CoinText"), Play.Printed("[analytics] PlayGacha")));
        Assert.False(Play.Shown("GachaPlay") || Play.Shown("GachaResultPopup") || Unlocked("Chara2") || Unlocked("Chara3"));

        // Weights 5, 3, 2: a draw of 7 of 10 is Chara2 (seed 0), a draw of 2 is Chara1 (seed 1).
        Play.Start(RuntimePlatform.Android, Saved(coins: 45));
        Do("click GachaButton", "wait 1");
        UnityEngine.Random.InitState(0);
        // Half a second after the draw the play animation is up and the result popup isn't yet,
        // but coins and the unlock have already changed.
        Do("click GachaButton", "wait 0.5");
        // 45 − 20 = 25; new=True because Chara2 was locked in this save.
        Assert.Equal(("Coin 25", 1), (Play.Text("CoinText"), Lines("[analytics] PlayGacha coin=-20, new=True, character=Chara2")));
        Assert.Equal((true, true, false), (Unlocked("Chara2"), Play.Shown("GachaPlay"), Play.Shown("GachaResultPopup")));
        Do("wait 1");
        Assert.True(Play.Shown("GachaResultPopup"));
        Assert.Equal("Chara2CardOn", Sprite("ResultCard"));
        // A card drawn for the first time gets the new-card effect, not the repeat one.
        Assert.Equal((true, false), (Play.Shown("GetNewCardEffect"), Play.Shown("GetCardEffect")));

        Do("click CloseButton", "wait 1");
        // Seed 1 draws Chara1, already unlocked: new=False, the plain card effect, and 25 − 20 = 5
        // coins.
        UnityEngine.Random.InitState(1);
        Do("click GachaButton", "wait 1.5");
        Assert.Equal(("Coin 5", 1), (Play.Text("CoinText"), Lines("[analytics] PlayGacha coin=-20, new=False, character=Chara1")));
        Assert.Equal("Chara1CardOn", Sprite("ResultCard"));
        Assert.True(Play.Shown("GetCardEffect"));
        // Neither draw picked Chara3, so it stays locked.
        Assert.False(Unlocked("Chara3"));
    }

    // A round without taps, the ad's draw seeded just before the result popup shows.
    static void RoundWithAdSeed(int seed)
    {
        Play.Start();
        // 31.5 s after PlayButton the round has ended but the popup's ad choice hasn't been drawn;
        // the seed comes just before it.
        Do("click StartButton", "wait 1", "click PlayButton", "wait 31.5");
        UnityEngine.Random.InitState(seed);
        Do("wait 0.6");
        Assert.True(Play.Shown("ResultPopup"));
        // The popup offers +200 coins whichever ad follows.
        Assert.Equal("+200", Play.Find("RewardCoinText").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void Ads_MovieWithRewardOrInterstitial()
    {
        RoundWithAdSeed(14); // Random.Range(0, 5) == 0: the movie
        Assert.True(Play.Shown("BeforeMovieInters"));
        // The movie waits while BeforeMovieInters shows.
        Assert.Equal(0, Play.Printed("[ad] movie interstitial played"));
        Do("wait 1");
        // A second later the movie has played, its 200-coin reward is logged, and no interstitial
        // ran.
        Assert.Equal((1, 1, 0), (Play.Printed("[ad] movie interstitial played"), Lines("[analytics] MovieReward coin=200"), Play.Printed("[ad] interstitial")));
        // The 0 from a round without taps plus the 200 reward.
        Assert.Equal("Coin 200", Play.Text("ResultCoinText"));
        Assert.Equal((false, true), (Play.Shown("BeforeMovieInters"), Play.Shown("CompleteMovieInters")));

        RoundWithAdSeed(0); // Random.Range(0, 5) == 3: an interstitial
        Do("wait 1");
        Assert.Equal(1, Lines("[ad] interstitial 0 shown"));
        Assert.Equal((0, 0), (Play.Printed("[ad] movie"), Play.Printed("[analytics] MovieReward")));
        // No reward: the result coins stay at the round's 0.
        Assert.Equal("Coin 0", Play.Text("ResultCoinText"));
        Assert.False(Play.Shown("BeforeMovieInters") || Play.Shown("CompleteMovieInters"));
    }

    [Fact]
    public void Share_WithoutAndWithScreenshot()
    {
        Play.Start();
        // From the title, before any round, the share carries no image.
        Do("click ShareButton");
        Assert.Equal(new[] { "[share] text=Tap to shoot! url=" + AndroidStore + " image=none" }, All("[share]"));

        Round();
        // The screenshot is expected under the data folder Play.Data names.
        var shot = Path.Combine(Play.Data, "ss", "ss.png");
        Do("click ShareButton");
        Assert.Equal(1, Play.Printed("[share]")); // waits for the capture
        // Runs up to ten frames, stopping once a second share line appears; the checks after it
        // fail if none does.
        for (int i = 0; i < 10 && Play.Printed("[share]") == 1; i++) Engine.Frame();
        Assert.True(File.Exists(shot));
        // The result share has its own text, a hashtag after the address, and the captured file as
        // image.
        Assert.Equal("[share] text=My score! url=" + AndroidStore + " #tapgame image=" + shot, All("[share]").Last());
        BackToTitle();
        Assert.False(File.Exists(shot)); // removed when the popup closes
    }

    [Fact]
    public void GoodAd_InitButtonsResumeBanner()
    {
        Play.Start(RuntimePlatform.Android);
        // On Android startup registers the event callback and shows the ad through the
        // simple-callback call, not the plain one.
        Assert.Equal((1, 1, 0), (Java("registerEvent"), Java("showGoodAdWithSimpleCallBack"), Java("showGoodAd")));
        Do("click GoodAdDefault", "click GoodAdFullscreen", "click GoodAdMovie");
        // Each button makes exactly one call of its own.
        Assert.Equal((1, 1, 1), (Java("showGoodAd"), Java("showGoodAdFullScreen"), Java("showGoodAdVideo")));
        Do("pause", "resume");
        // Pause then resume shows the plain ad again, making two.
        Assert.Equal(2, Java("showGoodAd"));

        Do("click HideBannerButton", "click ShowBannerButton");
        // All("[ad] banner") keeps order, so this checks show, hide, show in that sequence.
        Assert.Equal(new[] { "[ad] banner 0 shown", "[ad] banner 0 hidden", "[ad] banner 0 shown" }, All("[ad] banner"));

        Play.Start(RuntimePlatform.IPhonePlayer);
        // On iPhone startup uses the plain show instead of the simple-callback one.
        Assert.Equal((1, 1, 0), (Java("registerEvent"), Java("showGoodAd"), Java("showGoodAdWithSimpleCallBack")));
        Do("resume");
        // The first resume after startup adds no call; the second one adds one.
        Assert.Equal(1, Java("showGoodAd"));
        Do("resume");
        Assert.Equal(2, Java("showGoodAd"));
    }

    // ---- helpers, on objects of their own ----

    sealed class Runner : MonoBehaviour { }

    /// <summary>
    /// Name lets the checks tell draws apart; the weight comes from GetProb.
    /// </summary>
    sealed class Item : IProbItem { public string Name; public int Prob; public int GetProb() => Prob; }

    /// <summary>
    /// The helpers time their animations by this length, in seconds.
    /// </summary>
    static AnimationClip Clip(float length) => new AnimationClip { name = "clip", length = length };

    [Fact]
    public void Helpers_FadesAndAnimations()
    {
        Engine.Reset();
        int done = 0;
        var ui = new GameObject("ui");
        // The new object has no CanvasGroup, so the fade adds one, starting a fade-in at alpha 0.
        UIFade.Fade(ui, true, 0.5f, () => done++);
        var group = ui.GetComponent<CanvasGroup>();
        Assert.Equal(0f, group.alpha);
        Engine.Run(0.25f);
        // Halfway through 0.5 s the alpha rounds to 0.5; the callback waits for the end.
        Assert.Equal((0.5f, 0), ((float)Math.Round(group.alpha, 1), done));
        Engine.Run(0.3f);
        // After 0.55 s in all the fade is over at alpha 1 and the callback ran once.
        Assert.Equal((1f, 1), (group.alpha, done));
        bool cancelled = false;
        UIFade.Fade(ui, true, 5f, () => cancelled = true);
        Engine.Run(0.1f);
        UIFade.Cancel(ui);
        Engine.Run(0.05f);
        // Cancel, 0.1 s into a 5 s fade, leaves alpha at 1 and still runs the callback.
        Assert.Equal((1f, true), (group.alpha, cancelled));

        GameObject sprites = new GameObject("sprites"), child = new GameObject("child");
        child.transform.SetParent(sprites.transform);
        var red = child.AddComponent<SpriteRenderer>();
        red.color = new Color(1, 0, 0, 0.8f);
        SpriteFade.Fade(sprites, true, () => done++); // 0.3 s
        Engine.Run(0.15f);
        // Halfway, alpha lies between 0.3 and 0.5, near half of 0.8, red is untouched, and the
        // callback hasn't run.
        Assert.InRange(red.color.a, 0.3f, 0.5f);
        Assert.Equal((1f, 1), (red.color.r, done));
        Engine.Run(0.2f);
        // The fade ends at the color the renderer had, alpha 0.8, not at 1.
        Assert.Equal((new Color(1, 0, 0, 0.8f), 2), (red.color, done));

        var target = new GameObject("anime");
        target.SetActive(false);
        var anime = new UIAnime { target = target, anime = Clip(0.5f), speed = 2 };
        anime.Anime(true, () => done++); // 0.25 s at speed 2, then hidden
        Engine.Run(0.2f);
        // At 0.2 s the target has been shown and the callback hasn't run.
        Assert.Equal((true, 2), (target.activeSelf, done));
        Engine.Run(0.1f);
        // By 0.3 s, past 0.25 s, it's hidden again and the callback ran.
        Assert.Equal((false, 3), (target.activeSelf, done));
        anime = new UIAnime { target = target, anime = Clip(10f) };
        anime.Anime(false, () => done++);
        // Skip ends a 10 s clip at once: within 0.05 s the target is active and the callback ran.
        anime.Skip();
        Engine.Run(0.05f);
        Assert.Equal((true, 4), (target.activeSelf, done));

        SimpleAnimetion.StartAnime(new GameObject("r").AddComponent<Runner>(), Clip(0.3f), 0.5f, () => done++); // 0.6 s
        // Not done at 0.5 s but done at 0.7 s: the length is divided by the speed, 0.3 / 0.5 = 0.6
        // s.
        Engine.Run(0.5f);
        Assert.Equal(4, done);
        Engine.Run(0.2f);
        Assert.Equal(5, done);

        var shown = new GameObject("shown");
        shown.SetActive(false);
        var play = new GameObject("play").AddComponent<PlayAnime>();
        // The field is private, so reflection sets it.
        typeof(PlayAnime).GetField("anime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(play, new UIAnime { target = shown, anime = Clip(0.1f) });
        play.Show(false);
        Engine.Run(0.5f);
        // Show(false) on a hidden target leaves it hidden after the clip's time.
        Assert.False(shown.activeSelf);
        play.Show(true);
        // Show(true) shows the target at once, before any frame runs.
        Assert.True(shown.activeSelf);

        var loop = new GameObject("loop");
        loop.SetActive(false);
        var clip = Clip(1f);
        new UIAnime { target = loop, anime = clip }.AnimeLoop(2f);
        var legacy = loop.GetComponent<Animation>();
        // Looping adds a legacy Animation playing a looping legacy copy of the clip; the clip
        // passed in is left non-legacy.
        Assert.True(loop.activeSelf && legacy.isPlaying && legacy.clip.legacy && legacy.clip.wrapMode == WrapMode.Loop && !clip.legacy);
        // The Animation holds exactly one state, at the speed given.
        Assert.Equal(2f, legacy.Cast<AnimationState>().Single().speed);
    }

    [Fact]
    public void Helpers_TimeoutAndCoroutineQueue()
    {
        Engine.Reset();
        var fired = new List<string>();
        GameObject set = new GameObject("set"), skip = new GameObject("skip"), cancel = new GameObject("cancel");
        Timeout.SetTimeout(set, 0.5f, () => fired.Add("set"));
        Timeout.SetTimeout(skip, 10f, () => fired.Add("skip"));
        Timeout.SetTimeout(cancel, 0.1f, () => fired.Add("cancel"));
        Timeout.Cancel(cancel);
        Timeout.Skip(skip);
        Engine.Frame();
        // Skip fires on the next frame though 10 s were set; Cancel drops its timeout without
        // firing it.
        Assert.Equal(new[] { "skip" }, fired);
        Engine.Run(0.4f);
        Assert.Equal(new[] { "skip" }, fired);
        Engine.Run(0.2f);
        // 0.4 s more hasn't reached set's 0.5 s; 0.2 s more has.
        Assert.Equal(new[] { "skip", "set" }, fired); // and never "cancel"
        // The callback sets a new timeout on the same object while it runs.
        Timeout.SetTimeout(cancel, 0.1f, () => { fired.Add("first"); Timeout.SetTimeout(cancel, 0.1f, () => fired.Add("chained")); });
        Engine.Run(0.15f);
        Timeout.Cancel(cancel); // cancels the timeout that the first one's callback set
        Engine.Run(0.2f);
        // The chained timeout never fired.
        Assert.Equal(new[] { "skip", "set", "first" }, fired);

        var log = new List<string>();
        // Logs on entry, yields the given number of frames, logs on exit.
        IEnumerator Step(string name, int frames)
        {
            log.Add(name + "+");
            for (int i = 0; i < frames; i++) yield return null;
            log.Add(name + "-");
        }
        // The queue runs its coroutines on a Runner added to set.
        var queue = CoroutineQueue.Create(set.AddComponent<Runner>());
        queue.Queue(Step("a", 3));
        queue.Queue(Step("b", 1));
        queue.Queue(Step("c", 2));
        // Queueing a starts it at once, logging a+ during the call; b and c wait, so two are
        // queued.
        Assert.Equal((true, 2), (queue.IsRunning(), queue.GetQueueCount()));
        Assert.Equal(new[] { "a+" }, log);
        Engine.Run(0.5f);
        // Each starts only after the one before has ended.
        Assert.Equal(new[] { "a+", "a-", "b+", "b-", "c+", "c-" }, log);
        Assert.False(queue.IsRunning());

        queue.Queue(Step("d", 2));
        queue.Queue(Step("e", 1));
        // Clear drops the waiting e but lets the running d finish.
        queue.Clear();
        Engine.Run(0.5f);
        // Skip(6) passes over the lines of the first queue.
        Assert.Equal(new[] { "d+", "d-" }, log.Skip(6));
    }

    [Fact]
    public void Helpers_ArrayToJsonAndProbsUtil()
    {
        Engine.Reset();
        // The second value has no type set, so its default comes back; 25.5 checks a fraction
        // survives the round trip.
        var scores = new[] { new ScoreValue { type = ScoreType.Coin, value = 25.5f }, new ScoreValue { value = 3 } };
        var back = ArrayToJson<ScoreValue>.FromJson(ArrayToJson<ScoreValue>.ToJson(scores));
        Assert.Equal(scores.Select(s => (s.type, s.value)), back.Select(s => (s.type, s.value)));

        var items = new[] { new Item { Name = "zero", Prob = 0 }, new Item { Name = "three", Prob = 3 },
            new Item { Name = "none", Prob = 0 }, new Item { Name = "one", Prob = 1 } };
        int total = ProbsUtil.GetTotalProbs(items);
        // 3 + 1 = 4 for both the array and the list; zero weights add nothing.
        Assert.Equal((4, 4), (total, ProbsUtil.GetTotalProbs(items.ToList())));
        UnityEngine.Random.InitState(1);
        // 4000 draws, alternating between the array and list overloads.
        var drawn = Enumerable.Range(0, 4000).Select(i => (i % 2 == 0 ? ProbsUtil.PlayGacha(total, items) : ProbsUtil.PlayGacha(total, items.ToList())).Name)
            .GroupBy(n => n).ToDictionary(g => g.Key, g => g.Count());
        // Zero-weight items are never drawn.
        Assert.Equal(new[] { "one", "three" }, drawn.Keys.OrderBy(k => k));
        // three has 3 of 4 parts of the weight, so about 3000 draws; 2800 to 3200 allows for the
        // spread.
        Assert.InRange(drawn["three"], 2800, 3200);
    }
}
