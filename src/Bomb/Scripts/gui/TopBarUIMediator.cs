using FairyGUI;
using UnityEngine;

namespace Bomb.Scripts.gui
{
    public class TopBarUIMediator : NTUIMediatorBase
    {
        private GComponent num1;
        private GComponent num2;
        private GComponent num3;

        private GTextField timeTf;
        
        private GButton settingsBtn;


        /// <summary>
        /// Stays false while the constructor pushes the starting values, so those values appear
        /// without the fly animation.
        /// </summary>
        private bool playAnim; // 用于开始第一次同步属性时不播放动画而是立刻显示
        
        private int num2Val; // 金币数量应该是一个int
        private int num1Val; // 体力值应该是一个int
        private int num3Val; // 钻石数量应该是一个int

        public TopBarUIMediator(GComponent inputUI):base(inputUI)
        {
            settingsBtn = _mainView.GetChild("settingsBtn").asButton;
            
            num1 = _mainView.GetChild("n5").asCom;
            num2 = _mainView.GetChild("n7").asCom;
            num3 = _mainView.GetChild("n8").asCom;
            
            timeTf = _mainView.GetChild("timeTf").asTextField;
            
            
            PlayerModel playerModel = PlayerModel.getInstance();
            OnGem(playerModel.gem);
            OnCoin(playerModel.coin);
            OnSth(playerModel.strength);
            
            playerModel.OnCoinChanged.AddListener(OnCoin);
            playerModel.OnStrengthChanged.AddListener(OnSth);
            playerModel.OnGemChanged.AddListener(OnGem);

            num1.onClick.Set(OnClickStr);
            settingsBtn.onClick.Set(OnClickSettings);

            playAnim = true;
            NextFrameController.active.Enqueue(Update);
        }

        /// <summary>
        /// Re-enqueues itself every frame, so the countdown runs for the whole lifetime of the app.
        /// Nothing here ever removes it.
        /// </summary>
        private void Update()
        {
            StrengthHelper helper = PlayerModel.getInstance().strengthHelper;
            if (num1Val >= helper.strengthMax)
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

                // Whole-second countdown as m:ss. For example, 125.7 s gives "2:05". Negative time
                // left is clamped to 0:00.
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
            AdService.ShowRewardedAd(PlayerModel.getInstance().strengthHelper.AddStrByAd);
        }

        private void OnGem(int gem)
        {
            num3.GetChild("tf").text =BigNumberFormat.format(gem);
            
            // The fly animation plays only on an increase, and spending is shown silently. The
            // stored value is updated afterward so the next change compares against it.
            if (playAnim && gem>num3Val)
            {
                CoinFlyAnim.MakeFly(num3.GetChild("icon").asLoader,"ui_GetGem");
            }
            
            num3Val = gem;
        }

        private void OnSth(int strength)
        {
            num1.GetChild("tf").text = BigNumberFormat.format(strength);
            
            if (playAnim && strength > num1Val)
            {
                CoinFlyAnim.MakeFly(num1.GetChild("icon").asLoader,"ui_GetStrength");
            }
            
            num1Val = strength;
        }

        private void OnCoin(int coin)
        {
            num2.GetChild("tf").text = BigNumberFormat.format(coin);
            
            if (playAnim && coin > num2Val)
            {
                CoinFlyAnim.MakeFly(num2.GetChild("icon").asLoader,"ui_GetCoin");
            }
            
            num2Val = coin;
        }
    }
}
