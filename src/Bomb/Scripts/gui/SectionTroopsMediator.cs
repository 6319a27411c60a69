/*
 * Shows one list item per troop config, creates them on the first unlocked refresh and reuses them
 * afterwards. On each refresh it sets every item's troop and enables only the items whose rank
 * unlock coefficient has been reached.
 */
using System.Collections.Generic;
using FairyGUI;

namespace Bomb.Scripts.gui {
public class SectionTroopsMediator : NTUIMediatorBase {
  private GList list;
  private bool isInited;
  private List<TroopLiMediator> troopLiUIList;
  private List<bool> troopUnlockedList;

  private SaveVO _saveVO;
  private GTextField lockedTitle2;

  public SectionTroopsMediator(GComponent inputUI) : base(inputUI) {
    list = _mainView.GetChild("list").asList;
    lockedTitle2 = _mainView.GetChild("locked").asCom.GetChild("title2").asTextField;
  }

  /// <summary>
  /// The isInited guard means items are created only once, so troops added to the config later are
  /// not shown.
  /// </summary>
  void InitListOnce() {
    if (isInited) {
      return;
    }

    isInited = true;

    ConfigService cs = ConfigService.getInstance();
    List<TroopConfig> configs = cs.GameConfig.TroopsList;

    troopLiUIList = new List<TroopLiMediator>();
    troopUnlockedList = new List<bool>();
    foreach (TroopConfig cfg in configs) {
      TroopLiMediator li = new TroopLiMediator();
      troopLiUIList.Add(li);

      list.AddChild(li.ui);

      troopUnlockedList.Add(false);
    }
  }

  public void RefreshData() {
    _saveVO = SaveService.getInstance().saveVO;

    int lockLv = ConfigService.getInstance().GetCoef("Unlocker_SoldierUi").param1;
    bool isLocked = _saveVO.rankId < lockLv;

    _mainView.GetController("locked").SetSelectedIndex(isLocked ? 1 : 0);

    if (!isLocked) {
      InitListOnce();

      // Only five entries are set here, so at least five troop configs are needed. Any further
      // troops keep the false set in InitListOnce and stay disabled.
      troopUnlockedList[0] = _saveVO.rankId >= ConfigService.getInstance().GetCoef("Unlocker_SoldierSkill_1").param1;
      troopUnlockedList[1] = _saveVO.rankId >= ConfigService.getInstance().GetCoef("Unlocker_SoldierSkill_2").param1;
      troopUnlockedList[2] = _saveVO.rankId >= ConfigService.getInstance().GetCoef("Unlocker_SoldierSkill_3").param1;
      troopUnlockedList[3] = _saveVO.rankId >= ConfigService.getInstance().GetCoef("Unlocker_SoldierSkill_4").param1;
      troopUnlockedList[4] = _saveVO.rankId >= ConfigService.getInstance().GetCoef("Unlocker_SoldierSkill_5").param1;

      ConfigService cs = ConfigService.getInstance();
      List<TroopConfig> configs = cs.GameConfig.TroopsList;

      for (int i = 0; i < configs.Count; i++) {
        troopLiUIList[i].SetTroop(configs[i]);
        // A locked troop still shows its data but cannot be interacted with.
        troopLiUIList[i].ui.enabled = troopUnlockedList[i];
      }
    }
    else {
      NTCsvRank rankData = ConfigService.getInstance().GetRankById(lockLv);
      lockedTitle2.text = string.Format("{0}{1}段解锁", rankData.rankName, rankData.rankLv);
    }
  }
}
}
