/*
 * Builds a full-screen dialog. Once set up by AsQuitConfirm, cancel or close hides and disposes
 * it, and the confirm button quits the application.
 */
using UnityEngine;

public class DialogMediator : NTUIMediatorBase
{
    public DialogMediator() : base("common", "Dialog")
    {
        MakeFullScreen();
    }

    public void AsQuitConfirm()
    {
        _mainView.GetChild("cancelBtn").asButton.onClick.Set(OnClose);
        _mainView.GetChild("closeBtn").asButton.onClick.Set(OnClose);
        _mainView.GetChild("btn").asButton.onClick.Set(OnOk);
        ShowInRoot();
    }

    private void OnClose()
    {
        HideInRoot();
        _mainView.Dispose();
    }

    private void OnOk()
    {
        Application.Quit();
    }
}
