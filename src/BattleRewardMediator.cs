/*
 * Shows the end-of-battle result screen: placing, coin earnings, rank icon and rank stars, taken
 * from the level, save and config services. A click anywhere on the view claims the coins once.
 * The "btn" button instead plays a rewarded ad, and the ad callback grants double coins. Both
 * paths hide the view, dispatch OnFinish and dispose the view. Building the screen also adds
 * battle-task progress, plus first-prize progress when the grade is 1.
 */
using strange.extensions.signal.impl;
using UnityEngine;


public class BattleRewardMediator : NTUIMediatorBase
{
    private FairyGUI.GTextField title;
    private FairyGUI.GTextField earnTf;
    private FairyGUI.GLoader iconLoader;
    private const int DWStarMax = 5;
    private int earn;

    public BattleRewardMediator() : base("battle", "BattleResult")
    {
        MakeFullScreen();
        SaveVO save = SaveService.getInstance().saveVO;
        earnTf = _mainView.GetChild("earnTf").asTextField;
        title = _mainView.GetChild("title").asTextField;
        FairyGUI.GTextField title2 = _mainView.GetChild("title2").asTextField;
        iconLoader = _mainView.GetChild("icon").asLoader;
        earn = LevelService.getInstance().playerEarn;
        int grade = LevelService.getInstance().playerGrade;
        title.text = "第" + grade + "名";
        if (grade <= 1)
        {
            title2.visible = false;
        }

        earnTf.text = BigNumberFormat.format(earn);
        NTCsvRank rank = ConfigService.getInstance().GetRankById(SaveService.getInstance().saveVO.rankId);
        string pathStr = string.Format("ui://icons/dw_icon_lv_{0:D}", rank.rankGrade);
        iconLoader.url = pathStr;
        // Integer division maps save experience onto 0–5 stars. For example, exp 30 against a rank
        // exp of 100 gives 150 / 100 = 1 lit star.
        int starNum = save.exp * DWStarMax / rank.exp;
        for (int i = 0; i < DWStarMax; i++)
        {
            // Stars with an index at or above starNum are grayed, so starNum stars stay lit.
            _mainView.GetChild("star" + i).grayed = (starNum <= i);
        }

        _mainView.GetChild("duanweiTf").asTextField.text = rank.rankLv.ToString();
        ShowInRoot();
        // Plays the win variant of the level-over sound only for first place.
        SfxService.LevelOverSfx(grade == 1);
        _mainView.onClick.Set(OnPickup);
        // The button listens in the capture phase, so the ad handler can stop the event before it
        // bubbles up to the view's whole-screen click.
        _mainView.GetChild("btn").asButton.onClick.AddCapture(OnPickupDouble);
        PlayerModel.getInstance().AddTaskNum(TaskIdDefines.FinishBattle, 1, true);
        if (grade == 1)
        {
            PlayerModel.getInstance().AddTaskNum(TaskIdDefines.FirstPrize, 1, true);
        }
    }

    private void OnPickupDouble(FairyGUI.EventContext context)
    {
        Debug.Log("BattleRewardMediator/31 x2");
        // Without this, the click would also reach _mainView's click handler and grant the single
        // reward at once.
        context.StopPropagation();
        AdService.ShowRewardedAd(OnRewardAdResult);
    }

    private void OnRewardAdResult()
    {
        // Twice the earnings: an earn of 150 adds 300 coins.
        PlayerModel.getInstance().AddItem(PlayerModel.COIN_ID, earn * 2);
        HideInRoot();
        // Listeners of OnFinish run before the view is disposed.
        OnFinish.Dispatch();
        _mainView.Dispose();
    }

    private void OnPickup()
    {
        Debug.Log("BattleRewardMediator/38 x1");
        PlayerModel.getInstance().AddItem(PlayerModel.COIN_ID, earn);
        HideInRoot();
        OnFinish.Dispatch();
        _mainView.Dispose();
    }

    public Signal OnFinish = new Signal();
}
