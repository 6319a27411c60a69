/*
 * Shows a full-screen notice that the shop, hero, troop or skill feature has opened. The TYPE
 * constants are used as the page index of the view's "type" controller. OnRankChanged stores a
 * pending type for the rank just reached, and AutoCreateIfNeed opens that notice once and clears
 * it.
 */
using UnityEngine;

public class UnlockedPanelMediator : NTUIMediatorBase
{
    public const int TYPE_SKILL = 4;
    public const int TYPE_TROOP = 3;
    public const int TYPE_HERO = 2;
    public const int TYPE_SHOP = 1;

    FairyGUI.GTextField _title;

    public UnlockedPanelMediator(int type) : base("common", "FeatureUnlockedPanel")
    {
        MakeFullScreen();

        _mainView.GetController("type").SetSelectedIndex(type);
            
        _mainView.GetChild("btn").asButton.onClick.Set(OnClose);
        _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);

        _title = _mainView.GetChild("title").asTextField;

        var rankId = SaveService.getInstance().saveVO.rankId;
        var rank = ConfigService.getInstance().GetRankById(rankId);
        
        // The rank shown is read from the save when the panel is built; it is not passed in.
        _title.text = $"到达{rank.rankName}{rank.rankLv}段解锁";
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
            new UnlockedPanelMediator(recentUnlocked).ShowInRoot();

            recentUnlocked = -1;
        }
    }

    public static void OnRankChanged(int newRank)
    {
        var configService = ConfigService.getInstance();

        // Checks run in the order shop, hero, troop, skill. The first match wins, and any other
        // rank clears the pending type.
        if (newRank == configService.GetCoef("Unlocker_ShopUi").param1)
        {
            recentUnlocked = TYPE_SHOP;
        }
        else if (newRank == configService.GetCoef("Unlocker_HeroUi").param1)
        {
            recentUnlocked = TYPE_HERO;
        }
        else if (newRank == configService.GetCoef("Unlocker_SoldierUi").param1)
        {
            recentUnlocked = TYPE_TROOP;
        }
        else if (newRank == configService.GetCoef("Unlocker_SkillUi").param1)
        {
            recentUnlocked = TYPE_SKILL;
        }
        else
        {
            recentUnlocked = -1;
        }
    }
}
