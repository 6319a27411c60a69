/// <summary>
/// Shows an alert with the given title that slides up from 420/1920 to 220/1920 of the root height
/// over 1.5 s, then hides and disposes itself.
/// </summary>
public class AlertUIMediator : NTUIMediatorBase

{
    public AlertUIMediator(string title) : base("common", "Alert")
    {
        _mainView.GetChild("title").asRichTextField.text = title;
        var startY = FairyGUI.GRoot.inst.height * 420f / 1920f;
        _mainView.SetXY(0, startY);
        _mainView.TweenMoveY(FairyGUI.GRoot.inst.height * 220f / 1920f, 1.5f).OnComplete(OnClose);
    }

    private void OnClose()
    {
        HideInRoot();
        _mainView.Dispose();
    }
}
