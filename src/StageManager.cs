/*
 * Runs one play session: prevPhase holds the on-screen segments, newest in slot 0 and oldest at
 * the end. Each NextPhase step shifts the slots, draws a new segment by weight, and moves every
 * slot at MoveSpeed, which StagePhase reads when its move starts. Taps become ActionCroutine runs
 * on RoutineQueue: a hit scores and advances, while a miss slows the scroll and drops queued taps.
 * Start must run before InitStage or StartStage, because it creates the queue and the slot array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageManager : BaseUIPanelManager<StageManager, StagePhase> {
    [SerializeField]
    private GameObject PhaseRoot;
    [SerializeField]
    private int PhaseCount = 5;
    [SerializeField]
    private int CurrentPhaseIndex = 1;
    [SerializeField]
    public float PhaseAnimeSpeed = 1.0f;
    [SerializeField]
    public float PhaseAnimeSpeedGain = 0.5f;
    [SerializeField]
    public float PhaseAnimeSpeedLoss = 0.5f;
    [SerializeField]
    public float PhaseAnimeSpeedMax = 3.0f;

    public float MoveSpeed = 1.0f;

    [SerializeField]
    private UIAnime StartAnime;

    [SerializeField]
    private UIAnime TimeupAnime;

    protected UIAnime ActionAnime;

    [SerializeField]
    private GameObject ActionTarget;

    [SerializeField]
    private float ActionSpeed;

    /// <summary>
    /// Segment slots, newest at index 0; the last slot is left null between steps.
    /// </summary>
    protected StagePhase[] prevPhase;

    int index = 0;

    protected CoroutineQueue RoutineQueue;

    bool isMoving;
    bool isDoneAction;

    bool isAnimated;

    protected Action ReserveMoveEnd;

    protected int probsTotal;

    /// <summary>
    /// Speed scaling helper: Apply multiplies by bonusApply (4 at 0.5 gives 2), and Normalize caps
    /// only from above (150 becomes 100).
    /// </summary>
    [Serializable]
    public class Speed2 {
        public float baseSpeed = 1.0f;
        public float maxSpeed = 100.0f;
        [Range(0, 1)]
        public float bonusApply = 1.0f;
        
        public float Apply(float value){
            value *= bonusApply;
            return value;
        }
    
        public float Normalize(float value){
            if(value > maxSpeed){
                value = maxSpeed;
            }
            return value;
        }
        
    }

    protected void ActionAnimeInit() {
         if(ActionAnime == null){
            ActionAnime = new UIAnime();
        }
        ActionAnime.target = ActionTarget;
        ActionAnime.speed = ActionSpeed;
        ActionAnime.anime = CharacterManager.Instance.CurrentCharacter.GetActionAnimeClip(Character.ActionType.Shot);
        ActionAnime.Init();
        ResetChar();
    }

    private void Start() {
        RoutineQueue = CoroutineQueue.Create(this);
        StartAnime.InitHide();
        TimeupAnime.InitHide();

        ActionAnimeInit();
        
        // On time-up, input is blocked and queued actions are dropped so no further step starts;
        // input returns only after the time-up animation, just before the result is shown.
        GameModeManager.Instance.SetGameOverListener(() => {
            SoundManager.Instance.StopBGM();
            AllowInput(false);
            RoutineQueue.Clear();
            TimeupAnime.Anime(true, () => {
                AllowInput(true);
                FinishStage();
            });
        });
        CharacterManager.Instance.events.AddListener((Character chara) => {
            ResetChar(chara);
        });
        prevPhase = new StagePhase[PhaseCount];
    }

    public void ResetChar() {
        ResetChar(CharacterManager.Instance.CurrentCharacter);
    }

    /// <summary>
    /// The clip is reset to Shot here; ActionAnimation swaps it per action, so the miss path calls
    /// this to restore it.
    /// </summary>
    public void ResetChar(Character chara) {
        var img = ActionAnime.target.GetComponent<Image>();
        if(img != null){
            img.sprite = chara.MainImage;
        }
        
        ActionAnime.anime = chara.GetActionAnimeClip(Character.ActionType.Shot);
    }

    public void InitStage(bool init){
        if(!init){
            return;
        }
        
        CleanPhases();
        InitPhases();
        ResetScore();
        
        GameModeManager.Instance.ResetGameOver();
    }

	/// <summary>
	/// Only per-round counters are zeroed; Coin and the record values are untouched, so coins
	/// accumulate across rounds.
	/// </summary>
	protected void ResetScore(){
        ScoreManager.Instance.UpdateValue(ScoreType.Score,0);
		ScoreManager.Instance.UpdateValue(ScoreType.Shot,0);
		ScoreManager.Instance.UpdateValue(ScoreType.Evade,0);
		ScoreManager.Instance.UpdateValue(ScoreType.Combo,0);
		ScoreManager.Instance.UpdateValue(ScoreType.MaxCombo,0);
		ScoreManager.Instance.UpdateValue(ScoreType.MissEvade,0);
		ScoreManager.Instance.UpdateValue(ScoreType.MissShot,0);
		ScoreManager.Instance.UpdateValue(ScoreType.Time,0f);
	}

    public void AllowInput(bool allow){
        PageManager.Instance.SetInteractable(Page.Game,allow);
    }

    public void SetActiveModeSelect(bool start) {
        if (!start) {
            return;
        }

        PopupManager.Instance.SetActive(Popup.ModeSelect, true);
    }

    public void ShowModeSelect(bool start) {
        if (!start) {
            return;
        }

        PopupManager.Instance.ShowPopup(Popup.ModeSelect, true);
    }

    /// <summary>
    /// Speed resets to base before the start animation; the timer and the first step begin only
    /// when that animation finishes.
    /// </summary>
    public void StartStage(bool start){
        if(!start){
            return;
        }

        ResetScore();
        GameModeManager.Instance.ResetGameOver();
        MoveSpeed = PhaseAnimeSpeed;

        StartAnime.Anime(true, () => {
            SoundManager.Instance.PlayBGM(BGM.BGM1);
            GameTimer.Instance.StartTimer();
            RoutineQueue.Queue(NextPhase());
        });
    }

    /// <summary>
    /// Fills slots from PhaseCount-2 down to 0 and leaves the last one empty, jumping each segment
    /// to the end of its slot's clip so it rests in place; with 5 slots, 3, 2, 1 and 0 are filled.
    /// </summary>
    void InitPhases(){
        probsTotal = ProbsUtil.GetTotalProbs(listPanel);

        for (int i = prevPhase.Length-2; i >= 0;i--){
            prevPhase[i] = getNext();
            prevPhase[i].Visible(true);
            prevPhase[i].SetActive(true);
            SimpleAnimetion.LastFrame(prevPhase[i],prevPhase[i].MoveAnime[i],() => {});
        }
    }

    void CleanPhases(){
        for(int i = 0; i < prevPhase.Length;i++){
            if(prevPhase[i] != null){
                Destroy(prevPhase[i].gameObject,0.1f);
                prevPhase[i] = null;
            }
        }
    }

    /// <summary>
    /// Score converts to coins one to one: a score of 120 adds 120 Coin.
    /// </summary>
    public void FinishStage(){
        PopupManager.Instance.ShowPopup(Popup.Result,true);
        float coin = ScoreManager.Instance.Value(ScoreType.Score);
        ScoreManager.Instance.AddValue(ScoreType.Coin,coin);
        AnalyticsManager.Instance.GameOver();
    }

    /// <summary>
    /// Trace with 5 slots: [e,d,c,b,null] shifts to [e,e,d,c,b], slot 0 gets a new f, and after the
    /// move b is destroyed and the last slot nulled, leaving [f,e,d,c,null].
    /// </summary>
    public IEnumerator NextPhase() {
        isMoving = true;
        isDoneAction = false;
        isAnimated = false;
        
        AllowInput(!GameModeManager.Instance.IsGameOver());

        // del is normally null, since InitPhases and every step leave the last slot empty.
        StagePhase del = prevPhase[prevPhase.Length-1];

        for (int i = prevPhase.Length-1; i > 0; i--) {// shift array
            prevPhase[i] = prevPhase[i - 1];
        }

        prevPhase[0] = getNext();

        yield return StartCoroutine(FadePhase(null));
        
        if(del != null){
            Destroy(del.gameObject,0.1f);
        }
        
        if(prevPhase[prevPhase.Length-1] != null){
            Destroy(prevPhase[prevPhase.Length-1].gameObject,0.1f);
            prevPhase[prevPhase.Length-1] = null;
        }
        
        AllowInput(!GameModeManager.Instance.IsGameOver());
        isMoving = false;
        // When nothing else is queued, speed decays, so the scroll slows once taps stop chaining.
        if(RoutineQueue.GetQueueCount()==0) {
            MoveSpeedDown();
        }

    }

    /// <summary>
    /// Slot i plays clip i of its own segment; completion follows slot 0 alone, and the other moves
    /// are not awaited.
    /// </summary>
    protected IEnumerator FadePhase(Action onComplete) {
        for(int i=1;i<prevPhase.Length;i++){
            StartCoroutine(prevPhase[i].Move(i));
        }

        yield return StartCoroutine(prevPhase[0].Move(0));
        
        if (onComplete != null) {
            onComplete();
        }

    }

    public int GetCurrentPhaseIndex {
        get {
            return CurrentPhaseIndex;
        }
    }

    /// <summary>
    /// Weighted draw from listPanel, which holds non-clone segments; the copy is marked clone so it
    /// never joins that pool. Returns null when the draw yields nothing.
    /// </summary>
    StagePhase getNext(){
        StagePhase prefab = ProbsUtil.PlayGacha(this.probsTotal,listPanel);
        if(prefab != null) {
            StagePhase item = Instantiate(prefab);
            item.clone = true;
            item.transform.SetParent(PhaseRoot.transform);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.name = "clone"+index;
            index ++;
            return item;
        }
        return null;    
    }

    public void OnShot() {
        OnAction(Character.ActionType.Shot);
    }

    public void OnEvade() {
        OnAction(Character.ActionType.Evade);
    }

    /// <summary>
    /// Input stays blocked until the action resolves; during a move, the tap speeds up the scroll
    /// and pushes the new speed into every running segment animation at once.
    /// </summary>
    public void OnAction(Character.ActionType type) {
        AllowInput(false);
        if(isMoving) {
            MoveSpeedUp();
            for(int i=0;i<prevPhase.Length;i++){
                prevPhase[i].SetMoveSpeed(MoveSpeed);
            }
            RoutineQueue.Queue(ActionCroutine(type));
            // When the queue reports empty, the character animation is tied to the oldest slot's
            // move and plays once that move passes halfway.
            if (RoutineQueue.GetQueueCount() == 0) {
                prevPhase[prevPhase.Length-1].AddUpdateListener((float progress) => {
                    if (!isAnimated && progress > 0.5) {
                        ActionAnimation(type);
                        isAnimated = true;
                    }
                });
            }
        } else {
            RoutineQueue.Queue(ActionCroutine(type));
        }
    }

    protected IEnumerator ActionCroutine(Character.ActionType type) {
        var miss = prevPhase[GetCurrentPhaseIndex].IsMiss(type);
        // A miss applies its penalty once per step, plays the segment's reaction, re-enables
        // input unless the round is over, slows the scroll and drops any buffered taps.
        if (miss) {
            if (!isDoneAction) {
                isDoneAction = true;
                prevPhase[GetCurrentPhaseIndex].Action(type);
            }
            ResetChar();
            yield return StartCoroutine(prevPhase[GetCurrentPhaseIndex].ActionAnimation(type));
            AllowInput(!GameModeManager.Instance.IsGameOver());
            isAnimated = false;
            MoveSpeedDown();
            RoutineQueue.Clear();
        } else {
            // A hit plays the character animation unless the progress listener already did,
            // applies the rewards, starts the reaction without waiting, and then waits for the
            // next step.
            if (!isAnimated) {
                isAnimated = true;
                ActionAnimation(type);
            }
            prevPhase[GetCurrentPhaseIndex].Action(type);
            StartCoroutine(prevPhase[GetCurrentPhaseIndex].ActionAnimation(type));
            yield return StartCoroutine(NextPhase());
        }
    }

    protected Coroutine ActionAnimation(Character.ActionType type) {
        ActionAnime.anime = CharacterManager.Instance.CurrentCharacter.GetActionAnimeClip(type);
        return ActionAnime.Anime(false, MoveSpeed, () => {
        });
    }

    public void MoveSpeedUp() {
        MoveSpeed += PhaseAnimeSpeedGain;

        if (MoveSpeed > PhaseAnimeSpeedMax) {
            MoveSpeed = PhaseAnimeSpeedMax;
        }
    }

    public void MoveSpeedDown() {
        MoveSpeed -= PhaseAnimeSpeedLoss;

        if (MoveSpeed < PhaseAnimeSpeed) {
            MoveSpeed = PhaseAnimeSpeed;
        }
    }

}
