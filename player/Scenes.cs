// Builds the game's scenes in code, as the engine loads a scene from its file (scenes are not
// written as files here): a scene's objects are made under an inactive root, their fields set as
// the editor would have saved them, then the root is activated (Awake, OnEnable). Art is
// placeholders: sprites, sounds and animation clips by name, clips with a length.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Mode = GameModeManager.GameMode;

/// <summary>
/// Every builder follows one pattern: an inactive Root, children made with Obj or Hidden, and
/// components added through Add with their serialized fields already filled by reflection.
/// root.SetActive(true) always comes last, so no component wakes with empty fields.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every panel's fade-in and fade-out clip gets this length, in seconds.
    /// </summary>
    const float FadeLength = 0.25f;

    /// <summary>
    /// Only the name-to-builder map is filled here; a scene's objects are made when its builder is
    /// called.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Title"] = Title;
        Engine.Scenes["Game"] = Game;
        Engine.Scenes["Select"] = Select;
        Engine.Scenes["Gacha"] = Gacha;
        Engine.Scenes["AdsAndNCMB"] = AdsAndNCMB;
    }

    /// <summary>The main scene: the managers, GameManager last, in this order of Awake.</summary>
    public static void MainScene()
    {
        var root = Root("Main");
        // The three timed modes end when Time reaches 30, 60 or 15, and Endless ends when Miss
        // reaches 3. With one condition each, And and Or give the same verdict, but GetTimeLimit
        // reads them differently: S60Mode yields 60, while Endless has no Time condition and
        // yields infinity.
        Add<GameModeManager>(Obj(root, "GameModeManager"), "mode", Mode.S30Mode, "GameOverCondistions", GameOver(
            (Mode.S30Mode, true, ScoreType.Time, 30), (Mode.S60Mode, true, ScoreType.Time, 60),
            (Mode.S15Mode, true, ScoreType.Time, 15), (Mode.EndlessMode, false, ScoreType.Miss, 3)));
        Add<ScoreManager>(Obj(root, "ScoreManager"));
        Add<ScoreRecordManager>(Obj(root, "ScoreRecordManager"));
        // The weights are 5, 3 and 2, and only Chara1 starts unlocked. As element 0, Chara1 is
        // CharacterManager's current character until another is selected.
        Add<CharacterManager>(Obj(root, "CharacterManager"), "charList", new[] {
            Chara("Chara1", true, 5, ShotType.Type1), Chara("Chara2", false, 3, ShotType.Type2), Chara("Chara3", false, 2, ShotType.Type3) });
        // Enum.GetValues passes every ScoreRecordType, so a new record type is included without
        // editing this line.
        Add<SaveDataManager>(Obj(root, "SaveDataManager"), "Target", new[] { ScoreType.Coin },
            "TargetRecord", Enum.GetValues<ScoreRecordType>(), "TargetMode", new[] { Mode.S30Mode, Mode.S60Mode, Mode.S15Mode, Mode.EndlessMode });
        Add<GameTimer>(Obj(root, "GameTimer"));
        // Ranks scales the base thresholds 10 and 30 per mode. S60Mode doubles them to 20 and 60.
        // S15Mode halves them, giving Rank01 from 0 to 5, Rank02 from 5 to 15, and Rank03 from 15
        // with its toScore left at -1.
        Add<RankManager>(Obj(root, "RankManager"), "rankInfos", new[] {
            new RankInfo { rank = Rank.NullRank, name = "-", message = "Play a round to get a rank" },
            new RankInfo { rank = Rank.Rank01, name = "Beginner", message = "Keep on tapping" },
            new RankInfo { rank = Rank.Rank02, name = "Shooter", message = "Nice shooting" },
            new RankInfo { rank = Rank.Rank03, name = "Master", message = "A master of the tap" } },
            "rankByModes", new[] { Ranks(Mode.S30Mode, 1), Ranks(Mode.S60Mode, 2), Ranks(Mode.S15Mode, 0.5f), Ranks(Mode.EndlessMode, 1) });
        // One SESet is made per SE value, with a clip of the same name, so every sound effect has
        // an entry. There is a single BGM entry.
        Add<SoundManager>(Obj(root, "SoundManager"),
            "bgmset", new[] { new BGMSet { bgm = BGM.BGM1, clip = new AudioClip { name = "BGM1" } } },
            "seset", Enum.GetValues<SE>().Select(se => new SESet { se = se, clip = new AudioClip { name = se.ToString() } }).ToArray());
        Add<AnalyticsManager>(Obj(root, "AnalyticsManager"));
        Add<PageManager>(Obj(root, "PageManager"));
        Add<PopupManager>(Obj(root, "PopupManager"));
        Add<GameManager>(Obj(root, "GameManager"));
        root.SetActive(true);
    }

    static void Title()
    {
        var root = Root("Title");
        var page = Panel<PageRoot>(root, "TitlePage", Page.Title);
        var go = page.gameObject;
        // TitlePage gets its two images as child objects and three page addresses as plain
        // strings.
        var title = Add<TitlePage>(go, "CharaImage", Add<Image>(Obj(go, "CharaImage")), "CardImage", Add<Image>(Obj(go, "CardImage")),
            "ReviewPage", "https://apps.apple.com/app/id0000000000?action=write-review",
            "ReviewPageAndroid", "https://play.google.com/store/apps/details?id=com.example.sampleapp",
            "RecommendPage", "https://www.example.com/recommend");
        // PleaseReview is called with true when the title page finishes fading in, and with false
        // as soon as it starts fading out, since BaseUIPanel invokes OnShow at both points.
        On(page, "OnShow", title.PleaseReview);
        Score(go, "CoinText", "Coin {0}", ScoreType.Coin);
        Add<PageButton>(Obj(go, "StartButton"), "page", Page.Game);
        Add<PageButton>(Obj(go, "SelectButton"), "page", Page.Select);
        Add<PageButton>(Obj(go, "GachaButton"), "page", Page.Gacha);
        Button(Obj(go, "RecommendButton"), title.OpenReccomendPage);
        // The share button's Button gets no listener here; SNSButton is added beside it with the
        // post text and hashtag.
        Add<SNSButton>(Button(Obj(go, "ShareButton")).gameObject, "text", "Tap to shoot!", "hashtag", "#tapgame");

        var review = Panel<PopupRoot>(root, "ReviewPopup", Popup.Review);
        Label(review.gameObject, "ReviewText", "Do you like the game? Please write a review.");
        // Listeners run in the order given, so the review page opens before the popup starts
        // closing.
        Button(Obj(review.gameObject, "ReviewButton"), title.OpenReviewPage, review.Close);
        Button(Obj(review.gameObject, "LaterButton"), review.Close);
        root.SetActive(true);
    }

    static void Game()
    {
        var root = Root("Game");
        // StageManager sits at the scene root beside the page, so BaseUIPanel deactivating
        // GamePage on fade-out leaves it active.
        var stageObject = Obj(root, "StageManager");
        var phases = Obj(root, "Phases");
        // Target gets weight 3 and Rock weight 1. Shooting a target scores Shot and Combo, while
        // evading it counts MissEvade and subtracts 1000 from Combo. Evading a rock scores Evade
        // and Combo and adds 2 to Time, while shooting it counts MissShot and subtracts 1000 from
        // Combo.
        Segment(phases, "Target", 3, (Character.ActionType.Shot, ScoreType.Shot, 1), (Character.ActionType.Shot, ScoreType.Combo, 1),
            (Character.ActionType.Evade, ScoreType.MissEvade, 1), (Character.ActionType.Evade, ScoreType.Combo, -1000));
        Segment(phases, "Rock", 1, (Character.ActionType.Evade, ScoreType.Evade, 1), (Character.ActionType.Evade, ScoreType.Combo, 1),
            (Character.ActionType.Evade, ScoreType.Time, 2), (Character.ActionType.Shot, ScoreType.MissShot, 1), (Character.ActionType.Shot, ScoreType.Combo, -1000));

        var page = Panel<PageRoot>(root, "GamePage", Page.Game);
        var go = page.gameObject;
        var phaseRoot = Obj(go, "PhaseRoot");
        var character = Add<Image>(Obj(go, "Character")).gameObject;
        // StageManager gets the page's PhaseRoot and Character objects, ActionSpeed 1, and
        // one-second Start and Timeup animations on visible children.
        var stage = Add<StageManager>(stageObject, "PhaseRoot", phaseRoot, "ActionTarget", character, "ActionSpeed", 1f,
            "StartAnime", Anime(Obj(go, "StartAnime"), "Start", 1f), "TimeupAnime", Anime(Obj(go, "TimeupAnime"), "Timeup", 1f));
        // InitStage runs with true each time GamePage begins to fade in, and with false once it
        // has faded out. ShowModeSelect runs with true when the fade-in completes, and with false
        // when a fade-out starts.
        On(page, "OnEnable", stage.InitStage);
        On(page, "OnShow", stage.ShowModeSelect);
        Add<SEButton>(Button(Obj(go, "ShotButton"), stage.OnShot).gameObject, "se", SE.Shot);
        Add<SEButton>(Button(Obj(go, "EvadeButton"), stage.OnEvade).gameObject, "se", SE.Evade);
        Score(go, "TimeText", "Time {0:0.0}", ScoreType.Time);
        Score(go, "ScoreText", "Score {0}", ScoreType.Score);
        Score(go, "ComboText", "Combo {0}", ScoreType.Combo);
        Score(go, "MissText", "Miss {0}", ScoreType.Miss);

        var modeSelect = Panel<PopupRoot>(root, "ModeSelectPopup", Popup.ModeSelect);
        // The popup starts closing first, then StartStage(true) runs.
        Button(Obj(modeSelect.gameObject, "PlayButton"), modeSelect.Close, () => stage.StartStage(true));

        var result = Panel<PopupRoot>(root, "ResultPopup", Popup.Result);
        go = result.gameObject;
        Add<PlaySE>(go, "se", SE.ShowResult);
        Score(go, "ResultScoreText", "Score {0}", ScoreType.Score);
        Score(go, "ResultCoinText", "Coin {0}", ScoreType.Coin);
        Add<RankText>(Label(go, "RankNameText", "{0}").gameObject, "rankItem", 0);
        var message = Label(go, "RankMessageText", "{0}").gameObject;
        Add<RankText>(message, "rankItem", 3);
        Add<FadeInText>(message, "text1", Label(message, "Letter", ""), "text2", message.GetComponent<Text>());
        var ad = Obj(go, "IntersAd");
        // The CompleteMovieInters target starts hidden while the BeforeMovieInters one is visible.
        // The reward text is a TextMeshProUGUI, unlike the other labels.
        Add<IntersAd>(ad, "RewardCoinText", Add<TextMeshProUGUI>(Obj(ad, "RewardCoinText")),
            "BeforeMovieInters", Anime(Obj(ad, "BeforeMovieInters"), "BeforeMovie", 0.5f),
            "CompleteMovieInters", Anime(Hidden(ad, "CompleteMovieInters"), "CompleteMovie", 0.5f));
        Add<SNSButton>(Button(Obj(go, "ShareButton")).gameObject, "text", "My score!", "hashtag", "#tapgame", "takeCapture", true);
        // BackButton closes the result popup through onClick and also carries a PageButton whose
        // page is Title.
        Add<PageButton>(Button(Obj(go, "BackButton"), result.Close).gameObject, "page", Page.Title);
        root.SetActive(true);
    }

    static void Select()
    {
        var root = Root("Select");
        var page = Panel<PageRoot>(root, "SelectPage", Page.Select);
        var go = page.gameObject;
        var list = Obj(go, "CharacterList");
        // The template is hidden, so it stays inactive after the root wakes. SelectPage receives
        // it together with the list root, and the ToggleGroup sits on the list object rather than
        // the template.
        var template = Hidden(go, "CharacterTemplate");
        Add<Toggle>(template, "group", Add<ToggleGroup>(list));
        Add<SEButton>(template, "se", SE.Click);
        Add<SelectCharacterButton>(template, "ImageOn", Add<Image>(Obj(template, "ImageOn")), "ImageOff", Add<Image>(Obj(template, "ImageOff")));
        var select = Add<SelectPage>(go, "CharacterListRoot", list, "Template", template);
        // Init runs with true at the start of each fade-in of the page, and with false after
        // fade-out.
        On(page, "OnEnable", select.Init);
        Add<PageButton>(Obj(go, "BackButton"), "page", Page.Title);
        root.SetActive(true);
    }

    static void Gacha()
    {
        var root = Root("Gacha");
        var page = Panel<PageRoot>(root, "GachaPage", Page.Gacha);
        var go = page.gameObject;
        // The card image lives in the result popup but is handed to GachaPage as ResultCard.
        var popup = Panel<PopupRoot>(root, "GachaResultPopup", Popup.GachaResult);
        var card = Add<Image>(Obj(popup.gameObject, "ResultCard"));
        Button(Obj(popup.gameObject, "CloseButton"), popup.Close);
        // All five effect objects start hidden. GachaPlay lasts one second and the other four
        // clips half a second.
        var gacha = Add<GachaPage>(go, "ResultCard", card,
            "NoCoin", Anime(Hidden(go, "NoCoin"), "NoCoin", 0.5f), "GachaNormal", Anime(Hidden(go, "GachaNormal"), "GachaNormal", 0.5f),
            "GachaPlay", Anime(Hidden(go, "GachaPlay"), "GachaPlay", 1f), "GetCardEffect", Anime(Hidden(go, "GetCardEffect"), "GetCard", 0.5f),
            "GetNewCardEffect", Anime(Hidden(go, "GetNewCardEffect"), "GetNewCard", 0.5f));
        Score(go, "CoinText", "Coin {0}", ScoreType.Coin);
        Add<SEButton>(Button(Obj(go, "GachaButton"), gacha.PlayGacha).gameObject, "se", SE.StartGacha);
        Add<PageButton>(Obj(go, "BackButton"), "page", Page.Title);
        root.SetActive(true);
    }

    static void AdsAndNCMB()
    {
        var root = Root("AdsAndNCMB");
        // Each sample object is its own button whose click calls ButtonPush on the component of
        // that same object. The two banner buttons call GoodAdInitial.
        var initial = Add<GoodAdInitial>(Obj(root, "GoodAdInitial"));
        var sample = Obj(root, "GoodAdDefault");
        Button(sample, Add<GoodAdDefault>(sample).ButtonPush);
        sample = Obj(root, "GoodAdFullscreen");
        Button(sample, Add<GoodAdFullscreen>(sample).ButtonPush);
        sample = Obj(root, "GoodAdMovie");
        Button(sample, Add<GoodAdMovie>(sample).ButtonPush);
        Button(Obj(root, "ShowBannerButton"), initial.showBanner);
        Button(Obj(root, "HideBannerButton"), initial.hideBanner);
        root.SetActive(true);
    }

    // ---- the scenes' data ----

    static Character Chara(string name, bool unlock, int prob, ShotType shotType)
    {
        // Sprites are named from the character, so Chara2 gets Chara2, Chara2CardOn and
        // Chara2CardOff. prob and actions are private serialized fields and are set through
        // reflection. Each character gets a Shot and an Evade action with 0.3 s clips, both using
        // its one shot type.
        var chara = new Character { Name = name, Unlock = unlock, MainImage = Sprite(name), CardOn = Sprite(name + "CardOn"), CardOff = Sprite(name + "CardOff") };
        Set(chara, "prob", prob);
        Set(chara, "actions", new[] {
            new Character.CharacterAction { action = Character.ActionType.Shot, clip = Clip(name + "Shot", 0.3f), shotType = shotType },
            new Character.CharacterAction { action = Character.ActionType.Evade, clip = Clip(name + "Evade", 0.3f), shotType = shotType } });
        return chara;
    }

    /// <summary>
    /// Thresholds are 10 and 30 times scale. Scale 0.5 gives Rank01 from 0 to 5, Rank02 from 5 to
    /// 15, and Rank03 from 15.
    /// </summary>
    static RankByMode Ranks(Mode mode, float scale) => new RankByMode {
        mode = mode,
        conditions = new[] {
            new RankCondition { rank = Rank.Rank01, fromScore = 0, toScore = 10 * scale },
            new RankCondition { rank = Rank.Rank02, fromScore = 10 * scale, toScore = 30 * scale },
            new RankCondition { rank = Rank.Rank03, fromScore = 30 * scale, toScore = -1 } } };

    /// <summary>The modes' game-over conditions, each one condition that is met at or above its value.</summary>
    static Array GameOver(params (Mode mode, bool and, ScoreType type, float value)[] modes)
    {
        // GameOverCondition and ScoreCondition are private nested types, so they are found with
        // NonPublic and built with Activator's nonPublic flag. Array.CreateInstance makes arrays
        // of those exact types, which FieldInfo.SetValue needs to store them in fields of that
        // array type.
        var conditionType = typeof(GameModeManager).GetNestedType("GameOverCondition", BindingFlags.NonPublic);
        var scoreType = typeof(GameModeManager).GetNestedType("ScoreCondition", BindingFlags.NonPublic);
        var array = Array.CreateInstance(conditionType, modes.Length);
        for (int i = 0; i < modes.Length; i++)
        {
            var score = Activator.CreateInstance(scoreType, true);
            Set(score, "IsMore", true);
            Set(score, "scoreValue", new ScoreValue { type = modes[i].type, value = modes[i].value });
            var scores = Array.CreateInstance(scoreType, 1);
            scores.SetValue(score, 0);
            var condition = Activator.CreateInstance(conditionType, true);
            Set(condition, "mode", modes[i].mode);
            Set(condition, "And", modes[i].and);
            Set(condition, "conditions", scores);
            array.SetValue(condition, i);
        }
        return array;
    }

    /// <summary>A segment of the draw pool: five move clips, a reaction for each action, its weight and rewards.</summary>
    static void Segment(GameObject parent, string name, int prob, params (Character.ActionType action, ScoreType type, float value)[] rewards)
    {
        var go = Obj(parent, name);
        // reactions is a lazy query. The hidden objects TargetShot and TargetEvade, and their
        // clips, are made only when ToArray runs below, after the Image is added. Enumerating the
        // query a second time would make them again.
        var reactions = new[] { Character.ActionType.Shot, Character.ActionType.Evade }.Select(action => new UICharActionAnime {
            action = action,
            uICharAnime = new[] { new UICharAnime { target = Hidden(go, name + action), anime = Clip(name + action, 0.3f), type = ShotType.Type1 } } });
        Add<Image>(go, "sprite", Sprite(name));
        // Move clips are named after the segment plus Move0 to Move4, half a second each. Rewards
        // become StagePhase.Reward entries in the order given.
        Add<StagePhase>(go, "identify", name, "prob", prob, "MoveAnime", Enumerable.Range(0, 5).Select(i => Clip(name + "Move" + i, 0.5f)).ToArray(),
            "ReactionAnimes", reactions.ToArray(),
            "rewards", rewards.Select(r => new StagePhase.Reward { action = r.action, scoreValue = new ScoreValue { type = r.type, value = r.value } }).ToArray());
    }

    // ---- building blocks ----

    static GameObject Root(string name)
    {
        // Components added anywhere under this root stay asleep until the builder activates it.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Obj(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // The new object is active itself, but inactive in hierarchy while its root is inactive.
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Hidden(GameObject parent, string name)
    {
        var go = Obj(parent, name);
        // Being deactivated on itself, the object stays inactive after the root is activated.
        go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // fields alternates names and values: Add<T>(go, "se", SE.Shot) sets se. An odd count
        // throws when fields[i + 1] is read.
        for (int i = 0; i < fields.Length; i += 2) Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static FieldInfo Field(object target, string name)
    {
        // Each class level is searched with DeclaredOnly while walking up base types. This way,
        // private fields declared in a base class, such as BaseUIPanel's FadeAnime, are found from
        // a PageRoot.
        for (var t = target.GetType(); ; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
    }

    static void Set(object target, string name, object value)
    {
        var f = Field(target, name);
        // Enum.ToObject lets an int or another enum value be stored in an enum field. Any other
        // field takes the value as is.
        f.SetValue(target, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
    }

    static void On(object panel, string name, UnityAction<bool> call) =>
        UnityEventTools.AddPersistentListener((UIEvent)Field(panel, name).GetValue(panel), call);

    static T Panel<T>(GameObject parent, string name, object identify) where T : Component =>
        Add<T>(Obj(parent, name), "identify", identify,
            "FadeAnime", new FadeClip { FadeInAnim = Clip(name + "In", FadeLength), FadeOutAnim = Clip(name + "Out", FadeLength) });

    static Button Button(GameObject go, params UnityAction[] onClick)
    {
        var button = Add<Button>(go);
        foreach (var call in onClick) UnityEventTools.AddPersistentListener(button.onClick, call);
        return button;
    }

    static Text Label(GameObject parent, string name, string text) => Add<Text>(Obj(parent, name), "text", text);

    static void Score(GameObject parent, string name, string format, ScoreType type) =>
        Add<ScoreText>(Label(parent, name, format).gameObject, "type", type);

    static UIAnime Anime(GameObject target, string clip, float length) => new UIAnime { target = target, anime = Clip(clip, length) };

    /// <summary>
    /// A clip carries only a name and a length.
    /// </summary>
    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    static Sprite Sprite(string name) => new Sprite { name = name };
}
