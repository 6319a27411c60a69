/*
 * Shows the offline-earnings popup with the given duration text and the formatted gold amount.
 * Pick adds that gold as coins. The double button plays a rewarded ad and adds twice the amount
 * from its callback. Pick, double and close all hide and dispose the view.
 */
using FairyGUI;

namespace Bomb.Scripts.gui
{
    public class OfflineGoldPanelMediator : NTUIMediatorBase
    {
        private readonly int _gold;

        public OfflineGoldPanelMediator(string durationStr, int gold) : base("common", "OfflineGold")
        {
            _gold = gold;
            MakeFullScreen();
            AnimatePopOut();

            _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
            _mainView.GetChild("pickBtn").asButton.onClick.Set(OnPick);
            _mainView.GetChild("doubleBtn").asButton.onClick.Set(OnDoublePick);

            _mainView.GetChild("title").asTextField.text = "已经离线" + durationStr;
            _mainView.GetChild("itemNum").asTextField.text = BigNumberFormat.format(_gold);
        }

        private void OnPick()
        {
            PlayerModel.getInstance().AddItem(PlayerModel.COIN_ID, _gold);
            OnClose();
        }

        private void OnDoublePick()
        {
            AdService.ShowRewardedAd(OnDoublePick2);
        }
        private void OnDoublePick2()
        {
            // 2倍翻倍
            PlayerModel.getInstance().AddItem(PlayerModel.COIN_ID, _gold * 2);
            OnClose();
        }

        private void OnClose()
        {
            HideInRoot();
            _mainView.Dispose();
        }
    }
}
