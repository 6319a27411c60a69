/*
 * Holds one SaveVO as a singleton. The constructor loads the save from an LZMA-compressed JSON
 * file in the persistent data path. Changes reach the disk only when MarkDirty is followed by
 * SaveToFileWhenDirty.
 */
using System.IO;

public class SaveService
{
  private const string savefileName = "save.asd";
  private static SaveService _instance;

  private bool isDirty;
  public bool IsNewSave;
  public SaveVO saveVO;

  public static SaveService getInstance()
  {
    if (_instance == null) _instance = new SaveService();
    return _instance;
  }

  public SaveService()
  {
    // This default object is kept when no save file exists, because LoadFromFile returns without
    // assigning it.
    saveVO = new SaveVO();
    LoadFromFile();
  }

  public void MarkDirty()
  {
    isDirty = true;
  }

  public void SaveToFileWhenDirty()
  {
    if (isDirty)
    {
      SaveToFile(saveVO);
      // The flag is cleared only after the write, so repeated calls without a new MarkDirty write
      // nothing.
      isDirty = false;
    }
  }

  public string CalcSavePath()
  {
    return UnityEngine.Application.persistentDataPath + "/" + savefileName;
  }

  public SaveVO LoadFromFile()
  {
    var path = CalcSavePath();
    if (!File.Exists(path))
    {
      IsNewSave = true;
      return null;
    }

    var decompressedStream = LZMAFile.extract(path);
    decompressedStream.Position = 0;

    var sr = new StreamReader(decompressedStream);
    var vostr = sr.ReadToEnd();
    sr.Close();

    saveVO = UnityEngine.JsonUtility.FromJson<SaveVO>(vostr);
    return saveVO;
  }

  private void SaveToFile(
    SaveVO vo)
  {
    // The save time is stamped just before serializing, so each written file carries its own write
    // time.
    vo.saveTime = PlayerModel.CalcNow();

    var path = CalcSavePath();
    var strTmp = UnityEngine.JsonUtility.ToJson(vo);
    var tempMs = new MemoryStream();
    var sw = new StreamWriter(tempMs);
    sw.Write(strTmp);
    sw.Flush();
    // The stream is rewound because compress reads from the current position for the stream's full
    // length.
    tempMs.Position = 0;

    LZMAFile.compress(tempMs, path);

    sw.Close();
  }
}
