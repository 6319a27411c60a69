/*
 * Builds the battle HUD: a joystick pad, a top kill-notice label and three skill buttons.
 * StartBattle binds the buttons to the first match VO's skills and enables the joystick. EndBattle
 * disables the joystick again.
 */
using System.Collections.Generic;
using Bomb.Scripts.gui;
using UnityEngine;

public class BattleUIMediator : NTUIMediatorBase
{
    private FairyGUI.GComponent _skillsPanel;
    private List<BattleSkillBtnMediator> _skillBtns;
    private BattleTopLabelMediator _topLabel;
    private JoystickPadMediator _joystickPad;

    public BattleUIMediator() : base("battle", "BattleUI")
    {
        MakeFullScreen();
        _joystickPad = new JoystickPadMediator(_mainView.GetChild("joystickPad").asCom);
        _skillsPanel = _mainView.GetChild("skillsPanel").asCom;
        _topLabel = new BattleTopLabelMediator(_mainView.GetChild("topLabel").asLabel);
        _skillBtns = new List<BattleSkillBtnMediator>();
        // The panel must contain children named btn0, btn1 and btn2.
        for (int i = 0; i < 3; i++)
        {
            _skillBtns.Add(new BattleSkillBtnMediator(_skillsPanel.GetChild("btn" + i).asCom));
        }

        _topLabel.ui.visible = false;
    }

    public void NoticeDead(Color attackerColor, string attackerName, Color receiverColor, string receiverName)
    {
        // Builds a rich-text line in which each name is wrapped in a font tag holding its hex
        // color.
        string text = string.Format("<font color='{0}'>{1}</font> 击杀了 <font color='{2}'>{3}</font>",
            StringUtil.ToHexColor(attackerColor), attackerName, StringUtil.ToHexColor(receiverColor), receiverName);
        _topLabel.SetText(text);
    }

    public void StartBattle()
    {
        // Skills come from the first entry of matchVos.
        var heroVo = LevelService.getInstance().matchVos[0];
        for (int i = 0; i < 3; i++)
        {
            // A hero with fewer than three skills hides the remaining buttons. For example, with
            // two skills, button 2 gets SetNull.
            if (heroVo.playerSkills.Count > i)
            {
                _skillBtns[i].SetSpellCasterVO(heroVo.playerSkills[i]);
            }
            else
            {
                _skillBtns[i].SetNull();
            }
        }
        _joystickPad.Enabled = true;
    }

    public void EndBattle()
    {
        _joystickPad.Enabled = false;
    }
    
}
