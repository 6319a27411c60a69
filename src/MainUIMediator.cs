/*
 * Assembles the main screen: a top bar, a bottom menu and five section mediators placed side by
 * side in one container. The bottom menu's SectionChanged signal slides the container so the
 * chosen section is in view. RefreshAll pushes fresh data into every section.
 */
using UnityEngine;
using FairyGUI;
using Bomb.Scripts.gui;
public class MainUIMediator : NTUIMediatorBase
{
    private BottomMenuUIMediator _bottomMenu;
    private TopBarUIMediator _topBar;
    private GComponent _sectionContainer;
    private SectionWarUIMediator _sectionWar;
    private SectionShopUIMediator _sectionShop;
    private SectionHeroUIMediator _sectionHero;
    private SectionTroopsMediator _sectionTroops;
    private SectionSkillsMediator _sectionSkills;

    public MainUIMediator() : base("common", "MainUI")
    {
        MakeFullScreen();

        _topBar = new TopBarUIMediator(_mainView.GetChild("topBar").asCom);
        _bottomMenu = new BottomMenuUIMediator(_mainView.GetChild("bottomMenu").asCom);
        // Listener is attached before the first OnSectionChanged call below, so later menu taps
        // drive the same slide code.
        _bottomMenu.SectionChanged.AddListener(OnSectionChanged);

        _sectionContainer = _mainView.GetChild("sections").asCom;
        _sectionShop = new SectionShopUIMediator(_sectionContainer.GetChild("shop").asCom);
        _sectionHero = new SectionHeroUIMediator(_sectionContainer.GetChild("hero").asCom);
        _sectionWar = new SectionWarUIMediator(_sectionContainer.GetChild("war").asCom);
        _sectionTroops = new SectionTroopsMediator(_sectionContainer.GetChild("troops").asCom);
        _sectionSkills = new SectionSkillsMediator(_sectionContainer.GetChild("skills").asCom);

        // Sections are filled before the slide so the first visible section already has data.
        RefreshAll();
        // Starts on index 2, i.e. the container at x = -2160.
        OnSectionChanged(2);
    }

    /// <summary>
    /// Each section reloads its own data; call this after anything that changes shared player
    /// state.
    /// </summary>
    public void RefreshAll()
    {
        _sectionShop.RefreshData();
        _sectionTroops.RefreshData();
        _sectionHero.RefreshData();
        _sectionWar.RefreshData();
        _sectionSkills.RefreshData();
    }

    private void OnSectionChanged(int index)
    {
        // Each index moves the container by 1080 units to the left over 0.4 seconds: index 0 gives
        // x = 0 and index 4 gives x = -4320.
        _sectionContainer.TweenMoveX(-index*1080f, 0.4f);
    }
}
