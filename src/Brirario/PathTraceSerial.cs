/*
 * Stores a list of named point paths in a binary file under Application.persistentDataPath.
 * FindByName, AddPath and ToString each call LoadPaths first, so brirarioPaths is refreshed from
 * disk before it is used. SavePaths rewrites the whole file from the in-memory list. Reading goes
 * through SaveDataBinder, which is limited to the path types. Context menu entries let you seed,
 * append a sample path, delete the file and print what is stored.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using MoreMountains.Tools;

namespace Brirario
{
    [AddComponentMenu("Brirario/Scripts/Utils/Path Trace Serial")]
    public class PathTraceSerial : MonoBehaviour
    {
      
        /// <summary>
        /// The leading slash is needed because the name is added straight onto persistentDataPath
        /// with no separator.
        /// </summary>
        public string fileName = "/PathTrace.dat";
        [MMReadOnly]
        public List<BrirarioPath> brirarioPaths;

        public void Start()
        {

        }

        public void SavePaths()
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create truncates any existing file, so whatever is in brirarioPaths fully
            // replaces what was saved before.
            FileStream file = File.Create(Application.persistentDataPath + this.fileName);

            BrirarioPathData data = new BrirarioPathData();
            data.brirarioPaths = this.brirarioPaths;

            bf.Serialize(file, data);
            file.Close();
            Debug.Log("Path data saved!");
        }

        public void LoadPaths()
        {
            if(File.Exists(Application.persistentDataPath + fileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // Every type the saved object graph holds must be listed here. Adding a field of a
                // new type to BrirarioPath without listing that type makes BindToType throw while
                // loading.
                bf.Binder = new SaveDataBinder(typeof(BrirarioPathData), typeof(BrirarioPath), typeof(BrirarioPath[]), typeof(List<BrirarioPath>), typeof(List<float[]>));
                FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open);
                BrirarioPathData data = (BrirarioPathData)bf.Deserialize(file);

                brirarioPaths = data.brirarioPaths;

                file.Close();
                
                Debug.Log("Game data loaded!"); 
            } 
            else
            {
                // Leaves brirarioPaths as it was, so a missing file keeps whatever list was
                // already in memory.
                Debug.LogError("There is no save data");
            }
        }

        public void SeedData()
        {
            // After this the file holds only the single sample path, and the in-memory list is
            // reset to match it.
            DeleteData();

            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + this.fileName);

            BrirarioPathData data = new BrirarioPathData();

            brirarioPaths = new List<BrirarioPath>();
 
            BrirarioPath path = new BrirarioPath();
            path.levelDisplayName = "Race Level";
            path.points = new List<float[]>();
            path.points.Add(new float[]{0, 0});
            path.points.Add(new float[]{1, 1});

            brirarioPaths.Add(path);

            data.brirarioPaths = this.brirarioPaths;

            bf.Serialize(file, data);
            file.Close();
            Debug.Log("Game data seeded!");
        }

        public void AddPath(string levelDisplayName, List<float[]> points)
        {
            // Reloading before appending keeps the paths already on disk, since SavePaths rewrites
            // the whole file. If no file exists, the new path is added to whatever list is in
            // memory.
            LoadPaths();
 
            BrirarioPath path = new BrirarioPath();
            path.levelDisplayName = levelDisplayName;
            // The caller's list is stored as is, not rebuilt.
            path.points = points;

            brirarioPaths.Add(path);

            SavePaths();
        }


        public void DeleteData()
        {
            if(File.Exists(Application.persistentDataPath + fileName))
            {
                File.Delete(Application.persistentDataPath + fileName);

                Debug.Log("Data reset complete!"); 
            }
            else {
                Debug.Log("No save data to delete.");
            }
        }

        public List<BrirarioPath> FindByName(string levelName)
        {
            LoadPaths();

            List<BrirarioPath> paths = new List<BrirarioPath>();

            // Matches come back in stored order, oldest first. When nothing matches, the result is
            // an empty list rather than null.
            for (int i = 0; i < brirarioPaths.Count; i++)
            {
                // Names are compared with exact, case-sensitive string equality.
                if (brirarioPaths[i].levelDisplayName == levelName)
                {
                   paths.Add(brirarioPaths[i]);
                }
            }

            return paths;
        }

        public override string ToString()
        {
            LoadPaths();
            
            string debugtxt = "";

            debugtxt += "path datas:\n";

            for (int i = 0; i < brirarioPaths.Count; i++)
            {
                debugtxt += "{\n";
                debugtxt = debugtxt + "  levelDisplayName: " + brirarioPaths[i].levelDisplayName + ",\n";

                // Each point prints as "{x, y}", with ", " between points and a newline after the
                // last. The seeded path prints as "  {0, 0}, {1, 1}\n". A path with no points adds
                // no line here.
                for (int j = 0; j < brirarioPaths[i].points.Count; j++)
                {
                    debugtxt = debugtxt + "  {" + string.Format("{0}, {1}", brirarioPaths[i].points[j][0], brirarioPaths[i].points[j][1]) + "}";

                    if (j != (brirarioPaths[i].points.Count - 1))
                    {
                        debugtxt += ", ";
                    }
                    else
                    {
                        debugtxt += "\n";
                    }
                }

                debugtxt += "}";

                // A comma goes between entries but not after the last one.
                if (i != brirarioPaths.Count - 1)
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

        [ContextMenu("Add Sample Data")]
        public void ContextMenuAddSampleData()
        {
            List<float[]> points = new List<float[]>();
            points.Add(new float[]{5, -5});
            points.Add(new float[]{20, -20});

            // AddPath reloads the file first, so this sample is added after the paths already
            // stored.
            AddPath("Race Level", points);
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
    [System.Serializable] 
    class BrirarioPathData
    {
        public List<BrirarioPath> brirarioPaths;
    }

    [System.Serializable]
    public class BrirarioPath
    {
        public string levelDisplayName;
        /// <summary>
        /// Each array is one x, y pair, in the order the points were added.
        /// </summary>
        public List<float[]> points; 
    }
}
