/*
 * Mediates one troop row in the troop list. The row shows name, level, star grade, fight power
 * with the gain from one more level, and the skill text, plus buttons for levelling up and raising
 * the star grade. SetTroop picks the troop. RefreshData reads its level and star from save data,
 * derives current, next-level and next-star stats from config, and caches them in fields. The
 * click handlers use those cached values for their checks and result panels, change the troop
 * through PlayerModel, and call RefreshData again. While a levelling cooldown runs, the upgrade
 * click offers a rewarded ad that ends the cooldown and levels the troop.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace Bomb.Scripts.gui {
    public class TroopLiMediator : NTUIMediatorBase
    {
        private HeroUpgradeBtnMediator _upgradeBtn;
        private HeroUpgradeBtnMediator _starupBtn;

        private GLoader _icon;
        private GTextField _lvTf;
        private GRichTextField fightPowerTf;
        private GTextField _nameTf;
  
        private GRichTextField skillTf;
        
        private GComponent starIcon;
        private GTextField starTf;

        /// <summary>
        /// Coin cost of the next level, set by RefreshData.
        /// </summary>
        private int upgradePrice;
        private int troopIndex;
        private TroopConfig troopConfig;
        private int lv;
        private byte star;
        private float curHp;
        private float curAttack;
        private float walkSpeed;
        private uint curFightPower;

        /// <summary>
        /// Stats at one more level, used by the gain label and the breakthrough panel.
        /// </summary>
        private int nextLv;
        private float nextLvHp;
        private float nextLvAttack;
        private uint nextLvFightPower;

        /// <summary>
        /// Stats at the next star grade, computed only when config has an entry for that grade.
        /// </summary>
        private byte nextStar;
        private float nextStarHp;
        private float nextStarAttack;
        private uint nextStarFightPower;
        
        private GGraph _effectGraph;
        /// <summary>
        /// Wrapper of the upgrade effect currently shown, kept so it can be cleared before the next
        /// one starts.
        /// </summary>
        private GoWrapper _effectWrapper;

        /// <summary>
        /// Builds the row from the TroopLi component in the common package. SetTroop must run
        /// before RefreshData or any click, since both read troopIndex and troopConfig.
        /// </summary>
        public TroopLiMediator() : base("common", "TroopLi")
        {
            _mainView.SetXY(36,0);
            _nameTf = _mainView.GetChild("nameTf").asTextField;
            _lvTf = _mainView.GetChild("lvTf").asTextField;
            fightPowerTf = _mainView.GetChild("fightPowerTf").asRichTextField;
            skillTf = _mainView.GetChild("skillTf").asRichTextField;
            starIcon = _mainView.GetChild("starIcon").asCom;
            starTf = starIcon.GetChild("title").asTextField;
            _icon = _mainView.GetChild("icon").asLoader;
            _effectGraph = _mainView.GetChild("effect").asGraph;
            _effectGraph.visible = false;
            
            _starupBtn = new HeroUpgradeBtnMediator(_mainView.GetChild("starupBtn").asButton);
            _upgradeBtn = new HeroUpgradeBtnMediator(_mainView.GetChild("upgradeBtn").asButton);
            _upgradeBtn.ui.onClick.Set(OnClickUpgrade);
            _starupBtn.ui.onClick.Set(OnClickStarup);
        }

        /// <summary>
        /// Raises the star grade. No config entry for the next grade means the troop is already at
        /// the top. A level below requireLv shows an alert. Otherwise the item cost is spent, and
        /// the grade goes up only when it can be paid.
        /// </summary>
        private void OnClickStarup()
        {
            var configService = ConfigService.getInstance();
            NTStarWizard starWizard = configService.GetWizardByStar( troopIndex, nextStar);
            if ( starWizard!=null )
            {
                if (lv >= starWizard.requireLv)
                {
                    bool isEnough = PlayerModel.getInstance().UseItem(starWizard.costItemId, starWizard.costItemNum);
                    if (isEnough)
                    {
                        NTCsvWizard curWizard = configService.GetWizardByLevel(troopIndex, lv);
                        string iconUrl = "ui://icons/wizard" + curWizard.type;

                        var skill = configService.GetTroopSkill(troopIndex);
                        // Built before StarupTroop, so it shows the before and after grade and
                        // fight power cached by the last RefreshData.
                        new StarupPanelUIMediator(StarupPanelUIMediator.MODE_STARUP, curWizard.name, curWizard.name, star, nextStar, curFightPower, nextStarFightPower, iconUrl, skill).ShowInRoot();

                        PlayerModel.getInstance().StarupTroop(troopIndex);
                        // Reloads the row so the new grade, stats and buttons appear.
                        RefreshData();
                    }

                }
                else
                {
                    UIService.getInstance().ShowAlert(starWizard.requireLv + "级才可以觉醒");
                }
            }
            else
            {
                UIService.getInstance().ShowAlert("已达最高品质");
            }


        }

        /// <summary>
        /// Levels the troop with coins. If the stored cooldown end is still in the future, the
        /// click shows a rewarded ad instead and nothing is spent here.
        /// </summary>
        private void OnClickUpgrade()
        {
            // The troop's stored cooldown value is parsed into a time compared with the local
            // clock.
            var curCdEnd = CdRefreshHelper.ParseUpgradeCdEndTime( PlayerModel.getInstance().GetCdBreakthroughTimeTroop(troopIndex) );
            var realNow = DateTime.Now;
            var span = curCdEnd - realNow;
            // Positive ticks mean the cooldown end lies after the current local time.
            if (span.Ticks > 0)
            {
                AdService.ShowRewardedAd(OnAdBreakthrough);
                return;
            }
            
            // Takes upgradePrice coins; if the player cannot pay, the level and the view stay
            // unchanged.
            var isEnough = PlayerModel.getInstance().UseItem(PlayerModel.COIN_ID, upgradePrice);
            if (isEnough)
            {
                PlayerModel.getInstance().LevelupTroop(troopIndex);
                SfxService.UiSfx("ui_UpCharacter");
                
                _effectGraph.visible = true;
                // Clears the previous effect so repeated clicks do not stack effects.
                if (_effectWrapper != null)
                {
                    GUI3DHelper.ClearGUIEffect(_effectWrapper);
                }
                _effectWrapper = GUI3DHelper.MakeGUIEffect(_effectGraph, ConfigService.getInstance().GameConfig.PrefabEffectTroopUpgrade);
                
                // Read after LevelupTroop, so the cooldown comes from the level just reached.
                var curLv = SaveService.getInstance().saveVO.troopLvs[troopIndex];
                NTCsvLevel curLevel = ConfigService.getInstance().GetLevel(curLv);
                if (curLevel.breachTime > 0)
                {
                    // breachTime is divided by 1000 before use, so 60000 becomes 60; a level with
                    // 0 sets no cooldown.
                    string cdEndTime = PlayerModel.CalcUpgradeCdEndTime(curLevel.breachTime / 1000f);
                    PlayerModel.getInstance().SetCdBreakthroughTimeTroop(troopIndex, cdEndTime);
                }
                RefreshData();
            }
        }

        /// <summary>
        /// Rewarded ad callback. It ends the cooldown by setting its end time from 0, shows the
        /// breakthrough panel, levels the troop and counts one breakthrough task.
        /// </summary>
        private void OnAdBreakthrough()
        {
            PlayerModel.getInstance().SetCdBreakthroughTimeTroop(troopIndex, PlayerModel.CalcUpgradeCdEndTime(0));
            
            ConfigService configService = ConfigService.getInstance();
            NTCsvWizard curWizard = configService.GetWizardByLevel(troopIndex, lv);
            NTCsvWizard nextWizard = configService.GetWizardByLevel(troopIndex, nextLv);
            uint curPower = curFightPower;
            uint nextPower = nextLvFightPower;
            string iconUrl = "ui://icons/wizard" + curWizard.type;
            // The same star on both sides; the panel compares names and fight power at this level
            // and the next, cached before LevelupTroop.
            new StarupPanelUIMediator(StarupPanelUIMediator.MODE_BREAK, curWizard.name, nextWizard.name, star, star, curPower, nextPower,
                iconUrl, null).ShowInRoot();

            PlayerModel.getInstance().LevelupTroop(troopIndex);
            RefreshData();

            PlayerModel.getInstance().AddTaskNum(TaskIdDefines.BreakThrough, 1, true);
        }

        public void SetTroop(TroopConfig troopConfig)
        {
            this.troopConfig = troopConfig;
            this.troopIndex = troopConfig.troopIndex;
            RefreshData();
        }

        /// <summary>
        /// Reloads everything from save and config. That covers level and star, name and icon, and
        /// current stats. It also sets the upgrade button's price and cooldown, the star-up
        /// button's cost and level requirement, the fight power gain and the skill text.
        /// </summary>
        public void RefreshData()
        {
            var saveVO = SaveService.getInstance().saveVO;
            lv = saveVO.troopLvs[troopIndex];
            star = saveVO.troopStars[troopIndex];

            ConfigService configService = ConfigService.getInstance();

            NTCsvWizard curWizard = configService.GetWizardByLevel(troopIndex, lv);
            _nameTf.text = curWizard.name;
            _lvTf.text = curWizard.lv + "";
            
            starTf.text = configService.GetStarString(star);
            starTf.color = configService.GetStarColor(star);

            configService.CalcTroopVals(troopIndex, star, lv, out curHp, out curAttack, out walkSpeed);
            curFightPower = FightPowerUtils.CalcFightPower(curAttack,curHp);
            // Preset so the gain label reads +0 when no further level is offered.
            nextLvFightPower = curFightPower;
            
            string iconUrl = "ui://icons/wizard" + curWizard.type;

            _icon.url = iconUrl;
            // Levels from 1000 up get a disabled upgrade button.
            if (lv < 1000)
            {
                nextLv = lv + 1;
                NTCsvLevel curLevel = configService.GetLevel(lv);
                // Troop indexes 0 to 4 take the price from their own column of the level row; any
                // other index keeps this initial value.
                upgradePrice = 1073741823;
                if (troopIndex == 0) upgradePrice = curLevel.raceGold1;
                else if (troopIndex == 1) upgradePrice = curLevel.raceGold2;
                else if (troopIndex == 2) upgradePrice = curLevel.raceGold3;
                else if (troopIndex == 3) upgradePrice = curLevel.raceGold4;
                else if (troopIndex == 4) upgradePrice = curLevel.raceGold5;

                // This flag only feeds the button display; OnClickUpgrade checks coins again
                // through UseItem.
                bool isEnough = upgradePrice <= PlayerModel.getInstance().coin;
                _upgradeBtn.ui.enabled = true;
                _upgradeBtn.SetCd( PlayerModel.getInstance().GetCdBreakthroughTimeTroop(troopIndex) );
                _upgradeBtn.SetData(upgradePrice, isEnough);

                // Same star at lv + 1, so the gain reflects levelling alone.
                configService.CalcTroopVals(troopIndex, star, lv + 1, out nextLvHp, out nextLvAttack, out walkSpeed);
                nextLvFightPower = FightPowerUtils.CalcFightPower(nextLvAttack, nextLvHp);
            }
            else
            {
                _upgradeBtn.ui.enabled = false;
            }

            // Looks one grade up, for example star 2 checks grade 3; a null result disables the
            // star-up button.
            nextStar = (byte)(star + 1);
            NTStarWizard starWizard = configService.GetWizardByStar( troopIndex,nextStar);
            if (starWizard != null)
            {
                // Same level with the higher grade, so this fight power reflects the star raise
                // alone.
                configService.CalcTroopVals(troopIndex, nextStar,lv, out nextStarHp, out nextStarAttack, out walkSpeed);
                nextStarFightPower = FightPowerUtils.CalcFightPower(nextStarAttack, nextStarHp);

                // Reflects only the level requirement, not whether the player holds the cost
                // items.
                bool isEnough = (lv >= starWizard.requireLv);
                _starupBtn.ui.enabled = true;
                _starupBtn.SetStarup(starWizard.costItemId, starWizard.costItemNum, starWizard.requireLv, isEnough);
            }
            else
            {
                _starupBtn.ui.enabled = false;
            }

            // Gain from the next level: 1200 now and 1350 next shows +150.
            uint addPower = nextLvFightPower - curFightPower;
            fightPowerTf.text = BigNumberFormat.format(curFightPower) + " <font color='#00ff00'>+" + addPower + "</font>";
                
            NTCsvSkill skill = configService.GetTroopSkill(troopIndex);
            // The skill counts as unlocked once the star grade reaches the first skill's
            // RequireStar; before that an awaken-to-unlock note is appended.
            bool isUnlock = star >= troopConfig.Skills[0].RequireStar;
            skillTf.text = skill.nameSkill + "：" +
                           skill.escSkill +
                           (isUnlock ? "" : "<font color=\"#ff0000\">(<img src='ui://5dkcsl6zek5hs1' width='36' height='36'/>觉醒解锁)</font>");
        }
    }
}
