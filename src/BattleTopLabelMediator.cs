using UnityEngine;

public class BattleTopLabelMediator : NTUIMediatorBase
{
    public BattleTopLabelMediator(FairyGUI.GComponent res) : base(res)
    {
        _mainView.visible = false;
    }

    /// <summary>
    /// Each call shows the label and hides it when a 1.5 s fade tween completes; a newer call
    /// kills the older tween first.
    /// </summary>
    public void SetText(string htmlStr)
    {
        FairyGUI.GTween.Kill(_mainView);
        _mainView.visible = true;
        _mainView.asLabel.text = htmlStr;
        _mainView.TweenFade(1, 1.5f).OnComplete(OnHide);
    }

    private void OnHide()
    {
        _mainView.visible = false;
    }
}
