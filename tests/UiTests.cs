// The UI rules the jobs rest on, shown through the game's own mediators (no game data needed): the Escape quit
// dialog and the self-removing alert.
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the shared xUnit "game" collection run one at a time, which matters because they all
/// use the static GRoot and player loop.
/// </summary>
[Collection("game")]
public class UiTests
{
    static void Boot()
    {
        PlayerLoop.Reset();
        UIService.getInstance().PrepareFairyGUI();
    }

    // The newest view drawn on GRoot.
    static GComponent Top()
    {
        // With nothing on GRoot the index is -1.
        return GRoot.inst.GetChildAt(GRoot.inst.numChildren - 1).asCom;
    }

    static void RunFrames(int count)
    {
        // Each frame advances 1/30 second, so 30 frames make one second.
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame(1 / 30f);
    }

    [Fact]
    public void EscapeOpensQuitDialogThatCancelCloses()
    {
        Boot();
        Input.PressKey(KeyCode.Escape);
        // One frame delivers the key press, and Tick then runs the UI service before the dialog is
        // looked up.
        RunFrames(1);
        UIService.getInstance().Tick();
        var dialog = Top();
        Assert.Equal("Dialog", dialog.name);
        Assert.True(UITree.Click(dialog.GetChild("cancelBtn")));
        Assert.Null(dialog.parent);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void QuitDialogConfirmAsksTheApplicationToQuit()
    {
        Boot();
        new DialogMediator().AsQuitConfirm();
        var dialog = Top();
        Assert.True(UITree.Click(dialog.GetChild("btn")));
        Assert.True(Application.quitRequested);
        // Confirming leaves the dialog open; only its close button removes it.
        Assert.True(UITree.Click(dialog.GetChild("closeBtn")));
        Assert.Null(dialog.parent);
    }

    [Fact]
    public void AlertRisesAndRemovesItselfWhenItsTweenEnds()
    {
        Boot();
        UIService.getInstance().ShowAlert("<font color='#ff0000'>金币</font>不足");
        var alert = Top();
        Assert.Equal("Alert", alert.name);
        Assert.Equal(420f, alert.y, 3);
        // The dump holds the text without its font markup.
        Assert.Contains("金币不足", UITree.Dump());
        RunFrames(30);
        // After one second the alert has risen but is still shown.
        Assert.InRange(alert.y, 220f, 419f);
        Assert.Same(GRoot.inst, alert.parent);
        RunFrames(20);
        Assert.Null(alert.parent);
    }
}
