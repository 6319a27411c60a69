using System.IO;
using FairyGUI;
using Xunit;

// Every test boots the one game of this process (its statics, the player loop): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    // J0/J1: boot as the host does, wait for the loading, and find the lobby of a new save.
    [Fact]
    public void BootShowsLobbyWithNewSaveCounts()
    {
        string dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            Host.Boot(dataDir);
            var output = new StringWriter();
            Assert.True(Host.Execute("wait 3", output));
            Assert.True(Host.Execute("ui", output));
            string dump = output.ToString();
            Assert.Contains("MainUI", dump);

            ConfigService config = ConfigService.getInstance();
            AssertCount("n5", config.GetCoef("Role_Strength").param1, dump);
            AssertCount("n7", config.GetCoef("Role_Glod").param1, dump);
            AssertCount("n8", config.GetCoef("Role_Diamond").param1, dump);
        }
        finally
        {
            Directory.Delete(dataDir, true);
        }
    }

    private static void AssertCount(string counter, int expected, string dump)
    {
        string text = UITree.Find("MainUI/topBar/" + counter + "/tf").text;
        Assert.Equal(BigNumberFormat.format(expected), text);
        Assert.Contains(text, dump);
    }
}
