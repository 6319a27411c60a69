/*
 * Manages the skill screen. The shelf shows the equipped skills plus empty slots up to three, and
 * myList shows every other configured skill. List items come from a reusable pool through Spawn
 * and are rebuilt on every RefreshData. Equipping takes two steps: OnUse stores a pending skill
 * and enters the replace state, and the next OnChosen on a shelf slot either fills an empty slot
 * or swaps out an equipped skill. When no skill is pending, OnChosen opens an info panel instead.
 * Each change marks the save dirty and rebuilds the lists.
 */
using System.Collections.Generic;
using Bomb.Scripts.configs;
using DesperateDevs.Utils;
using FairyGUI;

using UnityEngine;

namespace Bomb.Scripts.gui {
public class SectionSkillsMediator : NTUIMediatorBase {
  const int STATE_LISTALL = 0;
  const int STATE_REPLACE = 1;

  private GList shelf;
  private GList myList;

  /// <summary>
  /// Cursor into skillLiMediators; ClearLi resets it to 0 so each rebuild reuses the pool from the
  /// start.
  /// </summary>
  private int _nextSkillLi;

  private SaveVO _saveVO;
  private GTextField lockedTitle2;

  private GList _skillNumTf;

  private List<SkillConfig> _allskillList;
  private SkillLiMediator _selectedSkill;
  private Controller _stateControl;

  private List<SkillLiMediator> skillLiMediators =
      new List<SkillLiMediator>();

  /// <summary>
  /// Skill waiting to be placed on the shelf; -1 means none.
  /// </summary>
  private int _curDragSkillIndex = -1;

  /// <summary>
  /// Skill whose item plays an effect on the next rebuild; RefreshData resets it to -1 afterwards.
  /// </summary>
  private int _effectSkillIndex = -1;

  public SectionSkillsMediator(GComponent inputUI) : base(inputUI) {
    shelf = _mainView.GetChild("shelf").asList;
    myList = _mainView.GetChild("myList").asList;
    _skillNumTf = _mainView.GetChild("skillNumTf").asList;
    _stateControl = _mainView.GetController("state");

    lockedTitle2 = _mainView.GetChild("locked").asCom.GetChild("title2").asTextField;

    _allskillList = ConfigService.getInstance().GameConfig.Skills;

    _selectedSkill = new SkillLiMediator(_mainView.GetChild("selectedSkill").asCom);
  }

  private SkillLiMediator Spawn() {
    // A new item is made only when the cursor reaches the end of the pool, so each item gets its
    // signal listeners exactly once.
    if (skillLiMediators.Count <= _nextSkillLi) {
      SkillLiMediator mediator = new SkillLiMediator();
      mediator.OnBuySignal.AddListener(OnBuy);
      mediator.OnUseSignal.AddListener(OnUse);
      mediator.OnChosenSignal.AddListener(OnChosen);

      skillLiMediators.Add(mediator);
    }

    SkillLiMediator liMediator = skillLiMediators[_nextSkillLi];
    _nextSkillLi++;
    return liMediator;
  }

  private void OnUse(int skillIndex) {
    _curDragSkillIndex = skillIndex;

    _selectedSkill.SetMode(SkillLiMediator.MODE_ON_SHELF);
    _selectedSkill.SetSkillVO(skillIndex);

    _stateControl.SetSelectedIndex(STATE_REPLACE);

    // The first three pooled items are always shelf slots, because RefreshData adds equipped
    // skills and then empty slots up to three before anything else.
    for (int i = 0; i < 3; i++) {
      skillLiMediators[i].Glow = true;
    }
  }

  private void OnChosen(int skillIndex) {
    if (_curDragSkillIndex == -1) {
      if (skillIndex > -1) {
        if (_saveVO.playerSkills.Contains(skillIndex)) {
          SkillUpgradeInfoPanelMediator skillInfoPanel = new SkillUpgradeInfoPanelMediator(skillIndex);
          skillInfoPanel.ShowInRoot();
        } else {
          SkillInfoPanelMediator skillInfoPanel = new SkillInfoPanelMediator(skillIndex);
          skillInfoPanel.ShowInRoot();
        }
      }
      return;
    }

    // An empty slot reports -1, so the pending skill is appended to the equipped list.
    if (skillIndex == -1) {
      _saveVO.playerUsingSkills.Add(_curDragSkillIndex);
    } else {
      // Swaps in place to keep the slot's position. If the chosen skill is not equipped, the list
      // is unchanged but the pending state is still cleared.
      int index = _saveVO.playerUsingSkills.IndexOf(skillIndex);
      if (index > -1) {
        _saveVO.playerUsingSkills.RemoveAt(index);
        _saveVO.playerUsingSkills.Insert(index, _curDragSkillIndex);
      }
    }

    _effectSkillIndex = _curDragSkillIndex;
    _curDragSkillIndex = -1;

    SaveService.getInstance().MarkDirty();
    RefreshData();
    SfxService.UiSfx("ui_SoldierHecheng");
  }

  private void OnBuy(int skillIndex) {
    // Price comes from the level-1 row, with propsPurchase holding the item id at 0 and the amount
    // at 1. Buying only adds the skill to the owned list and does not equip it.
    NTCsvSkill skillCsv = ConfigService.getInstance().GetPlayerSkill(skillIndex, 1);
    int csvNeedItemId = skillCsv.propsPurchase[0];
    int csvNeedPrice = skillCsv.propsPurchase[1];

    bool consumed = PlayerModel.getInstance().UseItem(csvNeedItemId, csvNeedPrice);
    if (consumed) {
      _effectSkillIndex = skillIndex;
      _saveVO.playerSkills.Add(skillIndex);

      SaveService.getInstance().MarkDirty();
      RefreshData();
      SfxService.UiSfx("ui_SoldierHecheng");
    }
  }

  private void ClearLi() {
    _nextSkillLi = 0;

    // Only detaches the views; the mediators stay in the pool for reuse.
    shelf.RemoveChildren();
    myList.RemoveChildren();
  }

  public void RefreshData() {
    _saveVO = SaveService.getInstance().saveVO;

    int lockLv = ConfigService.getInstance().GetCoef("Unlocker_SkillUi").param1;
    bool isLocked = _saveVO.rankId < lockLv;

    _mainView.GetController("locked").SetSelectedIndex(isLocked ? 1 : 0);

    if (!isLocked) {
      // Each rebuild also leaves the replace state.
      _stateControl.SetSelectedIndex(STATE_LISTALL);

      List<SkillConfig> skillList = ConfigService.getInstance().GameConfig.Skills;

      ClearLi();

      // Shelf order follows playerUsingSkills order.
      foreach (int skillIndex in _saveVO.playerUsingSkills) {
        SkillLiMediator liMediator = Spawn();
        shelf.AddChild(liMediator.ui);
        liMediator.SetMode(SkillLiMediator.MODE_ON_SHELF);
        liMediator.Glow = false;
        liMediator.SetSkillVO(skillIndex);

        if (_effectSkillIndex == skillIndex) {
          liMediator.PlayEffect();
        }
      }

      // Pads the shelf to three slots; when three or more skills are equipped, the count is zero
      // or negative and no empty slots are added.
      int numLocked = 3 - _saveVO.playerUsingSkills.Count;
      for (int i = 0; i < numLocked; i++) {
        SkillLiMediator liMediator = Spawn();
        shelf.AddChild(liMediator.ui);
        liMediator.Glow = false;
        liMediator.SetMode(SkillLiMediator.MODE_EMPTY);
        liMediator.SetSkillVO(-1);
      }

      // Lists every configured skill by its index that is not equipped, whether it is owned or
      // not.
      for (int i = 0; i < skillList.Count; i++) {
        if (!_saveVO.playerUsingSkills.Contains(i)) {
          SkillLiMediator liMediator = Spawn();
          myList.AddChild(liMediator.ui);
          liMediator.SetMode(SkillLiMediator.MODE_CAN_USE);
          liMediator.SetSkillVO(i);

          if (_effectSkillIndex == i) {
            liMediator.PlayEffect();
          }
        }
      }

      _effectSkillIndex = -1;
    }
    else {
      NTCsvRank rankData = ConfigService.getInstance().GetRankById(lockLv);
      lockedTitle2.text = string.Format("{0}{1}段解锁", rankData.rankName, rankData.rankLv);
    }
  }
}
}
