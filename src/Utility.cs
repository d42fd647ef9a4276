using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the GameData in use and saves it to PlayerPrefs "UtilityData" as XML.
/// </summary>
public class Utility
{
    public static GameData ins;

    public static void SerializeObject(GameData data)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(GameData)).Serialize(writer, data);
        PlayerPrefs.SetString("UtilityData", writer.ToString());
    }

    /// <summary>
    /// An empty string, as a new player has nothing saved, gives a new GameData.
    /// </summary>
    public static GameData LoadFromXMLString(string xml)
    {
        if (string.IsNullOrEmpty(xml))
        {
            return new GameData();
        }
        return (GameData)new XmlSerializer(typeof(GameData)).Deserialize(new StringReader(xml));
    }
}
