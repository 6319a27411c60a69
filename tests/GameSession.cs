using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game as a player does: the host program in a process of its own, started with its own data
/// folder, typed commands in, the screen's answers out (one answer per command, a blank line after each).
/// Starting it again on the same folder reloads the save.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-" + Path.GetRandomFileName());

    public string[] Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(DataDir);
        using (Process host = Process.Start(start))
        {
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            foreach (string command in commands)
            {
                host.StandardInput.WriteLine(command);
            }
            host.StandardInput.Close();
            string screen = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return screen.Replace("\r", "").Split("\n\n").ToArray();
        }
    }

    /// <summary>
    /// Writes the save the game loads at start, as SaveService writes it (SaveVO as JSON, LZMA-packed), with today's
    /// sign-in taken so no popup covers the lobby; edit sets the rest.
    /// </summary>
    public void WriteSave(Action<SaveVO> edit)
    {
        var vo = new SaveVO();
        vo.dailySign.pickedDate = PlayerModel.CalcToday();
        edit(vo);
        Directory.CreateDirectory(DataDir);
        LZMAFile.compress(new MemoryStream(Encoding.UTF8.GetBytes(JsonUtility.ToJson(vo))), Path.Combine(DataDir, "save.asd"));
    }

    public SaveVO ReadSave()
    {
        using (var reader = new StreamReader(LZMAFile.extract(Path.Combine(DataDir, "save.asd"))))
        {
            return JsonUtility.FromJson<SaveVO>(reader.ReadToEnd());
        }
    }

    public static int Num(SaveVO vo, int itemId)
    {
        return vo.playerItems.Find(i => i.itemId == itemId)?.num ?? 0;
    }

    /// <summary>
    /// The line of a `ui` dump that shows the object at this path of names (joined by '/', from any depth of the
    /// first name), found through the dump's indentation.
    /// </summary>
    public static string At(string dump, string path)
    {
        string[] lines = dump.Split('\n');
        int row = -1, depth = -1;
        foreach (string name in path.Split('/'))
        {
            int next = row + 1;
            while (next < lines.Length && (depth < 0 || Indent(lines[next]) > depth)
                && !(lines[next].Trim().Split(' ').ElementAtOrDefault(1) == name && (depth < 0 || Indent(lines[next]) == depth + 2)))
            {
                next++;
            }
            Assert.True(next < lines.Length && (depth < 0 || Indent(lines[next]) > depth), path + " not on screen:\n" + dump);
            row = next;
            depth = Indent(lines[next]);
        }
        return lines[row];
    }

    private static int Indent(string line)
    {
        return line.Length - line.TrimStart(' ').Length;
    }

    public void Dispose()
    {
        if (Directory.Exists(DataDir))
        {
            Directory.Delete(DataDir, true);
        }
    }
}
