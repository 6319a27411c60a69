using Xunit;

public class BootTests
{
    // J0/J1: start the game on a new save, wait for the loading, and see the lobby with the new save's counts.
    [Fact]
    public void BootShowsLobbyWithNewSaveCounts()
    {
        using (var game = new GameSession())
        {
            string[] screen = game.Play("wait 3", "ui", "scene", "quit");
            Assert.Equal("waited 3s", screen[0]);
            Assert.EndsWith("tf \"30\"", GameSession.At(screen[1], "MainUI/topBar/n5/tf"));
            Assert.EndsWith("tf \"1.0K\"", GameSession.At(screen[1], "MainUI/topBar/n7/tf"));
            Assert.EndsWith("tf \"100\"", GameSession.At(screen[1], "MainUI/topBar/n8/tf"));
            Assert.Contains("btn2 \"战斗\" [selected]", GameSession.At(screen[1], "MainUI/bottomMenu/btn2"));
            Assert.Contains("music: lobbylist", screen[2]);
            Assert.Equal("bye", screen[3].Trim());
        }
    }
}
