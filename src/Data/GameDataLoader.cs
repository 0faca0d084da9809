using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace Data
{
    public class GameDataLoader
    {
        /// <summary>
        /// Reads the saved GameData, first from the PlayerPrefs key "save" as an XML string and
        /// then from save.xml under persistentDataPath, returning the first one that deserializes
        /// or null if neither does.
        /// </summary>
        public static GameData LoadInstance()
        {
            GameData gameData = null;

            try
            {
                string XMLString = PlayerPrefs.GetString("save", string.Empty);

                // An absent key yields the empty default, which skips straight to the file.
                if (XMLString.Length != 0)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(GameData));

                    using (StringReader reader = new StringReader(XMLString))
                    {
                        return (GameData)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception exception) {}

            try
            {
                // No file means no save, so null is returned.
                if (!File.Exists(Application.persistentDataPath + "/save.xml"))
                    return null;

                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                FileStream fileStream = new FileStream(Application.persistentDataPath + "/save.xml", FileMode.Open);

                if (fileStream == null)
                    return null;

                gameData = (GameData)serializer.Deserialize(fileStream);

                fileStream.Close();

                return gameData;
            }
            catch (Exception exception) {}

            // Reached only when reading or deserializing the file threw.
            return null;
        }
    }
}
