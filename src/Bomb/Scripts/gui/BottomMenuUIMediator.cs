/*
 * Drives a five-button bottom tab bar. Buttons btn0 to btn4 are looked up in the wrapped view, and
 * each is tagged with its index. A click selects the clicked button and clears the previous one.
 * It also slides the highlight to that button's x position and dispatches the index through
 * SectionChanged.
 */
using FairyGUI;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using Bomb.Scripts.configs;

namespace Bomb.Scripts.gui
{
    public class BottomMenuUIMediator : NTUIMediatorBase
    {
        public Signal<int> SectionChanged = new Signal<int>();
        GObject highlight;
        List<GButton> _btns;
        GButton _curBtn;

        public BottomMenuUIMediator(GComponent inputUI) : base(inputUI)
        {
            highlight = _mainView.GetChild("highlight");
            _btns = new List<GButton>(5);   // 最大5个按钮
            for (int i = 0; i < 5; i++)
            {
                GButton btn = _mainView.GetChild("btn" + i).asButton;
                _btns.Add(btn);
                btn.onClick.Add(OnClickBtn);
                btn.data = i;   // 第几个按钮
            }
            // The middle tab, index 2, starts selected. Outside code can only subscribe after
            // construction, so it does not receive this first dispatch.
            ChooseBtn(_btns[2]);
        }

        private void OnClickBtn(EventContext context)
        {
            GButton btn = context.sender as GButton;
            ChooseBtn(btn);
        }

        private void ChooseBtn(GButton btn)
        {
            if (_curBtn != null)
            {
                _curBtn.selected = false;
            }
            btn.selected = true;
            _curBtn = btn;
            float newX = btn.x;
            highlight.TweenMoveX(newX, 0.4f).SetEase(EaseType.BackOut);
            int index = (int)btn.data;
            SectionChanged.Dispatch(index);
        }
    }
}
