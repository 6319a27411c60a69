/*
 * Plays a timed matchmaking screen. On construction it shows itself and starts a per-frame loop
 * that turns elapsed UI time into progress from 0 to 1 over ten seconds. Below 0.1 the text reads
 * as searching, from 0.1 to 0.7 one more matched player joins, and from 0.7 it counts down. At 1
 * it dispatches OnFinish and hides. Setting BattleLoadingPercent renders that progress at once,
 * but the running loop redraws from time on its next frame.
 */
using System.Collections.Generic;
using FairyGUI;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Bomb.Scripts.gui
{
    public class EnterBattleUIMediator : NTUIMediatorBase
    {
        private GRichTextField tf;
        private GTextField tf2;
        private readonly float _duration = 10;

        private GLabel _topLabel;

        public Signal OnFinish = new Signal();
        private float _lastTick = 0f;
        private float _beginTime;

        private List<string> playerNames;


        public EnterBattleUIMediator() : base("battle", "EnterBattle")
        {
            MakeFullScreen();
            tf = _mainView.GetChild("tf").asRichTextField;
            tf2 = _mainView.GetChild("tf2").asTextField;
            _topLabel = _mainView.GetChild("topLabel").asLabel;

            ShowInRoot();
            AnimBegin();
        }

        public void AnimBegin()
        {
            _beginTime = UIService.getInstance().time;
            AnimateToPercent(0f);
            NextFrameController.active.Enqueue(Update);
        }


        /**
         * 进度
         */
        private float _battleLoadingPercent;

        public float BattleLoadingPercent
        {
            get { return _battleLoadingPercent; }
            set
            {
                _battleLoadingPercent = value;
                AnimateToPercent(_battleLoadingPercent);
            }
        }

        private void AnimateToPercent(float battleLoadingPercent)
        {
            if (battleLoadingPercent < 0.1f)
            {
                _topLabel.text = "正在匹配中";
                tf.text = "人数：1/12";
                tf2.visible = false;
                return;
            }
            if (battleLoadingPercent >= 0.7f)
            {
                _topLabel.text = "集合完毕";
                tf2.visible = true;
                // Counts down the remaining seconds: at 0.8 it shows 10 − 8 = 2, and at 1.0 it
                // shows 0.
                tf2.text = Mathf.RoundToInt((10 - battleLoadingPercent * 10)).ToString();
                tf.visible = false;
                return;
            }
            // Maps 0.1 to 0.7 onto matchVos indexes. Example: at 0.4, (0.4 − 0.1) × 18 = 5.4
            // rounds up to 6, so matchVos[6] is announced and the count reads 7/N.
            var count = Mathf.CeilToInt((battleLoadingPercent - 0.1f) * 18);
            var matchVos = LevelService.getInstance().matchVos;
            // If fewer matched players exist than the computed index, the previous text stays on
            // screen.
            if (matchVos.Count > count)
            {
                var heroMatchVo = matchVos[count];
                var tintColor = ConfigService.getInstance().GameConfig.troopFactionTintColors[count + 1];
                _topLabel.text = "<font color='#ff0000'>" + heroMatchVo.nickname + "</font> 加入了战斗";
                tf.text = "人数：" + (count + 1) + "/" + matchVos.Count;
            }

        }

        private void Update()
        {
            // Clamping to 1 lets the final frame draw the finished state before OnFinish fires.
            float percent = (UIService.getInstance().time - _beginTime) / _duration;
            if (percent >= 1.0f)
            {
                percent = 1.0f;
            }
            AnimateToPercent(percent);
            if (percent < 1.0f)
            {
                NextFrameController.active.Enqueue(Update);
            }
            else
            {
                OnFinish.Dispatch();
                HideInRoot();
            }
        }



    }
}
