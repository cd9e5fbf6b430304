/*
 * Keeps one static settings instance saved as XML in the app's persistent data folder. loadData
 * must run before the setters, because they write to the static data field. It reads the saved
 * file, or on any failure copies a bundled default resource there and reads that, then writes the
 * result back. Each setter changes one flag and at once rewrites the whole file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("data")]
public class GlobalSettings {
    [XmlAttribute("currentSceneID")]
    public int currentSceneID = 1;
    [XmlAttribute("musicLoops")]
    public bool musicLoops;
    [XmlAttribute("predefinedLevelUpdate")]
    public bool predefinedLevelUpdate;
    public static GlobalSettings data;
    public static void setMusicLoop(bool enable) {
        data.musicLoops = enable;
        saveData();
    }

    public static void enablePredefinedLevelUpdate() {
        data.predefinedLevelUpdate = true;
        saveData();
    }

    public static void saveData() {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(GlobalSettings));
        // FileMode.Create truncates any existing file, so each save replaces the full contents.
        FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "globalSettings.xml"), FileMode.Create);
        xmlSerializer.Serialize(stream, data);
        stream.Close();
    }

    public static void loadData() {
        try {
            loadExistingScore();
        } catch (Exception) {
            // Reached on any exception from the first read, such as a missing or unparsable file,
            // so the bundled default overwrites whatever was saved.
            XmlDocument xmlDocument = new XmlDocument();
            TextAsset textAsset = Resources.Load("AppContent/globalSettings") as TextAsset;
            xmlDocument.LoadXml(textAsset.text);
            xmlDocument.Save(Path.Combine(Application.persistentDataPath, "globalSettings.xml"));
            loadExistingScore();
        }
        saveData();
    }

    public static void loadExistingScore() {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(GlobalSettings));
        using (Stream stream = new FileStream(Path.Combine(Application.persistentDataPath, "globalSettings.xml"), FileMode.Open)) {
            data = xmlSerializer.Deserialize(stream) as GlobalSettings;
        }
    }
}
