/*
 * Shows the daily sign-in popup. Each daily login config entry fills the matching choiceBtn with
 * its name and reward text. The saved dailySign.dayIndex decides which entries show as claimed and
 * which one is today's. Pick sends today's quest reward with argument 1, and the double button
 * sends it with 2 from the rewarded-ad callback. Both paths then advance the saved day index,
 * stamp today's date, mark the save dirty and dispose the panel.
 */
using FairyGUI;

namespace Bomb.Scripts.gui
{
    public class DailySignPanelMediator : NTUIMediatorBase
    {
        NTCsvQuest _todayCsvQuest;

        public DailySignPanelMediator() : base("common", "DailySign")
        {
            MakeFullScreen();
            AnimatePopOut();

            _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
            _mainView.GetChild("pickBtn").asButton.onClick.Set(OnPick);
            _mainView.GetChild("doubleBtn").asButton.onClick.Set(OnDoublePick);
            var signData = PlayerModel.getInstance().saveVO.dailySign;

            var dailyLoginList = ConfigService.getInstance().dailyLoginList;
            for (int i = 0; i < dailyLoginList.Count; i++)
            {
                var quest = dailyLoginList[i];
                GButton choiceBtn = _mainView.GetChild("choiceBtn" + i).asButton;
                GTextField name = choiceBtn.GetChild("name").asTextField;
                name.text = quest.Name;
                choiceBtn.title = quest.GetRewardDesc();

                // Example: with dayIndex 3, entries 0 to 2 show as signed, entry 3 is today, and
                // entries from 4 on are neither.
                var isSigned = signData.dayIndex > i;
                var isToday = signData.dayIndex == i;
                if (isToday)
                {
                    _todayCsvQuest = quest;
                }
                choiceBtn.GetController("open")?.SetSelectedIndex(isSigned ? 1 : 0);
                choiceBtn.GetController("today").SetSelectedIndex(isToday ? 1 : 0);
            }
        }

        private void OnPick()
        {
            PlayerModel.getInstance().SendQuestReward(_todayCsvQuest, 1);
            MarkSigned();
            OnClose();
        }

        private void OnDoublePick()
        {
            AdService.ShowRewardedAd(OnDoublePick2);
        }
        private void OnDoublePick2()
        {
            PlayerModel.getInstance().SendQuestReward(_todayCsvQuest, 2);
            MarkSigned();
            OnClose();
        }

        private void MarkSigned()
        {
            var signData = PlayerModel.getInstance().saveVO.dailySign;
            // Increments first, then wraps: a dayIndex of 6 becomes 7 and resets to 0, so the
            // cycle runs over indexes 0 to 6.
            if (++signData.dayIndex > 6)
            {
                signData.dayIndex = 0;
            }
            signData.pickedDate = PlayerModel.CalcToday();
            SaveService.getInstance().MarkDirty();
        }

        private void OnClose()
        {
            HideInRoot();
            _mainView.Dispose();
        }
    }
}
