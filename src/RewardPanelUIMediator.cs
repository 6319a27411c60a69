/*
 * Lists rank rewards in one scrolling list, grouped under a cap item for each grade and scrolled
 * to the player's current rank. Refresh walks the rank chain by nextID to build an ordered entry
 * list, then adds the entries in reverse. Pick and double buttons mark the list item as picked and
 * grant the reward through PlayerModel. The double path waits for a rewarded ad and keeps the
 * chosen rank in fields between the click and the ad callback. Closing returns items to the pool,
 * hides the panel and dispatches OnFinish.
 */
using UnityEngine;
using FairyGUI;
using strange.extensions.signal.impl;
using System.Collections.Generic;
public class RewardPanelUIMediator : NTUIMediatorBase
{
	/// <summary>
	/// Dispatched once the panel is hidden, so the owner can react to the close.
	/// </summary>
	public Signal OnFinish = new Signal();
	
	GButton backBtn;
	GList list;
	private SaveVO _saveVO;

	/// <summary>
	/// An entry is either a grade cap (rankGrade set) or a reward row (rankVO set); Refresh never
	/// fills both.
	/// </summary>
	struct RankListVO
	{
		public int rankGrade;
		public NTCsvRank rankVO;
	}

	/// <summary>
	/// Shared between the double-reward click and the ad callback, and cleared after the grant.
	/// </summary>
	private NTCsvRank selectedRank;
	private GComponent selectedRewardLi;

	public RewardPanelUIMediator() : base("common", "RewardPanel")
	{
		MakeFullScreen();
		
		list = _mainView.GetChild("list").asList;
		backBtn = _mainView.GetChild("backBtn").asButton;
		
		backBtn.onClick.Add(OnClickBack);
		
		_saveVO = SaveService.getInstance().saveVO;
		Refresh();
	}
	
	public void Refresh()
	{
		int rankId = SaveService.getInstance().saveVO.rankId;
		// The chain start is fixed; each rank then links to the next through nextID until nextID
		// is 0 or less.
		NTCsvRank rankVO = ConfigService.getInstance().GetRankById(1001);
		int grade = 0;
		int findIndex = 0;
		var confVOs = new List<RankListVO>();

		//整理数据顺序
		while(rankVO != null) {
			// A grade change closes the previous grade with its cap entry, so caps follow their
			// ranks in confVOs. The first rank only records its grade, because grade starts at 0.
			if(rankVO.rankGrade != grade) {
				if(grade > 0) {
					confVOs.Add(new RankListVO(){rankGrade = grade});
					// A finished grade's cap counts toward findIndex when the rank that opens the
					// next grade is at or below the saved rank.
					if (rankVO.rankId <= rankId)
					{
						findIndex ++;
					}
				}
				grade = rankVO.rankGrade;
			}
			confVOs.Add(new RankListVO{rankVO = rankVO});
			// findIndex counts the entries that come before the saved rank in confVOs.
			if (rankVO.rankId < rankId)
			{
				findIndex ++;
			}
			if(rankVO.nextID > 0) {
				rankVO = ConfigService.getInstance().GetRankById(rankVO.nextID);
			} else {
				rankVO = null;
			}
		}
		// Closes the last grade, which no later grade change can do.
		if (grade > 0)
		{
			confVOs.Add(new RankListVO{rankGrade = grade});
		}
		
		// The list is built back to front, so the highest grade shows first with its cap above its
		// ranks. For example, [A, B, cap1, C, cap2] displays as cap2, C, cap1, B, A.
		for (int i = confVOs.Count - 1;i>=0;i--)
		{
			var vo = confVOs[i];
			if (vo.rankGrade > 0) {
				AddCap(vo.rankGrade);
			}
			if (vo.rankVO != null) {
				AddLi(vo.rankVO);
			}
		}
		
		// Mirrors the index for the reversed list. With a saved rank of C above, findIndex is 3
		// and the scroll index is 5-1-3 = 1, which is C's position.
		findIndex = confVOs.Count - 1 - findIndex;
		list.ScrollToView(findIndex, true, true);
	}
	
	private void AddCap(int rankGrade)
	{
		GComponent cap = list.AddItemFromPool("ui://common/RewardCapLi").asCom;
		GLoader loader = cap.GetChild("loader").asLoader;
		loader.url = "ui://icons/rank" + rankGrade;
	}
	
	private void AddLi(NTCsvRank rankVO)
	{
		GComponent li = list.AddItemFromPool("ui://common/RewardLi").asCom;

		//icon
		ItemIconMediator iconmed = new ItemIconMediator(li.GetChild("icon").asCom);
		iconmed.SetItem(rankVO.itemID, rankVO.itemNum);

		//desc
		GTextField bodyTf = li.GetChild("indexTf").asTextField;
		bodyTf.text = rankVO.rankLv.ToString();

		//double reward btn
		GButton doubleBtn = li.GetChild("doubleBtn").asButton;
		doubleBtn.data = rankVO;
		doubleBtn.onClick.Set(OnClickDoubleReward);

		//take reward btn
		GButton btn = li.GetChild("btn").asButton;
		btn.data = rankVO;
		btn.onClick.Set(OnClickPickReward);

		// Both buttons unlock once the saved rank reaches this row's rank. The picked state is
		// only set on unlocked rows.
		bool enable = _saveVO.rankId >= rankVO.rankId;
		btn.enabled = doubleBtn.enabled = enable;

		if (enable)
		{
			bool picked = PlayerModel.getInstance().IsRankPicked(rankVO.rankId);
			Controller state = li.GetController("picked");
			state.SetSelectedIndex(picked?1:0);
		}
	}

	private void OnClickPickReward(EventContext context)
	{
		// The sender is a button inside the row, so its parent is the row component that holds the
		// picked controller.
		selectedRewardLi = ((GObject) context.sender).parent;
		selectedRank = ((GObject) context.sender).data as NTCsvRank;
		if (selectedRank != null)
		{
			selectedRewardLi.GetController("picked").SetSelectedIndex(1);
			PlayerModel.getInstance().SetRankPicked(selectedRank.rankId);
			PlayerModel.getInstance().AddItem(selectedRank.itemID, selectedRank.itemNum);
			selectedRank = null;
			selectedRewardLi = null;
		}
	}

	private void OnClickDoubleReward(EventContext context)
	{
		selectedRewardLi = ((GObject) context.sender).parent;
		selectedRank = ((GObject) context.sender).data as NTCsvRank;
		// The grant is deferred to OnReward, which uses the selection saved here.
		AdService.ShowRewardedAd(OnReward);
	}

	private void OnReward()
	{
		if (selectedRank != null)
		{
			selectedRewardLi.GetController("picked").SetSelectedIndex(1);
			PlayerModel.getInstance().SetRankPicked(selectedRank.rankId);
			// Same as a normal pick, but grants twice the row's item count.
			PlayerModel.getInstance().AddItem(selectedRank.itemID, selectedRank.itemNum * 2);
			selectedRank = null;
			selectedRewardLi = null;
		}
	}
	
	private void OnClickBack()
	{
		// Returns the rows to the pool first, so a later Refresh can reuse them.
		list.RemoveChildrenToPool();
		backBtn.onClick.Clear();
		
		HideInRoot();
		OnFinish.Dispatch();
	}
}
