using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Saves and loads levels as plain XML: the player's own levels are files
/// persistentDataPath/name.xml, the built-in ones TextAssets named order_pack_number in Resources/Levels.
/// </summary>
public class _LevelSaveLoad : MonoBehaviour
{
    string levelName;

    string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, levelName + ".xml");
    }

    public void setName(string name)
    {
        levelName = name;
    }

    public void SaveLevel(Level level)
    {
        UnityXMLSerializer.SerializeToXMLFile<Level>(FilePath(), level);
    }

    public Level LoadLevel()
    {
        if (GameManager.levelType == GameManager.LevelType.UserLevels)
            return UnityXMLSerializer.DeserializeFromXMLFile<Level>(FilePath());
        string asset = GameManager.getChoosenWorldOrder() + "_" + GameManager.choosenPack + "_" + GameManager.choosenLevel;
        foreach (TextAsset t in Resources.LoadAll(GameManager.levelsPath))
            if (t.name == asset)
                return (Level)new XmlSerializer(typeof(Level)).Deserialize(new StringReader(t.text));
        return null;
    }

    public string getDataToSaveEncrypted(Level level)
    {
        // Through a UTF-8 stream, so the text says encoding="utf-8" like the saved files.
        MemoryStream m = new MemoryStream();
        new XmlSerializer(typeof(Level)).Serialize(m, level);
        return System.Text.Encoding.UTF8.GetString(m.ToArray());
    }
}
