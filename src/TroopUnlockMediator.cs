/*
 * Shows a full-screen popup for a troop whose skill a rank change has just unlocked. OnRankChanged
 * records in a static field which troop, if any, the new rank unlocks. AutoCreateIfNeed later
 * opens the popup for that troop once and clears the field, so OnRankChanged must run before it.
 * Both buttons close the popup and dispose its view.
 */
using UnityEngine;

public class TroopUnlockMediator : NTUIMediatorBase
{
    FairyGUI.GTextField _title;
    FairyGUI.GRichTextField _desc;
    FairyGUI.GLoader _icon;

    public TroopUnlockMediator(int troopIndex) : base("common", "TroopUnlock")
    {
        MakeFullScreen();

        _icon = _mainView.GetChild("icon").asLoader;

        _mainView.GetChild("btn").asButton.onClick.Set(OnClose);
        _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);

        _title = _mainView.GetChild("title").asTextField;
        _desc = _mainView.GetChild("desc").asRichTextField;
        
        var rankId = SaveService.getInstance().saveVO.rankId;
        var rank = ConfigService.getInstance().GetRankById(rankId);

        // The title, the fight power and the icon all come from that troop's level-1 wizard row.
        NTCsvWizard wizard = ConfigService.getInstance().GetWizardByLevel(troopIndex, 1);

        _title.text = wizard.name;

        var skill = ConfigService.getInstance().GetTroopSkill(troopIndex);

        uint fightPower = FightPowerUtils.CalcFightPower(wizard.attackPhys, wizard.hpTop);

        // fightPower is a uint, which has no implicit conversion to int, so the float overload of
        // BigNumberFormat.format is used here.
        _desc.text = $"战斗力：{BigNumberFormat.format(fightPower)}<br/>" +
            $"{skill.nameSkill}：{skill.escSkill}" +
            "<font color=\"#ff0000\">(<img src='ui://5dkcsl6zek5hs1' width='36' height='36'/>觉醒解锁)</font>";
        
        _icon.url = $"ui://icons/wizard{wizard.type}";
    }

    private void OnClose()
    {
        HideInRoot();
        
        _mainView.Dispose();
    }
    
    private static int recentUnlocked = -1;

    public static void AutoCreateIfNeed()
    {
        if(recentUnlocked >-1)
        {
            new TroopUnlockMediator(recentUnlocked).ShowInRoot();

            recentUnlocked = -1;
        }
    }

    public static void OnRankChanged(int newRank)
    {
        var configService = ConfigService.getInstance();

        // Checks run from skill 5 down, so if two unlocks share a rank the higher one wins. The
        // skill number minus one gives the troop index. A rank that matches none of them clears
        // any pending popup.
        if (newRank == configService.GetCoef("Unlocker_SoldierSkill_5").param1)
        {
            recentUnlocked = 4;
        }
        else if (newRank == configService.GetCoef("Unlocker_SoldierSkill_4").param1)
        {
            recentUnlocked = 3;
        }
        else if (newRank == configService.GetCoef("Unlocker_SoldierSkill_3").param1)
        {
            recentUnlocked = 2;
        }
        else if (newRank == configService.GetCoef("Unlocker_SoldierSkill_2").param1)
        {
            recentUnlocked = 1;
        }
        else if (newRank == configService.GetCoef("Unlocker_SoldierSkill_1").param1)
        {
            recentUnlocked = 0;
        }
        else
        {
            recentUnlocked = -1;
        }
    }
}
