/*
 * Drives one battle skill button: its icon, cooldown fill and seconds-left text, bound to a
 * SpellCasterVO or hidden when there is none. While a cooldown runs, TickCd re-queues itself each
 * frame and keeps the button disabled, stopping once the fill reaches 1. A click casts the skill
 * off the main thread, then restarts the cooldown display on the main thread.
 */
using UnityEngine;
using utils;

public class BattleSkillBtnMediator : NTUIMediatorBase
{
    public BattleSkillBtnMediator(FairyGUI.GComponent res) : base(res)
    {
        Init();
    }

    public BattleSkillBtnMediator(string pkgName, string resName) : base(pkgName, resName)
    {
        Init();
    }

    private void Init()
    {
        _icon = _mainView.GetChild("icon").asLoader;
        tf = _mainView.GetChild("tf").asTextField;
        _cd = _mainView.GetChild("cd").asImage;
        _mainView.onClick.Set(OnClick);
    }

    private FairyGUI.GImage _cd;
    private FairyGUI.GTextField tf;
    private FairyGUI.GLoader _icon;

    private SpellCasterVO _vo;

    public void SetSpellCasterVO(SpellCasterVO vo)
    {
        _vo = vo;
        _mainView.visible = true;
        // The icon is taken from the level 1 entry of the skill's configuration.
        NTCsvSkill csvSkill = ConfigService.getInstance().GetPlayerSkill(vo.SpellConfig.skillIndex, 1);
        _icon.url = csvSkill.icon;
        TickCd();
    }

    public void SetNull()
    {
        _vo = null;
        _mainView.visible = false;
    }

    private void TickCd()
    {
        if (_vo == null)
        {
            return;
        }

        float t = UIService.getInstance().time;
        // Fill and text come from UI time. For example, cdBeginTime 10, cdDuration 4 and t 11 give
        // a fill of 0.25 and the text "3.0". Past the end, the fill clamps at 1.
        float normalizedTime = Mathf.Clamp01((t - _vo.cdBeginTime) / _vo.SpellConfig.cdDuration);
        float timeLeft = _vo.cdBeginTime + _vo.SpellConfig.cdDuration - t;
        _cd.fillAmount = normalizedTime;
        tf.text = timeLeft.ToString("F1");
        if (normalizedTime < 1)
        {
            tf.visible = _cd.visible = true;
            // Re-queues itself for the next frame; the chain ends only when the fill reaches 1 or
            // the VO is cleared.
            NextFrameController.active.Enqueue(TickCd);
            _mainView.asButton.enabled = false;
        }
        else
        {
            tf.visible = _cd.visible = false;
            _mainView.asButton.enabled = true;
        }
    }

    private void OnClick()
    {
        if (_vo != null)
        {
            // The cast runs off the main thread on the VO and hero read here. The cooldown display
            // is then restarted back on the main thread.
            var vo = _vo;
            var playerHeroId = PlayerModel.getInstance().playerHeroId;
            Loom.InvokeAsync(delegate
            {
                PlayerSkillCastHelper.Cast(vo, playerHeroId);
                Loom.InvokeMain(TickCd);
            });
        }
    }
}
