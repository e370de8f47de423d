/*
 * Saves a movement deadzone setting and per-level records (score, time, kill count) in a binary
 * file under Application.persistentDataPath. Start seeds default data when the file is missing.
 * SaveGame writes only movementDeadzone and levelDatas from the fields. LoadGame reads the file
 * back through SaveDataBinder, and FindByName and ToString call LoadGame first. DeleteData does
 * not leave the file missing: it writes back a deadzone-only file with no level records.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MoreMountains.Tools;
using UnityEngine;

namespace Brirario
{
    [AddComponentMenu("Brirario/Scripts/Utils/Save Serial")]
    public class SaveSerial : MonoBehaviour
    {
        /// <summary>
        /// The leading slash is needed because the name is added straight onto persistentDataPath
        /// with no separator.
        /// </summary>
        public string fileName = "/SaveData.dat";

        [MMReadOnly]
        public int score;

        [MMReadOnly]
        public float time;

        [MMReadOnly]
        public int meleeMonsterCount;

        [MMReadOnly]
        public int projectileMonsterCount;

        [MMReadOnly]
        public float movementDeadzone;

        [MMReadOnly]
        public LevelData[] levelDatas;

        public void Start()
        {
            // Running for the first time creates the default file, so later LoadGame calls find
            // it.
            if (!File.Exists(Application.persistentDataPath + fileName))
            {
                SeedData();
            }
        }

        public void SaveGame()
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create truncates, so the file ends up holding exactly these two values.
            FileStream file = File.Create(Application.persistentDataPath + this.fileName);

            SaveData data = new SaveData();
            data.movementDeadzone = this.movementDeadzone;
            data.levelDatas = this.levelDatas;

            bf.Serialize(file, data);
            file.Close();
            Debug.Log("Game data saved!");
        }

        public void LoadGame()
        {
            if(File.Exists(Application.persistentDataPath + fileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // Only these three types are accepted while reading. Any other type in the file
                // makes BindToType throw, which aborts LoadGame before any field is assigned.
                bf.Binder = new SaveDataBinder(typeof(SaveData), typeof(LevelData), typeof(LevelData[]));
                FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open);
                SaveData data = (SaveData)bf.Deserialize(file);

                movementDeadzone = data.movementDeadzone;
                levelDatas = data.levelDatas;

                file.Close();
                
                Debug.Log("Game data loaded!"); 
            } 
            else
            {
                Debug.LogError("There is no save data, try seeding from the BrirarioGameManager context menu!");
            }
        }

        public void DeleteData()
        {
            if(File.Exists(Application.persistentDataPath + fileName))
            {
                File.Delete(Application.persistentDataPath + fileName);

                // The file is recreated at once with deadzone 0.25 and null levelDatas. A LoadGame
                // after a delete therefore sets levelDatas to null.
                SeedNonLevelData();

                Debug.Log("Data reset complete!"); 
            }
            else {
                Debug.Log("No save data to delete.");
            }
        }

        public void SeedData()
        {
            // DeleteData writes a deadzone-only file, which the File.Create below overwrites with
            // the full seed.
            DeleteData();

            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + this.fileName);

            SaveData data = new SaveData();
            LevelData trickLevelData = new LevelData();
            LevelData raceLevelData = new LevelData();
            LevelData battleLevelData = new LevelData();
            
            trickLevelData.displayName = "Trick Level";
            trickLevelData.savedScore = 0;

            raceLevelData.displayName = "Race Level";
            raceLevelData.savedTime = 3599;

           battleLevelData.displayName = "Battle Level";
           battleLevelData.savedKillCount = 0;

            // Entries are found by displayName, so callers of FindByName must use these exact
            // strings.
            data.levelDatas = new[] { trickLevelData, raceLevelData, battleLevelData };
            data.movementDeadzone = 0.25f;

            bf.Serialize(file, data);
            file.Close();
            Debug.Log("Game data seeded!");
        }

        /// <summary>
        /// Returns a blank LevelData with a null name when no entry matches or the file holds no
        /// levels, so callers get zero values instead of null.
        /// </summary>
        public LevelData FindByName(string levelName)
        {
            LoadGame();

            // The null check covers files written by SeedNonLevelData, which have no level array.
            for (int i = 0; levelDatas != null && i < levelDatas.Length; i++)
            {
                if (levelDatas[i].displayName == levelName)
                {
                    // The first match wins. The object returned is the same instance held in
                    // levelDatas, so changing it and then calling SaveGame saves the change,
                    // provided no LoadGame runs in between.
                    return levelDatas[i];
                }
            }

            return new LevelData();
        }

        /// <summary>
        /// Writes a file whose levelDatas is null, keeping only the default deadzone of 0.25.
        /// </summary>
        private void SeedNonLevelData()
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + this.fileName);

            SaveData data = new SaveData();
            data.movementDeadzone = 0.25f;

            bf.Serialize(file, data);
            file.Close();
            Debug.Log("Non Level Game Data Seeded!");
        }

        public override string ToString()
        {
            LoadGame();
            
            string debugtxt = "";

            debugtxt += string.Format("movementDeadzone: {0},\n",  movementDeadzone);
            // Loading a deadzone-only file leaves levelDatas null, which counts as no levels.
            debugtxt += string.Format("level datas count: {0},\n", levelDatas == null ? 0 : levelDatas.Length);

            debugtxt += "level datas:\n";

            for (int i = 0; levelDatas != null && i < levelDatas.Length; i++)
            {
                debugtxt += "{\n";
                debugtxt = debugtxt + "  displayName: " + levelDatas[i].displayName + ",\n";
                debugtxt += string.Format("  savedScore: {0},\n",  levelDatas[i].savedScore);
                debugtxt += string.Format("  savedTime: {0},\n", levelDatas[i].savedTime);
                debugtxt += string.Format("  savedKillCount: {0},\n", levelDatas[i].savedKillCount);
                debugtxt += "}";

                // A comma goes between entries but not after the last one.
                if (i != levelDatas.Length - 1)
                {
                    debugtxt += ",";
                }
                debugtxt += "\n";
            }

            return debugtxt;
        }

        [ContextMenu("Seed Data")]
        public void ContextMenuSeedData()
        {
            SeedData();
        }

        [ContextMenu("Delete Data")]
        public void ContextMenuDeleteData()
        {
            DeleteData();
        }

        [ContextMenu("Print Saved Data")]
        public void ContextMenuPrintSavedData()
        {
            Debug.Log(ToString());
        }
    }

    /// <summary>
    /// This wrapper is the root object written to and read from the file.
    /// </summary>
    [Serializable]
    class SaveData
    {
        public float movementDeadzone;
        public LevelData[] levelDatas;
    }

    [Serializable]
    public class LevelData
    {
        public string displayName;
        public int savedScore;
        public float savedTime;
        public int savedKillCount;
    }

    /// <summary>
    /// Only lets the expected save data types be read back from a save file
    /// </summary>
    internal sealed class SaveDataBinder : SerializationBinder
    {
        private readonly Type[] allowedTypes;

        /// <summary>
        /// Each caller passes the exact list of types its file may contain.
        /// </summary>
        public SaveDataBinder(params Type[] allowedTypes)
        {
            this.allowedTypes = allowedTypes;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The name is resolved from the assembly-qualified form. If it cannot be resolved,
            // type is null and the check below rejects it.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            // The match must be exact. For example, a List<LevelData> is refused here, because
            // only LevelData[] is listed by LoadGame.
            if (type == null || Array.IndexOf(allowedTypes, type) < 0)
            {
                // The exception passes out of Deserialize to the caller of the load method.
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }
    }
}
