/*
 * Mediates the battle-select screen. It shows the player name and rank with stars, level and grade
 * icon, progress toward the next rank's reward item, and a paged horizontal list of maps with a
 * start button. The constructor only looks up child objects and wires events. RefreshData fills
 * everything from save data and config, and runs again whenever the player's rank changes. A swipe
 * on the list snaps to a map through OnListTouchEnd and RefreshMap, and RefreshMap records the map
 * that the start button later enters.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Bomb.Scripts.gui {
    public class SectionWarUIMediator : NTUIMediatorBase
    {
        private GComponent war;
        private GButton battleBtn;
        private GObject lockIcon;

        private List<GImage> dwStars;
        private const int DWStarMax = 5;
        private GTextField playerNameTf;
        private GTextField duanweiTf;
        private GTextField duanweiTf2;
        private GComponent duanweiStar;
        private GLoader duanweiLoader;

        private GButton reward;
        private GTextField rewardItemTf;
        private GTextField rewardItemTf2;
        private GLoader rewardItemLoader;
        private GProgressBar rewardProgressBar;

        private GTextField mapNameTf;
        private GTextField mapLvTf;

        private GList mapIconList;

        private int curSelMapId;
        private int curSelMapIndex;

        private GButton _dailyBtn;

        public SectionWarUIMediator(GComponent inputUI) : base(inputUI)
        {
            var dw = _mainView.GetChild("dw").asButton;
            dw.onClick.Add(OnClickChangeName);
            playerNameTf = dw.GetChild("playerNameTf").asTextField;
            war = _mainView.GetChild("war").asCom;
            reward = _mainView.GetChild("reward").asButton;
            reward.onClick.Add(OnClickReward);
            dwStars = new List<GImage>();
            // Expects children named star0 to star4 in the rank button, one per possible star.
            for (int i = 0; i < DWStarMax; i++)
            {
                dwStars.Add(dw.GetChild("star" + i).asImage);
            }

            duanweiTf = dw.GetChild("duanweiTf").asTextField;
            duanweiTf2 = dw.GetChild("duanweiTf2").asTextField;

            duanweiLoader = dw.GetChild("duanweiLoader").asLoader;

            rewardItemLoader = reward.GetChild("rewardItemLoader").asLoader;
            rewardProgressBar = reward.GetChild("rewardProgressBar").asProgress;
            rewardItemTf = reward.GetChild("rewardItemTf").asTextField;
            rewardItemTf2 = reward.GetChild("rewardItemTf2").asTextField;

            battleBtn = war.GetChild("startBtn").asButton;
            battleBtn.onClick.Add(OnClickBattle);
            
            lockIcon = war.GetChild("lockIcon");

            mapNameTf = war.GetChild("mapNameTf").asTextField;
            mapLvTf = war.GetChild("mapLvTf").asTextField;

            mapIconList = war.GetChild("list").asList;

            _dailyBtn = war.GetChild("dailyBtn").asButton;
            _dailyBtn.onClick.Set(OnClickDailyTask);
            
            // Virtual list: only visible items exist, and MapListItemRenderer fills each by index
            // as it scrolls into view.
            mapIconList.SetVirtual();
            mapIconList.itemRenderer = MapListItemRenderer;
            mapIconList.onTouchEnd.Set(OnListTouchEnd);
            

            // Keeps the view in step with rank changes while the listener stays registered.
            PlayerModel.getInstance().OnUserRankChanged.AddListener(OnUserRankChanged);
        }
        
      
        /// <summary>
        /// Snaps the paged list to a whole map after a drag. The scroll position divided by the
        /// view width gives a fractional page index. A move of more than a quarter page from the
        /// current map is pushed a further quarter page that way before rounding. With the current
        /// map at 2, a position of 2.3 becomes 2.55 and selects map 3, while 2.2 is within a
        /// quarter page and rounds back to 2.
        /// </summary>
        private void OnListTouchEnd(EventContext context)
        {
            float realScrollX = mapIconList.scrollPane.posX / mapIconList.scrollPane.viewWidth;

            float delta = realScrollX - curSelMapIndex;
            if (delta > 0.25f)
            {
                realScrollX = realScrollX + 0.25f;
            }
            else if (delta < -0.25f)
            {
                realScrollX = realScrollX - 0.25f;
            }

            RefreshMap(ConfigService.getInstance().GetMapByIndex(Mathf.RoundToInt(realScrollX)));
        }


        /// <summary>
        /// The icon comes from the map's section, so every map in one section shows the same
        /// picture; the index is kept in item.data.
        /// </summary>
        private void MapListItemRenderer(int index , GObject item)
        {
            item.data = index;
            int section = ConfigService.getInstance().GetMapByIndex(index).section;
            item.asCom.GetChild("iconLoader").asLoader.url= "ui://icons/map_" + section;
        }


        private void OnUserRankChanged()
        {
            RefreshData();
        }

        /// <summary>
        /// Reads the current rank and the one after it, so the reward shown is the item granted at
        /// the next rank. It then rebuilds the map list and selects the highest map reached.
        /// </summary>
        public void RefreshData()
        {
            SaveVO saveVO = SaveService.getInstance().saveVO;
            ConfigService configSevice = ConfigService.getInstance();

            NTCsvRank curRank = configSevice.GetRankById(saveVO.rankId);
            NTCsvRank nextRank = configSevice.GetRankById(curRank.nextID);

            NTCsvItem item = configSevice.GetItemById(nextRank.itemID);
            int itemNum = nextRank.itemNum;

            playerNameTf.text = saveVO.playerNickname;
            // 0..5 filled stars from progress. For example, exp 30 of 100 gives 30*5/100 = 1. A
            // star is grayed when its index is at or above that count, so exp 0 lights none.
            int rankStarNum = (saveVO.exp * DWStarMax / curRank.exp);
            for (int i = 0; i < DWStarMax; i++)
            {
                dwStars[i].grayed = rankStarNum <= i;
            }

            duanweiTf.text = curRank.rankLv.ToString();
            duanweiTf2.text = curRank.rankName;

            string iconUrl = string.Format("ui://icons/dw_icon_lv_{0:D}", curRank.rankGrade);
            duanweiLoader.url = iconUrl;

            // The bar runs from 0 to the current rank's exp requirement, the same figure the star
            // count divides by.
            rewardProgressBar.max = curRank.exp;
            rewardProgressBar.value = saveVO.exp;

            iconUrl = string.Format("ui://icons/item{0:D}", item.itemId);
            rewardItemLoader.url = iconUrl;
            // A single item shows only its name; a count of 3 shows the name followed by x3.
            if (itemNum > 1)
            {
                rewardItemTf.text = item.itemName + "x" + itemNum;

            }
            else
            {
                rewardItemTf.text = item.itemName;
            }
            
            rewardItemTf2.text = string.Format("{0}{1}段解锁",nextRank.rankName,nextRank.rankLv);
            mapIconList.numItems = configSevice.mapList.Count;
            // Each refresh resets the selection to the highest map reached.
            RefreshMap(configSevice.GetMapById(saveVO.highestMapId));
        }


        /// <summary>
        /// Selects a map: shows its name and its place within its section, scrolls the list to it,
        /// and locks the start button for maps past the highest one reached.
        /// </summary>
        private void RefreshMap(NTCsvMap map)
        {
            var configSevice = ConfigService.getInstance();
            var saveVO = SaveService.getInstance().saveVO;

            curSelMapId = map.mapId;
            mapNameTf.text = map.sectionName;
            // Shows sectionLv over the number of maps in that section, for example 4/10.
            mapLvTf.text = map.sectionLv + "/" + configSevice.GetMapSectionCount(map.section);
            mapIconList.ScrollToView(map.index,true,true);
            // 未解锁
            battleBtn.enabled = map.mapId <= saveVO.highestMapId;
            // Maps whose id is at most highestMapId can be started; the lock icon shows exactly
            // when the button is disabled.
            lockIcon.visible = !battleBtn.enabled;
            
            // Stored last, because OnListTouchEnd measures the next drag against this index.
            curSelMapIndex = map.index;
        }

        /// <summary>
        /// Spends 5 strength, and the battle is requested only if that spend succeeds; otherwise
        /// this handler does nothing more.
        /// </summary>
        private void OnClickBattle()
        {
            if (PlayerModel.getInstance().UseItem(PlayerModel.STRENGTH_ID, 5))
            {
               GameController.instance.UserRequestEnterBattle(curSelMapId);
            }
        }

        private void OnClickReward()
        {
            UIService.getInstance().ShowReward();
        }

        private void OnClickChangeName()
        {
        }

        private void OnClickDailyTask()
        {
            new DailyTaskPanelMediator().ShowInRoot();
        }
    }
}
