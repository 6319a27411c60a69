/*
 * Checks the game's stored formats through its own code. A save written by SaveService to a
 * temporary persistentDataPath is read back by a second instance. LZMA compress and extract must
 * write over longer files, and extract must read data packed by the external xz tool. NTCsvData is
 * built from JSON into every config table. Each file test uses a fresh random temp location and
 * deletes it in finally, so runs never see each other's files.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

// The game's file formats, read and written through its own code.
[Collection("game")]
public class FormatTests
{
    [Fact]
    public void SaveWrittenBySaveServiceLoadsOnNewInstance()
    {
        // A new empty folder means the first SaveService finds no save, so IsNewSave is true and
        // saveVO starts from defaults.
        string dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        UnityEngine.Application.persistentDataPath = dataDir;
        try
        {
            var first = new SaveService();
            Assert.True(first.IsNewSave);
            SaveVO vo = first.saveVO;
            // A non-ASCII nickname checks that text outside ASCII survives the round trip.
            vo.playerNickname = "玩家7";
            vo.exp = 1234;
            vo.playerItems.Add(new SaveVO.ItemRawData { itemId = 1002, num = 500 });
            vo.troopStars[2] = 3;
            vo.playerTasks.Add(new SaveVO.TaskRawData { taskId = 7, num = 2, picked = true });
            vo.dailySign.dayIndex = 4;
            vo.dailySign.pickedDate = "2024-01-02";
            // The write goes through the dirty flag, MarkDirty then SaveToFileWhenDirty, and the
            // second instance reads what it wrote to disk.
            first.MarkDirty();
            first.SaveToFileWhenDirty();

            var second = new SaveService();
            SaveVO back = second.saveVO;
            // A second service on the same path loads the file, so it is no longer a new save, and
            // it holds a separate SaveVO with equal contents.
            Assert.False(second.IsNewSave);
            Assert.NotSame(vo, back);
            Assert.Equal("玩家7", back.playerNickname);
            Assert.Equal(1234, back.exp);
            Assert.Equal(1002, back.playerItems[0].itemId);
            Assert.Equal(500, back.playerItems[0].num);
            // Only index 2 was set, so the other four troop stars read back as 0.
            Assert.Equal(new byte[] { 0, 0, 3, 0, 0 }, back.troopStars);
            Assert.True(back.playerTasks[0].picked);
            Assert.Equal(4, back.dailySign.dayIndex);
            Assert.Equal("2024-01-02", back.dailySign.pickedDate);
            // saveTime is filled in by the save code, not by the test, and reads back unchanged
            // and non-empty.
            Assert.Equal(vo.saveTime, back.saveTime);
            Assert.NotEqual("", back.saveTime);
        }
        finally
        {
            Directory.Delete(dataDir, true);
        }
    }

    // A save or extracted file written over a longer one keeps none of its old bytes.
    [Fact]
    public void CompressAndExtractReplaceALongerFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        string packed = Path.Combine(dir, "save.asd"), plain = Path.Combine(dir, "save.json");
        try
        {
            // Both targets start as 100000 zero bytes, so a tail left over from the old file would
            // show in the length or in the text.
            File.WriteAllBytes(packed, new byte[100000]);
            File.WriteAllBytes(plain, new byte[100000]);
            LZMAFile.compress(new MemoryStream(Encoding.UTF8.GetBytes("{\"exp\":3}")), packed);
            // Nine bytes of JSON pack to under 100 bytes, so a file still near 100000 bytes would
            // mean the old content was kept.
            Assert.True(new FileInfo(packed).Length < 100);
            LZMAFile.extract(packed, plain);
            // Exact equality fails if extract appended to the longer file or overwrote only its
            // start.
            Assert.Equal("{\"exp\":3}", File.ReadAllText(plain));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ExtractReadsFileWrittenByXz()
    {
        string text = "{\"coefList\":[{\"coefId\":\"Role_Glod\",\"param1\":100}],\"name\":\"数据\"}\n";
        var sb = new StringBuilder();
        // 200 copies of one line give xz a repetitive input several kilobytes long.
        for (int i = 0; i < 200; i++) sb.Append(text);
        string source = Path.GetTempFileName();
        File.WriteAllText(source, sb.ToString());
        try
        {
            // This needs an xz program on the PATH. --format=lzma makes xz write the .lzma
            // container instead of .xz, and stdout is copied fully into memory before WaitForExit.
            var xz = Process.Start(new ProcessStartInfo("xz", "--format=lzma --stdout \"" + source + "\"") { RedirectStandardOutput = true });
            var packed = new MemoryStream();
            xz.StandardOutput.BaseStream.CopyTo(packed);
            xz.WaitForExit();
            // A nonzero exit code fails the test before extract is tried on output that may be
            // incomplete.
            Assert.Equal(0, xz.ExitCode);

            // extract takes the packed bytes and returns the decoded text, which must match the
            // source exactly, trailing newlines included.
            Assert.Equal(sb.ToString(), GameController.extract(packed.ToArray()));
        }
        finally
        {
            File.Delete(source);
        }
    }

    [Fact]
    public void CreateFromJsonFillsEveryTable()
    {
        string json = @"{
            ""coefList"": [{""coefId"": ""Role_Glod"", ""param1"": 100, ""param5"": [1, 2]}],
            ""itemList"": [{""itemId"": 1002, ""iconPack"": ""icons"", ""iconName"": ""item1002"", ""itemName"": ""金币""}],
            ""mapList"": [{""mapId"": 1001, ""sectionName"": ""第一章"", ""spawnTroops"": [1, 2, 3], ""minAreaW"": 20}],
            ""wizardList"": [{""wizardId"": ""w1"", ""name"": ""法师"", ""awaken"": [5]}],
            ""rankList"": [{""rankId"": 1001, ""rankName"": ""青铜"", ""exp"": 50}],
            ""shopList"": [{""shopId"": 3, ""accWeight"": 0.25}],
            ""skillList"": [{""skillId"": 100203, ""lv"": 2, ""Diamonds"": [10, 20]}],
            ""levelList"": [{""lv"": 1, ""heroGold"": 40, ""breachTime"": 60}],
            ""questList"": [{""questId"": 9, ""Name"": ""每日登录"", ""Reward"": [1004, 20]}]
        }";

        // Each table gets one row with only some fields set; the asserts check both the given
        // values and the ones the class derives.
        NTCsvData data = NTCsvData.CreateFromJSON(json);

        Assert.Equal(100, data.coefList[0].param1);
        Assert.Equal(new[] { 1, 2 }, data.coefList[0].param5);
        Assert.Equal("金币", data.itemList[0].itemName);
        Assert.Equal(new[] { 1, 2, 3 }, data.mapList[0].spawnTroops);
        Assert.Equal(20, data.mapList[0].minAreaW);
        Assert.Equal("法师", data.wizardList[0].name);
        // rankGrade is absent from the JSON; it comes out as 1, derived from rankId 1001.
        Assert.Equal(1, data.rankList[0].rankGrade);
        Assert.Equal(50, data.rankList[0].exp);
        Assert.Equal(0.25f, data.shopList[0].accWeight);
        // skillSimpleId comes out as 1002, derived from skillId 100203. propsPurchase, absent from
        // the JSON, is an empty list and not null, since Assert.Empty would throw on null.
        Assert.Equal(1002, data.skillList[0].skillSimpleId);
        Assert.Empty(data.skillList[0].propsPurchase);
        Assert.Equal(new[] { 10, 20 }, data.skillList[0].Diamonds);
        Assert.Equal(60, data.levelList[0].breachTime);
        Assert.Equal("每日登录", data.questList[0].Name);
        Assert.Equal(new[] { 1004, 20 }, data.questList[0].Reward);
    }
}
