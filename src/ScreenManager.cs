/*
 * Sets up and navigates the game's screens as states of a StateManager. Awake creates one child
 * GameObject per screen name, each carrying a ScreenState subclass found by name, then enters
 * Title; the static Goto helpers pack parameters into a Hashtable for ChangeState, and the entered
 * state reads them back in OnEnter. Every state change unloads unused resources, and entering a
 * stage also spawns a loading overlay chosen by the camera's aspect ratio.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : SingletonMonoBehaviourFast<ScreenManager>
{
    /// <summary>
    /// 画面ステート
    /// </summary>
    private List<string> screenNames = new List<string>()
    {
        "Loading",
        "Title",
        "SelectWorld",
        "SelectExtraWorld",
        "SelectStage",
        "Stage",
        "Roulette",
        "Clear",
    };

    [SerializeField]
    private GameObject loadingStagePrefabForiPhone4;

    [SerializeField]
    private GameObject loadingStagePrefabForiPhone5;

    [SerializeField]
    private GameObject loadingStagePrefabForiPhone6;

    [SerializeField]
    private GameObject loadingStagePrefabForiPad;

    /// <summary>
    /// スクリーンのアスペクト比（横 ÷ 縦）
    /// <para>４×３のデバイスであれば 1.33</para>
    /// </summary>
    public float ScreenAspect { get; private set; }

    void Start()
    {
        // Read once here, so ShowLoadingStageScreen called before Start sees 0 and picks the iPad
        // prefab.
        ScreenAspect = Camera.main.aspect;
    }

    /// <summary>
    /// 画面ステートを管理するコンポーネント
    /// </summary>
    private StateManager _stateManager;
    public StateManager stateManager { get { return _stateManager; } }

    /// <summary>
    /// バックボタンを押された時に行う処理
    /// </summary>
    private System.Action backButtonAction;


    /// <summary>
    /// 現在の画面ステート
    /// </summary>
    public ScreenState currentState
    { get { return _stateManager.current.GetComponent<ScreenState>(); } }

    #region 静的ヘルパーメソッド

    public static void GotoLoadingScreen()
    {
        Instance.stateManager.ChangeState("Loading");
    }

    public static void GotoSelectWorldScreen()
    {
        Instance.stateManager.ChangeState("SelectWorld");
        // Marks SelectWorld as the reserved state, so GoToReservedView later returns here.
        Instance.stateManager.reserved = Instance.stateManager.current;
    }

    public static void GotoSelectExtraWorldScreen()
    {
        Instance.stateManager.ChangeState("SelectExtraWorld");
        Instance.stateManager.reserved = Instance.stateManager.current;
    }

    public static void GotoSelectStageScreen(string packId, System.Action onBackButtonClicked = null)
    {
        var param = new Hashtable();
        param.Add("packId", packId);

        var state = Instance.stateManager.ChangeState("SelectStage", param);
        var screen = state.GetComponent<ScreenState>().screen.GetComponent<SelectStage>();
        
        // A null argument keeps whatever action an earlier call stored, so the back button may run
        // that one.
        if( onBackButtonClicked != null )
        {
            Instance.backButtonAction = onBackButtonClicked;
        }
        // AddTo ties the subscription to the screen object, so it is disposed when OnExit destroys
        // that screen.
        screen.BackButtonClickAsObservable().Subscribe(_ => {
            // 別の画面のバックボタンイベントが残っている可能性が低いと判断
            if (Instance.backButtonAction != null)
                Instance.backButtonAction();
        }).AddTo(screen);
    }

    public static void GotoStageScreen(string stageId, string packId, string assetName, string description, bool screenshot = false)
    {
        var param = new Hashtable();
        param.Add("stageId", stageId);
        param.Add("packId", packId);
        param.Add("assetName", assetName);

        // The description is not passed to the state; it only feeds the loading overlay shown
        // right after the change.
        Instance.stateManager.ChangeState("Stage", param);
        Instance.ShowLoadingStageScreen(description);
    }

    public static void GotoRoulette()
    {
        Instance.stateManager.ChangeState("Roulette");
    }

    public static void GotoStageClear(string stageId, string packId, string assetName, string description, int rewardCarrot)
    {
        var param = new Hashtable();
        param.Add("stageId", stageId);
        param.Add("packId", packId);
        param.Add("assetName", assetName);
        param.Add("description", description);
        // Keys and types must match the casts in ClearScreenState.OnEnter; rewardCarrot is boxed
        // as int and unboxed with an int cast.
        param.Add("rewardCarrot", rewardCarrot);

        Instance.stateManager.ChangeState("Clear", param);
    }

    #endregion


    /// <summary>
    /// 指定した画面の現在のステートを取得する
    /// </summary>
    /// <param name="screenName">Screen name.</param>
    public ScreenState GetState(string screenName)
    {
        return _stateManager.GetState(screenName).GetComponent<ScreenState>();
    }

    /// <summary>
    /// 指定した画面に遷移する
    /// </summary>
    /// <param name="view">View.</param>
    public ScreenState GoTo(string view)
    {
        var current = _stateManager.ChangeState(view);
        // Unity's object truth test yields null here when ChangeState returns null or a destroyed
        // object.
        if (current) return current.GetComponent<ScreenState>();
        else return null;
    }

    /// <summary>
    /// 直前の画面に遷移する
    /// </summary>
    public void GoToLastView()
    {
        GoTo(_stateManager.lastStateName);
    }

    /// <summary>
    /// 予約された画面に遷移する
    /// </summary>
    public void GoToReservedView()
    {
        GoTo(_stateManager.reservedStateName);
    }

    protected override void Awake()
    {
        _stateManager = gameObject.AddComponent<StateManager>();
        _stateManager.states =
          screenNames
          .Select(scrName =>
          {
              var scr = new GameObject(scrName);
              // Looks the type up by name, e.g. Clear gives ClearScreenState; a name with no such
              // type falls back to the plain ScreenState, which just loads its prefab.
              var type = System.Type.GetType(scrName + "ScreenState");
              if (type != null) scr.AddComponent(type);
              else scr.AddComponent<ScreenState>();
              // The child's name is later used by ScreenState.OnEnter as its Resources path, and
              // its scale is reset after parenting.
              scr.transform.parent = transform;
			  scr.transform.localScale = Vector3.one;
              return scr;
          })
          .ToArray();
        _stateManager.stateChanged += OnStateChanged;

        _stateManager.ChangeState("Title");
    }

    
    private void OnStateChanged(System.Object sender, StateChangedEventArgs e)
    {
        // Runs after every state change, freeing assets the destroyed screen no longer references.
        Resources.UnloadUnusedAssets();
    }

    public void ShowLoadingStageScreen(string description)
    {
        GameObject loadingStage = InstantiateLoadingStageForAndroid();
        loadingStage.GetComponent<LoadingStage>().Init(description);
    }

    private GameObject InstantiateLoadingStageForAndroid()
    {
        // Aspect is width over height: 4:3 gives about 1.33 and picks the iPad prefab, while 16:9
        // gives about 1.78 and picks the iPhone 6 one.
        if (ScreenAspect <= 1.34f)
        {
            return Instantiate<GameObject>(loadingStagePrefabForiPad);
        }
        else
        {
            return Instantiate<GameObject>(loadingStagePrefabForiPhone6);
        }
    }
}
