/*
 * Drives the shop tab, which has an ad-rewarded gem card (b1), an ad-rewarded coin card (s0) and
 * two cards that trade gems for coins (s1, s2). Coin amounts scale with the first hero's level
 * through config coefficients read once in the constructor. The ad reward handlers change counters
 * and cooldown end times directly on saveVO and then redraw their card. RefreshData must run
 * first, because it sets saveVO and computes gold1Num.
 */
using System.Collections.Generic;
using FairyGUI;

namespace Bomb.Scripts.gui {
public class SectionShopUIMediator : NTUIMediatorBase {
  private ShopBigCardMediator b1;
  private ShopBigCardMediator b2;
  private ShopSmallCard1Mediator s0;
  private ShopSmallCard2Mediator s1;
  private ShopSmallCard2Mediator s2;

  /// <summary>
  /// Read once at construction, so config changes after that are not picked up.
  /// </summary>
  NTCsvCoef coefGold1;
  NTCsvCoef coefGold2;
  NTCsvCoef coefGold3;

  private GTextField lockedTitle2;

  /// <summary>
  /// Coin amounts computed by the refresh methods; gold1Num is what the coin ad reward grants.
  /// </summary>
  int gold1Num;
  int gold2Num;
  int gold3Num;
  SaveVO saveVO;

  public SectionShopUIMediator(GComponent inputUI) : base(inputUI) {
    b1 = new ShopBigCardMediator(_mainView.GetChild("b1").asCom, OnClickAdGem);
    s0 = new ShopSmallCard1Mediator(_mainView.GetChild("s0").asCom, OnClickAdCoin);
    s1 = new ShopSmallCard2Mediator(_mainView.GetChild("s1").asButton, OnClickBuyCoin);
    s2 = new ShopSmallCard2Mediator(_mainView.GetChild("s2").asButton, OnClickBuyCoin);

    coefGold1 = ConfigService.getInstance().GetCoef("Shop_Gold1");
    coefGold2 = ConfigService.getInstance().GetCoef("Shop_Gold2");
    coefGold3 = ConfigService.getInstance().GetCoef("Shop_Gold3");

    lockedTitle2 = _mainView.GetChild("locked").asCom.GetChild("title2").asTextField;
  }

  void RefreshB1() {
    b1.Refresh(5, saveVO.shopDiamondUsed, saveVO.cdTimeShopDiamond);
  }

  void OnClickAdGem() {
    AdService.ShowRewardedAd(OnRewardGem);
  }

  void OnRewardGem() {
    // The random amount is keyed on the count including this claim, so the first claim of the day
    // passes 1.
    int num = ConfigService.getInstance().GetRandomGem(saveVO.shopDiamondUsed + 1);
    saveVO.shopDiamondUsed++;
    saveVO.cdTimeShopDiamond = PlayerModel.CalcUpgradeCdEndTime(60.0d);

    OnGetItem(PlayerModel.GEM_ID, num);
    RefreshB1();

    /* Task */
    PlayerModel.getInstance().AddTaskNum(TaskIdDefines.OpenAnyChest, 1, true);
  }

  void RefreshS0() {
    int curLv = saveVO.heroLvs[0];

    // The product of param2, param3 and hero level, e.g. 10 × 2 × level 5 gives 100 coins.
    gold1Num = coefGold1.param2 * coefGold1.param3 * curLv;
    s0.Refresh(coefGold1.param1, saveVO.shopGold1Used, gold1Num, saveVO.cdTimeShopGold1);
  }

  void OnClickAdCoin() {
    AdService.ShowRewardedAd(OnRewardCoin);
  }

  void OnRewardCoin() {
    saveVO.shopGold1Used++;
    saveVO.cdTimeShopGold1 = PlayerModel.CalcUpgradeCdEndTime(60.0d);
    OnGetItem(PlayerModel.COIN_ID, gold1Num);
    RefreshS0();

    /* Task */
    PlayerModel.getInstance().AddTaskNum(TaskIdDefines.OpenAnyChest, 1, true);
  }

  void RefreshS1() {
    // Each card's coins are hero level × param1 × param2, and its gem price is param5[1].
    gold2Num = saveVO.heroLvs[0] * coefGold2.param1 * coefGold2.param2;
    s1.Refresh(gold2Num, coefGold2.param5[1]);

    gold3Num = saveVO.heroLvs[0] * coefGold3.param1 * coefGold3.param2;
    s2.Refresh(gold3Num, coefGold3.param5[1]);
  }

  void OnClickBuyCoin(EventContext context) {
    // The sender's data is read as a list holding the coin amount at 0 and the gem cost at 1. The
    // card is not redrawn and no panel is shown afterwards.
    List<int> data = (List<int>)((GObject)context.sender).data;
    bool consumed = PlayerModel.getInstance().UseItem(PlayerModel.GEM_ID, data[1]);
    if (consumed) {
      PlayerModel.getInstance().AddItem(PlayerModel.COIN_ID, data[0]);

      /* Task */
      PlayerModel.getInstance().AddTaskNum(TaskIdDefines.OpenAnyChest, 1, true);
      SfxService.UiSfx("ui_shopBox");
    }
  }

  void OnGetItem(int itemId, int num) {
    PlayerModel.getInstance().AddItem(itemId, num);
    ItemGotPanelUIMediator itemGot = new ItemGotPanelUIMediator(itemId, num);
    itemGot.ShowInRoot();
  }


  public void RefreshData() {
    int lockLv = ConfigService.getInstance().GetCoef("Unlocker_ShopUi").param1;
    // The lock test reads SaveService's saveVO, while the cards below read PlayerModel's.
    bool isLocked = SaveService.getInstance().saveVO.rankId < lockLv;

    _mainView.GetController("locked").SetSelectedIndex(isLocked ? 1 : 0);

    saveVO = PlayerModel.getInstance().saveVO;

    if (!isLocked) {
      // Called before the cards read their daily counters and cooldowns.
      PlayerModel.getInstance().RefreshDaily();

      RefreshB1();
      RefreshS0();
      RefreshS1();
    }
    else {
      NTCsvRank rankData = ConfigService.getInstance().GetRankById(lockLv);
      lockedTitle2.text = string.Format("{0}{1}段解锁", rankData.rankName, rankData.rankLv);
    }
  }
}
}
