/*
 * Manages the FairyGUI-based screens through a private-constructor singleton. Tick, called once
 * per frame, caches Unity's time values, which other code reads, such as debuff timing. Mediators
 * for the main, background and battle UI are created lazily on first access. The screen flow runs
 * ShowLoading, ShowMain, ShowEnterBattle, ShowBattle, then ShowBattleReward, with each step
 * swapping visible panels and background music. Offline gold is deferred by a flag until the main
 * screen is showing.
 */
using Bomb.Scripts.gui;
using Bomb.Scripts.ngui;

using DarkTonic.MasterAudio;

using FairyGUI;

using UnityEngine;

/**
 * 基于FariyGUI的UI管理。
 */
public class UIService
{
  public int playerIntentHeroSkillIdx = -1;

  private UGUICanvas _canvas;
  private static UIService _instance;
  public Vector2 playerIntendDirection;
  /// <summary>
  /// The value changes only when Tick runs, so it stays at its last value between frames.
  /// </summary>
  public float time;
  public float deltaTime;

  private MainUIBg _mainUiBg;
  private MainUIMediator _mainUi;
  private BattleUIMediator _battleUiMediator;
  private bool needShowOfflineGold = false;

  private bool IsInMain = false;

  /// <summary>
  /// Each mediator is created on first access and reused afterward.
  /// </summary>
  public MainUIMediator mainUi => _mainUi ?? (_mainUi = new MainUIMediator());

  public MainUIBg mainBg => _mainUiBg ?? (_mainUiBg = new MainUIBg());

  public BattleUIMediator battleUiMediator => _battleUiMediator ?? (_battleUiMediator = new BattleUIMediator());


  public static UIService getInstance()
  {
    if (_instance == null) _instance = new UIService();
    return _instance;
  }

  private UIService()
  {
  }

  /// <summary>
  /// This must be called before CreateLifeBar or CreateHeroBar, which use the canvas directly.
  /// </summary>
  public void BindViews(UGUICanvas canvas)
  {
    _canvas = canvas;
  }

  public void Tick()
  {
    time = Time.time;
    deltaTime = Time.deltaTime;
    // Every Escape press opens a new quit confirmation dialog.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      new DialogMediator().AsQuitConfirm();
    }
  }

  public LifeBar CreateLifeBar(TroopController troopController)
  {
    return _canvas.CreateLifeBar(troopController);
  }

  public Bomb.Scripts.ugui.HeroBar CreateHeroBar(HeroController heroController)
  {
    return _canvas.CreateHeroBar(heroController);
  }

  public void PrepareFairyGUI()
  {
    UIConfig.defaultFont = "jyyt";
    UIConfig.buttonSound = new NAudioClip(Resources.Load<AudioClip>("button"));
    // 底层
    UIPackage.AddPackage("common");
    // These packages must be added before any mediator that uses their components is created.
    UIPackage.AddPackage("battle");
    // 动态图标
    UIPackage.AddPackage("icons");
  }

  public void ShowLoading()
  {
    mainBg.ShowInRoot();
  }

  public void ShowMain()
  {
    // Hiding the battle UI first creates its mediator on the first visit if it did not exist yet.
    battleUiMediator.HideInRoot();

    mainBg.HideInRoot();
    mainUi.ShowInRoot();
    mainUi.RefreshAll();

    // This flag lets ShowOfflineGold display at once when called while the main screen is up, and
    // defer otherwise.
    IsInMain = true;

    //显示离线产金币界面
    ShowOfflineGoldIfNeed();

    //显示每日签到
    ShowDailySignIfNeed();

    UnlockedPanelMediator.AutoCreateIfNeed();

    TroopUnlockMediator.AutoCreateIfNeed();

    //  可能是關卡完成的，可能是剛進遊戲回主界面的。
    SfxService.SetBgm(SfxService.BGM_LOBBY);
  }

  public void ShowEnterBattle(System.Action cb)
  {
    mainUi.HideInRoot();
    IsInMain = false;
    // The callback runs once, when the enter-battle sequence finishes.
    new EnterBattleUIMediator().OnFinish.AddOnce(cb);
    // Switching to BGM_NONE stops the lobby playlist, so the start jingle plays without music.
    SfxService.SetBgm(SfxService.BGM_NONE);
    SfxService.GameStartSfx();
  }

  public void ShowBattle()
  {
    battleUiMediator.ShowInRoot();
    battleUiMediator.StartBattle();
    SfxService.SetBgm(SfxService.BGM_BATTLE);
  }

  public void NoticeDead(Color attackerColor, string attackerName, Color receiverColor, string receiverName)
  {
    battleUiMediator.NoticeDead(attackerColor, attackerName, receiverColor, receiverName);
  }

  public void ShowBattleReward(System.Action cb)
  {
    battleUiMediator.EndBattle();
    new BattleRewardMediator().OnFinish.AddOnce(cb);
  }

  public void ShowReward()
  {
    RewardPanelUIMediator rewardMediator = new RewardPanelUIMediator();
    rewardMediator.ShowInRoot();
  }


  public void ShowAlert(string richText)
  {
    new AlertUIMediator(richText).ShowInRoot();
  }


  public void ShowOfflineGold()
  {
    // When not on the main screen, the flag waits for the next ShowMain to show the panel.
    needShowOfflineGold = true;
    if (IsInMain)
    {
      ShowOfflineGoldIfNeed();
      return;
    }
  }


  private void ShowOfflineGoldIfNeed()
  {
    if (needShowOfflineGold)
    {
      string durationStr;
      int goldCount = PlayerModel.getInstance().CalcOfflineGold(out durationStr);
      // With zero gold, no panel is shown, but the flag is still cleared below.
      if (goldCount > 0)
      {
        new OfflineGoldPanelMediator(durationStr, goldCount).ShowInRoot();
      }

      needShowOfflineGold = false;
    }
  }

  private void ShowDailySignIfNeed()
  {
    if (PlayerModel.getInstance().CalcNeedShowDailySign())
    {
      new DailySignPanelMediator().ShowInRoot();
    }
  }
}
