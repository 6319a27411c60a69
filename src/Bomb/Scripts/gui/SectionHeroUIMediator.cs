/*
 * Drives the hero screen. RefreshData reads the save data and config, computes the hero's current
 * stats and fight power plus the stats one star up and one level up, and fills the labels, skill
 * bars, two stat cards and the upgrade and star-up buttons. It also creates the 3D model once. The
 * click handlers spend items through PlayerModel, advance the hero, then call RefreshData again.
 * The handlers read fields cached by RefreshData (levels, stars, price, fight powers) and use
 * _hero3D, so RefreshData must have run with the section unlocked before any button is clicked.
 */
using Bomb.Scripts.configs;
using Bomb.Scripts.controllers;
using FairyGUI;

namespace Bomb.Scripts.gui {
public class SectionHeroUIMediator : NTUIMediatorBase {
  private GComponent num1;
  private GComponent num2;
  private GComponent num3;

  private GButton settingsBtn;
  private GTextField nicknameTf;
  private GTextField powerTf;
  private GTextField levelTf;
  private HeroUpgradeBtnMediator upgradeBtn;
  private HeroUpgradeBtnMediator starupBtn;
  private HeroCardMediator heroCard1;
  private HeroCardMediator heroCard2;
  private GComponent starIcon;
  private GComponent starsBar;
  private HeroSkillBarMediator skill1;
  private HeroSkillBarMediator skill2;
  private HeroSkillBarMediator skill3;
  private Controller activeTab;
  private GObject tab1Bubble;
  private GObject tab0Bubble;
  private GGraph _hero3DPlacer;
  private UI3DTroopController _hero3D;
  private GTextField lockedTitle2;

  /// <summary>
  /// Set on every RefreshData; OnClickUpgrade reads heroLvs[0] from it right after LevelupHero to
  /// find the level just reached.
  /// </summary>
  SaveVO saveVO;
  /// <summary>
  /// Coin cost of the next level, taken from the current level's heroGold; only updated while the
  /// level is below 1000.
  /// </summary>
  int upgradePrice;

  /// <summary>
  /// Current stats from CalcHeroVals for the current star and level; walkSpeed is overwritten by
  /// each later CalcHeroVals call, so only the last write survives.
  /// </summary>
  float curHp;
  float curAttack;
  float walkSpeed;
  uint curFightPower;

  /// <summary>
  /// Stats one star up at the same level, and one level up at the same star; they feed the preview
  /// card and the fight powers shown in the upgrade panels.
  /// </summary>
  float nextStarHp;
  float nextLvHp;
  float nextStarAttack;
  float nextLvAttack;

  uint nextStarFightPower;
  uint nextLvFightPower;

  int nextHeroLv;
  /// <summary>
  /// Equals curHeroStar when no wizard exists for the next star, which marks the highest quality.
  /// </summary>
  byte _nextHeroStar;
  int curHeroLv;
  byte curHeroStar;

  /// <summary>
  /// Wraps named children in sub-mediators; all three skill bars share OnClickSkill, and
  /// onClick.Set replaces any earlier click handler on the two buttons.
  /// </summary>
  public SectionHeroUIMediator(GComponent inputUI) : base(inputUI) {
    nicknameTf = _mainView.GetChild("nicknameTf").asTextField;
    levelTf = _mainView.GetChild("levelTf").asTextField;
    starIcon = _mainView.GetChild("starIcon").asCom;
    powerTf = _mainView.GetChild("powerTf").asTextField;
    starsBar = _mainView.GetChild("starsBar").asCom;

    tab0Bubble = _mainView.GetChild("tab0").asCom.GetChild("bubble");
    tab1Bubble = _mainView.GetChild("tab1").asCom.GetChild("bubble");

    upgradeBtn = new HeroUpgradeBtnMediator(_mainView.GetChild("upgradeBtn").asButton);
    starupBtn = new HeroUpgradeBtnMediator(_mainView.GetChild("starupBtn").asButton);
    heroCard1 = new HeroCardMediator(_mainView.GetChild("hero1").asCom);
    heroCard2 = new HeroCardMediator(_mainView.GetChild("hero2").asCom);

    skill1 = new HeroSkillBarMediator(_mainView.GetChild("skillBar0").asCom, OnClickSkill);
    skill2 = new HeroSkillBarMediator(_mainView.GetChild("skillBar1").asCom, OnClickSkill);
    skill3 = new HeroSkillBarMediator(_mainView.GetChild("skillBar2").asCom, OnClickSkill);

    _hero3DPlacer = _mainView.GetChild("hero3DPlacer").asGraph;

    activeTab = _mainView.GetController("activeTab");

    upgradeBtn.ui.onClick.Set(OnClickUpgrade);
    starupBtn.ui.onClick.Set(OnClickStarup);
    lockedTitle2 = _mainView.GetChild("locked").asCom.GetChild("title2").asTextField;
  }

  void OnClickStarup() {
    ConfigService conf = ConfigService.getInstance();
    // Uses the star cached by the last RefreshData rather than reading the save again.
    NTStarWizard starWizardNext = conf.GetHeroWizardByStar(_nextHeroStar);

    // A null wizard means there is no next star, so the else branch shows the highest-quality
    // alert.
    if (starWizardNext != null) {
      // The level requirement is checked again here because the button stays clickable even when
      // it shows the hero as not ready.
      if (curHeroLv < starWizardNext.requireLv) {
        UIService.getInstance().ShowAlert(starWizardNext.requireLv + "级才可以觉醒");
        return;
      }

      // When UseItem reports that too few items are held, nothing further happens and no alert is
      // shown.
      bool consumed = PlayerModel.getInstance().UseItem(starWizardNext.costItemId, starWizardNext.costItemNum);
      if (consumed) {
        NTCsvWizard heroWizard = conf.GetHeroWizardByLevel(curHeroLv);

        // Both powers are copied before StarupHero and RefreshData overwrite the cached fields.
        uint curPower = curFightPower;
        uint nextPower = nextStarFightPower;
        string picStr = "ui://icons/wizard" + heroWizard.type;

        // The skill passed is one below the new star, e.g. going from star 2 to 3 passes skill 2.
        NTCsvSkill starSkill = conf.GetHeroSkill(_nextHeroStar - 1);

        StarupPanelUIMediator starup =
            new StarupPanelUIMediator(StarupPanelUIMediator.MODE_STARUP, heroWizard.name, heroWizard.name, curHeroStar, _nextHeroStar, curPower, nextPower, picStr, starSkill);

        starup.ShowInRoot();

        PlayerModel.getInstance().StarupHero();
        RefreshData();

        SfxService.UiSfx("ui_UpCharacter");
        _hero3D.PlayEffect(ConfigService.getInstance().GameConfig.PrefabEffectHeroUpgrade, 2f);
      }
    } else {
      UIService.getInstance().ShowAlert("已达最高品质");
    }
  }

  void OnClickUpgrade() {
    // While the breakthrough cooldown is running, a click offers a rewarded ad instead of a coin
    // level-up, and the ad reward performs the level-up.
    System.DateTime utcTimeEnd = CdRefreshHelper.ParseUpgradeCdEndTime(PlayerModel.getInstance().GetCdBreakthroughTimeHero());

    // A positive tick difference means the cooldown end is still in the future.
    if ((utcTimeEnd - System.DateTime.Now).Ticks > 0) {
      AdService.ShowRewardedAd(OnAdBreakthrough);
      return;
    }

    bool consumed = PlayerModel.getInstance().UseItem(PlayerModel.COIN_ID, upgradePrice);
    if (consumed) {
      PlayerModel.getInstance().LevelupHero();
      SfxService.UiSfx("ui_UpCharacter");
      _hero3D.PlayEffect(ConfigService.getInstance().GameConfig.PrefabEffectHeroUpgrade, 2f);

      // Reads the level just reached; when that level has a breachTime, a new cooldown starts,
      // with breachTime divided by 1000 first (e.g. 30000 becomes 30).
      int curLv = saveVO.heroLvs[0];
      NTCsvLevel levelData = ConfigService.getInstance().GetLevel(curLv);
      if (levelData.breachTime > 0) {
        PlayerModel.getInstance().SetCdBreakthroughTimeHero(
            PlayerModel.CalcUpgradeCdEndTime(levelData.breachTime / 1000.0f));
      }

      RefreshData();
    }
  }

  void OnAdBreakthrough() {
    // Resets the cooldown to CalcUpgradeCdEndTime(0). The level-up then happens without spending
    // coins, and the panel shows the current and next-level wizard names with the same star on
    // both sides.
    PlayerModel.getInstance().SetCdBreakthroughTimeHero(PlayerModel.CalcUpgradeCdEndTime(0));

    ConfigService conf = ConfigService.getInstance();
    NTCsvWizard heroWizard = conf.GetHeroWizardByLevel(curHeroLv);
    NTCsvWizard heroWizardNext = conf.GetHeroWizardByLevel(nextHeroLv);

    uint curPower = curFightPower;
    // Copied before LevelupHero and RefreshData recompute it; at the 1000 cap it equals
    // curFightPower.
    uint nextPower = nextLvFightPower;
    string picStr = "ui://icons/wizard" + heroWizard.type;

    StarupPanelUIMediator starup =
        new StarupPanelUIMediator(StarupPanelUIMediator.MODE_BREAK, heroWizard.name, heroWizardNext.name, curHeroStar, curHeroStar, curPower, nextPower, picStr, null);

    starup.ShowInRoot();

    PlayerModel.getInstance().LevelupHero();
    RefreshData();

    SfxService.UiSfx("ui_UpCharacter");
    _hero3D.PlayEffect(ConfigService.getInstance().GameConfig.PrefabEffectHeroUpgrade, 2f);
    /* Task */
    PlayerModel.getInstance().AddTaskNum(TaskIdDefines.BreakThrough, 1, true);
  }

  void OnClickSkill() {
    activeTab.SetSelectedIndex(1);
  }

  public void RefreshData() {
    saveVO = PlayerModel.getInstance().saveVO;
    ConfigService conf = ConfigService.getInstance();

    // The section is locked while rankId is below this coefficient's param1; the else branch at
    // the end shows the rank that unlocks it.
    int lockLv = conf.GetCoef("Unlocker_HeroUi").param1;
    bool isLocked = saveVO.rankId < lockLv;

    _mainView.GetController("locked").SetSelectedIndex(isLocked ? 1 : 0);

    if (!isLocked) {
      // Only the first hero is shown, so index 0 of heroLvs, heroStars and HeroesList is used
      // throughout.
      HeroConfig heroConfig = conf.GameConfig.HeroesList[0];

      curHeroLv = saveVO.heroLvs[0];
      curHeroStar = saveVO.heroStars[0];
      conf.CalcHeroVals(curHeroStar, curHeroLv, out curHp, out curAttack, out walkSpeed);

      nicknameTf.text = saveVO.playerNickname;
      levelTf.text = "等级：" + curHeroLv;

      GTextField starTitleTf = starIcon.GetChild("title").asTextField;

      starTitleTf.text = conf.GetStarString(curHeroStar);
      starTitleTf.color = conf.GetStarColor(curHeroStar);

      curFightPower = FightPowerUtils.CalcFightPower(curAttack, curHp);
      powerTf.text = BigNumberFormat.format(curFightPower);
      // The star controller page index equals the star count.
      starsBar.GetController("star").SetSelectedIndex(curHeroStar);

      skill1.SetSkillCsv(heroConfig.Skills[0], conf.GetHeroSkill(0), curHeroStar, curHeroLv);
      skill2.SetSkillCsv(heroConfig.Skills[1], conf.GetHeroSkill(1), curHeroStar, curHeroLv);
      skill3.SetSkillCsv(heroConfig.Skills[2], conf.GetHeroSkill(2), curHeroStar, curHeroLv);

      // The 3D model is created on the first unlocked refresh and reused afterwards.
      if (_hero3D == null) {
        _hero3D = GUI3DHelper.MakeGUI3D(heroConfig, _hero3DPlacer);
      }


      // First assumes the next star exists. It falls back to the current star below when the
      // config has no wizard for it.
      _nextHeroStar = (byte)(curHeroStar + 1);
      bool isStarupReady = false;
      // Zeroed so a maxed hero does not keep the previous refresh's preview values.
      nextStarHp = 0;
      nextStarAttack = 0;

      NTStarWizard starWizardNext = conf.GetHeroWizardByStar(_nextHeroStar);
      if (starWizardNext != null) {
        conf.CalcHeroVals(_nextHeroStar, curHeroLv, out nextStarHp, out nextStarAttack, out walkSpeed);
        nextStarFightPower = FightPowerUtils.CalcFightPower(nextStarAttack, nextStarHp);

        isStarupReady = curHeroLv >= starWizardNext.requireLv;

        starupBtn.ui.visible = true;
        starupBtn.SetStarup(starWizardNext.costItemId, starWizardNext.costItemNum, starWizardNext.requireLv, isStarupReady);
      } else {
        _nextHeroStar = curHeroStar;
        starupBtn.ui.visible = false;
      }

      // Both tab bubbles only reflect the level requirement; whether the star-up items are held is
      // not checked.
      tab0Bubble.visible = tab1Bubble.visible = isStarupReady;

      heroCard1.SetData(curHeroStar, (int)(curAttack), (int)curHp);
      // The preview card appears only when a higher star was found above.
      if (_nextHeroStar > curHeroStar) {
        heroCard2.ui.visible = true;
        heroCard2.SetData(_nextHeroStar, (int)(nextStarAttack), (int)nextStarHp);
      }
      else {
        heroCard2.ui.visible = false;
      }

      bool canUpgrade = false;

      // Level 1000 is the cap. At the cap the upgrade button is hidden and nextLvFightPower is set
      // to the current power.
      if (curHeroLv < 1000)
      {
        nextHeroLv = curHeroLv + 1;

        upgradeBtn.ui.visible = true;
        upgradeBtn.SetCd(PlayerModel.getInstance().GetCdBreakthroughTimeHero());

        NTCsvLevel levelData = conf.GetLevel(curHeroLv);
        upgradePrice = levelData.heroGold;

        // canUpgrade only changes how the button looks; the click still depends on UseItem
        // succeeding.
        canUpgrade = upgradePrice <= PlayerModel.getInstance().coin;
        upgradeBtn.SetData(upgradePrice, canUpgrade);

        conf.CalcHeroVals(curHeroStar, nextHeroLv, out nextLvHp, out nextLvAttack, out walkSpeed);
        nextLvFightPower = FightPowerUtils.CalcFightPower(nextLvAttack, nextLvHp);
      } else {
        upgradeBtn.ui.visible = false;
        nextLvFightPower = curFightPower;
      }
    }
    else {
      NTCsvRank rankData = ConfigService.getInstance().GetRankById(lockLv);
      lockedTitle2.text = string.Format("{0}{1}段解锁", rankData.rankName, rankData.rankLv);
    }
  }
}
}
