/*
 * Runs the daily task panel. It shows three chests that each cost daily-activity items, a progress
 * bar of those items and a list of task rows. RefreshData rebuilds every value from the player
 * model and config. It runs at setup and again on each OnDailyTaskProgress event and each
 * successful chest claim. OnClose removes the listener, clears the three chest effects and
 * disposes the view and all rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyTaskPanelMediator : NTUIMediatorBase
{
    public DailyTaskPanelMediator() : base("common", "DailyTask")
    {
        Init();
    }

    private void Init()
    {
        MakeFullScreen();
        AnimatePopOut();
        _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
        _progressBar = _mainView.GetChild("progressBar").asProgress;
        _chest0 = _mainView.GetChild("chest0").asButton;
        _chest1 = _mainView.GetChild("chest1").asButton;
        _chest2 = _mainView.GetChild("chest2").asButton;
        _itemName = _mainView.GetChild("itemName").asTextField;
        _itemNum = _mainView.GetChild("itemNum").asTextField;
        _list = _mainView.GetChild("list").asList;
        // This listener is removed in OnClose; until then, every progress event refreshes the
        // panel.
        PlayerModel.getInstance().OnDailyTaskProgress.AddListener(RefreshData);
        _progressBar.value = 0;
        GameConfig gameConfig = ConfigService.getInstance().GameConfig;
        // Each chest gets a looping effect wrapper; OnClose clears these three wrappers.
        _wrapper1 = GUI3DHelper.MakeGUIEffect(_chest0.GetChild("effect").asGraph, gameConfig.PrefabEffectLoopFlowS, 40f);
        _wrapper2 = GUI3DHelper.MakeGUIEffect(_chest1.GetChild("effect").asGraph, gameConfig.PrefabEffectLoopFlowS, 40f);
        _wrapper3 = GUI3DHelper.MakeGUIEffect(_chest2.GetChild("effect").asGraph, gameConfig.PrefabEffectLoopFlowS, 40f);
        RefreshData();
    }

    private void RefreshData()
    {
        // Refreshes the daily data before the item count and task states are read.
        PlayerModel.getInstance().RefreshDaily();

        List<NTCsvQuest> chestList = ConfigService.getInstance().dailyChestList;
        int itemNum = PlayerModel.getInstance().GetItemNum(PlayerModel.DAU_ID);
        // Starting at 1 keeps the bar's max above zero. For example, chest requirements of 20, 50
        // and 100 give a max of 100.
        int maxNum = 1;
        for (int i = 0; i < 3; i++)
        {
            var chest = _mainView.GetChild("chest" + i).asButton;
            // The chest list needs at least three entries.
            NTCsvQuest csvQuest = chestList[i];
            chest.title = csvQuest.FinshNum.ToString();
            chest.onClick.Set(OnClickChest);
            // The chest index is stored in data, and OnClickChest reads it back.
            chest.data = i;
            if (csvQuest.FinshNum > maxNum)
            {
                maxNum = csvQuest.FinshNum;
            }

            SaveVO.TaskRawData taskRawData = PlayerModel.getInstance().GetTask(csvQuest.questId);
            // A claimed chest shows its open state and stops taking touches.
            chest.GetController("open").SetSelectedIndex(taskRawData.picked ? 1 : 0);
            chest.touchable = !taskRawData.picked;
            // The unlock sound plays on each refresh for every chest that can be claimed but isn't
            // yet.
            if (itemNum >= csvQuest.FinshNum && !taskRawData.picked)
            {
                SfxService.UiSfx("ui_UnlockBox");
            }
        }

        _progressBar.max = maxNum;
        _progressBar.TweenValue(itemNum, 0.4f);
        _itemNum.text = itemNum.ToString();
        var dailyTaskList = ConfigService.getInstance().dailyTaskList;
        // The rows are built only on the first refresh. Row i matches dailyTaskList[i], so the
        // list order must not change between refreshes.
        InitList(dailyTaskList);
        for (int i = 0; i < dailyTaskList.Count; i++)
        {
            var csvQuest = dailyTaskList[i];
            SaveVO.TaskRawData taskRawData = PlayerModel.getInstance().GetTask(csvQuest.questId);
            liList[i].SetData(csvQuest, taskRawData.num, taskRawData.picked);
        }
    }

    private void OnClickChest(FairyGUI.EventContext context)
    {
        int idx = (int) ((FairyGUI.GObject) context.sender).data;
        NTCsvQuest csvQuest = ConfigService.getInstance().dailyChestList[idx];
        // Spends FinshNum daily-activity items; the reward is sent only if that spend succeeds.
        if (PlayerModel.getInstance().UseItem(PlayerModel.DAU_ID, csvQuest.FinshNum))
        {
            PlayerModel.getInstance().SendQuestReward(csvQuest, 1);
            // Refreshes right away, so the chest shows as opened and untouchable.
            RefreshData();
            FairyGUI.GObject cObj = (FairyGUI.GObject) context.sender;
            // Stretches the chest vertically to twice its height, then tweens it back to normal
            // scale in 0.4 s.
            cObj.SetScale(1, 2);
            cObj.TweenScale(Vector2.one, .4f);
            SfxService.UiSfx("ui_task_box");
        }
    }

    private bool _listInited;
    private List<DailyTaskLiMediator> liList;

    private void InitList(List<NTCsvQuest> dailyTaskList)
    {
        if (_listInited)
        {
            return;
        }

        _listInited = true;
        liList = new List<DailyTaskLiMediator>();
        foreach (NTCsvQuest csvQuest in dailyTaskList)
        {
            DailyTaskLiMediator liMediator = new DailyTaskLiMediator(csvQuest);
            liList.Add(liMediator);
            _list.AddChild(liMediator.ui);
        }
    }

    private void OnClose()
    {
        GUI3DHelper.ClearGUIEffect(_wrapper1);
        GUI3DHelper.ClearGUIEffect(_wrapper2);
        GUI3DHelper.ClearGUIEffect(_wrapper3);
        HideInRoot();
        PlayerModel.getInstance().OnDailyTaskProgress.RemoveListener(RefreshData);
        _mainView.Dispose();
        foreach (DailyTaskLiMediator liMediator in liList)
        {
            liMediator.Dispose();
        }

        liList.Clear();
    }

    private FairyGUI.GList _list;
    private FairyGUI.GProgressBar _progressBar;

    private FairyGUI.GButton _chest0;

    private FairyGUI.GButton _chest1;

    private FairyGUI.GButton _chest2;
    private FairyGUI.GoWrapper _wrapper1;
    private FairyGUI.GoWrapper _wrapper2;
    private FairyGUI.GoWrapper _wrapper3;

    private FairyGUI.GTextField _itemName;
    private FairyGUI.GTextField _itemNum;
}
