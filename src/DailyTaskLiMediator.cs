/*
 * Renders one daily task row: a title showing done/required, the reward text and a checked state.
 * A click on the row claims the reward once. The "n32" button plays a rewarded ad and claims it
 * doubled. Both paths show an alert while the task is unfinished. SetData must run before any
 * click, because it supplies the quest and the claimable flag.
 */
using UnityEngine;

public class DailyTaskLiMediator : NTUIMediatorBase
{
    public FairyGUI.Controller m_checked;
    public FairyGUI.GRichTextField m_desc;
    public FairyGUI.GTextField m_title;
    private FairyGUI.GButton m_doubleBtn;

    public DailyTaskLiMediator(NTCsvQuest csvQuest) : base("common", "DailyTaskLi")
    {
        m_title = _mainView.GetChild("title").asTextField;
        m_desc = _mainView.GetChild("desc").asRichTextField;
        m_checked = _mainView.GetController("checked");
        m_doubleBtn = _mainView.GetChild("n32").asButton;
        _mainView.onClick.Set(OnClickPick);
        m_doubleBtn.onClick.Set(OnClickPickDouble);
    }

    private void OnClickPickDouble(FairyGUI.EventContext context)
    {
        if (_isCanpick)
        {
            AdService.ShowRewardedAd(PickDouble);
        }
        else
        {
            UIService.getInstance().ShowAlert("请先完成任务");
        }

        // Stops the click from bubbling to the row's own handler, which would otherwise also claim
        // the single reward.
        context.StopPropagation();
    }

    private void PickDouble()
    {
        PlayerModel.getInstance().SendQuestReward(_csvQuest, 2);
    }

    private void OnClickPick(FairyGUI.EventContext context)
    {
        if (_isCanpick)
        {
            PlayerModel.getInstance().SendQuestReward(_csvQuest, 1);
        }
        else
        {
            UIService.getInstance().ShowAlert("请先完成任务");
        }
    }

    public void Dispose()
    {
        _mainView.onClick.Clear();
        m_doubleBtn.onClick.Clear();
        _mainView.Dispose();
    }

    private bool _isCanpick;
    private NTCsvQuest _csvQuest;

    public void SetData(NTCsvQuest csvQuest, int done, bool picked)
    {
        _csvQuest = csvQuest;
        m_title.text = csvQuest.Name + "(" + done + "/" + csvQuest.FinshNum + ")";
        m_desc.text = csvQuest.GetRewardDesc();
        if (picked)
        {
            // Once the reward is claimed, both handlers are removed and controller index 1 marks
            // the row, so further clicks do nothing.
            _mainView.onClick.Clear();
            m_doubleBtn.onClick.Clear();
            m_checked.SetSelectedIndex(1);
        }
        else
        {
            m_checked.SetSelectedIndex(0);
            _mainView.onClick.Set(OnClickPick);
            m_doubleBtn.onClick.Set(OnClickPickDouble);
        }

        // For example, FinshNum 5 and done 3 give false; done 5 or more gives true.
        _isCanpick = csvQuest.FinshNum <= done;
    }
}
