/*
 * Shows the player's strength, coin and gem counts in the top bar, plus a countdown to the next
 * strength recovery. The constructor shows the three counts once, then subscribes to PlayerModel's
 * change events. A count that goes up plays a flying-icon animation. Update re-enqueues itself
 * through NextFrameController, so the countdown is refreshed every frame for as long as this
 * mediator runs.
 */
using FairyGUI;
using UnityEngine;

namespace Bomb.Scripts.gui
{
    public class TopBarUIMediator : NTUIMediatorBase
    {
        private GComponent strengthBox;
        private GComponent coinBox;
        private GComponent gemBox;

        private GTextField timeTf;
        
        private GButton settingsBtn;


        private bool playAnim; // 用于开始第一次同步属性时不播放动画而是立刻显示
        
        private int coinVal; // 金币数量应该是一个int
        private int strengthVal; // 体力值应该是一个int
        private int gemVal; // 钻石数量应该是一个int

        public TopBarUIMediator(GComponent inputUI):base(inputUI)
        {
            settingsBtn = _mainView.GetChild("settingsBtn").asButton;
            
            strengthBox = _mainView.GetChild("n5").asCom;
            coinBox = _mainView.GetChild("n7").asCom;
            gemBox = _mainView.GetChild("n8").asCom;
            
            timeTf = _mainView.GetChild("timeTf").asTextField;
            
            
            PlayerModel playerModel = PlayerModel.getInstance();
            // With playAnim still false, these calls only fill the labels and seed coinVal,
            // strengthVal and gemVal.
            OnGem(playerModel.gem);
            OnCoin(playerModel.coin);
            OnSth(playerModel.strength);
            
            playerModel.OnCoinChanged.AddListener(OnCoin);
            playerModel.OnStrengthChanged.AddListener(OnSth);
            playerModel.OnGemChanged.AddListener(OnGem);

            strengthBox.onClick.Set(OnClickStr);
            settingsBtn.onClick.Set(OnClickSettings);

            playAnim = true;
            // Starts the per-frame loop; each Update enqueues the next one.
            NextFrameController.active.Enqueue(Update);
        }

        private void Update()
        {
            StrengthHelper helper = PlayerModel.getInstance().strengthHelper;
            // At or above the maximum no recovery is pending, so the timer text is cleared.
            if (strengthVal >= helper.strengthMax)
            {
                timeTf.text = "";    
            }
            else
            {
                float leftSec = helper.strengthRecoveryLeftSec;
                if (leftSec < 0)
                {
                    leftSec = 0;
                }

                // A remaining 125.7 seconds becomes 125 and is shown as 2:05; negative times show
                // 0:00.
                int totalSec = Mathf.FloorToInt(leftSec);
                int secFix = totalSec % 60;
                int min = Mathf.FloorToInt(totalSec /(float) 60);
                timeTf.text = min + ":" + (secFix < 10 ? "0" : "") + secFix;
            }

            NextFrameController.active.Enqueue(Update);
        }

        private void OnClickSettings()
        {
            new SettingsPanelMediator().ShowInRoot();
        }

        private void OnClickStr()
        {
            // Strength is added by the ad callback, not here.
            AdService.ShowRewardedAd(PlayerModel.getInstance().strengthHelper.AddStrByAd);
        }

        private void OnGem(int gem)
        {
            gemBox.GetChild("tf").text =BigNumberFormat.format(gem);
            
            // Animates only increases after the first sync; a drop just updates the text.
            if (playAnim && gem>gemVal)
            {
                CoinFlyAnim.MakeFly(gemBox.GetChild("icon").asLoader,"ui_GetGem");
            }
            
            // Kept so the next event can tell whether the value went up.
            gemVal = gem;
        }

        private void OnSth(int strength)
        {
            strengthBox.GetChild("tf").text = BigNumberFormat.format(strength);
            
            if (playAnim && strength > strengthVal)
            {
                CoinFlyAnim.MakeFly(strengthBox.GetChild("icon").asLoader,"ui_GetStrength");
            }
            
            strengthVal = strength;
        }

        private void OnCoin(int coin)
        {
            coinBox.GetChild("tf").text = BigNumberFormat.format(coin);
            
            if (playAnim && coin > coinVal)
            {
                CoinFlyAnim.MakeFly(coinBox.GetChild("icon").asLoader,"ui_GetCoin");
            }
            
            coinVal = coin;
        }
    }
}
