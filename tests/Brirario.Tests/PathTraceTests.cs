/*
 * Checks how PathTraceSerial keeps runs by level name and how PathTraceManager draws and saves
 * them. Each helper call builds a new component on a new game object, so a value stored by one
 * step reaches a later step only if it was kept outside that component. SceneTest gives every test
 * an empty data folder, so no test sees runs written by another. StartScene builds the scene the
 * way the example program does and calls Start by hand, since nothing else would run it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Brirario.Tests
{
    public class PathTraceTests : SceneTest
    {
        private static PathTraceSerial NewPathTraceSerial()
        {
            return new GameObject("Game").AddComponent<PathTraceSerial>();
        }

        private static List<float[]> Points(params float[] coordinates)
        {
            // Coordinates are read in pairs, so Points(1, 2, 3, 4) gives {1, 2} and {3, 4}; an odd
            // count throws on the missing y.
            List<float[]> points = new List<float[]>();
            for (int i = 0; i < coordinates.Length; i += 2)
            {
                points.Add(new[] { coordinates[i], coordinates[i + 1] });
            }
            return points;
        }

        /// <summary>
        /// Builds the game object of a level's scene and runs Start on it.
        /// </summary>
        private static PathTraceManager StartScene(string levelName)
        {
            GameObject game = new GameObject("Game");
            // Every StartScene adds a new level manager, and MMSingleton's Awake makes it
            // Instance, so each later scene reads its own level name.
            game.AddComponent<BrirarioLevelManager>().DisplayName = levelName;
            game.AddComponent<PathTraceSerial>();
            PathTraceManager manager = game.AddComponent<PathTraceManager>();
            manager.previousPointPrefab = new GameObject("Previous Point");
            manager.newPointPrefab = new GameObject("New Point");
            manager.PathContainer = new GameObject("Path Container");
            manager.Start();
            return manager;
        }

        [Fact]
        public void AddPathAppendsAndFindByNameKeepsTheNamedLevel()
        {
            NewPathTraceSerial().AddPath("Race Level", Points(1, 2, 3, 4));
            NewPathTraceSerial().AddPath("Trick Level", Points(5, 6));

            PathTraceSerial trace = NewPathTraceSerial();
            List<BrirarioPath> racePaths = trace.FindByName("Race Level");

            // Both levels' runs are counted, but only the one Race Level run is returned.
            Assert.Equal(2, trace.brirarioPaths.Count);
            Assert.Equal(Points(1, 2, 3, 4), Assert.Single(racePaths).points);
        }

        [Fact]
        public void ToStringListsEachPathAndItsPoints()
        {
            NewPathTraceSerial().SeedData();
            NewPathTraceSerial().AddPath("Trick Level", Points(5, -5));

            // SeedData's Race Level run of (0, 0) and (1, 1) comes before the added Trick Level
            // run, and only the last path has no trailing comma.
            string expected = "path datas:\n"
                + "{\n  levelDisplayName: Race Level,\n  {0, 0},   {1, 1}\n},\n"
                + "{\n  levelDisplayName: Trick Level,\n  {5, -5}\n}\n";
            Assert.Equal(expected, NewPathTraceSerial().ToString());
        }

        [Fact]
        public void StartDrawsTheNewestRunOfTheCurrentLevelOnly()
        {
            PathTraceSerial trace = NewPathTraceSerial();
            trace.AddPath("Race Level", Points(1, 2));
            trace.AddPath("Race Level", Points(3, 4, 5, 6));
            trace.AddPath("Trick Level", Points(7, 8, 9, 10, 11, 12));

            // Only the newer Race Level run, with 2 points, is drawn; the older 1-point run and
            // Trick Level's 3 points are not. Battle Level has no run, so nothing is drawn.
            Assert.Equal(2, StartScene("Race Level").PathContainer.transform.childCount);
            Assert.Equal(0, StartScene("Battle Level").PathContainer.transform.childCount);
        }

        [Fact]
        public void AddPointDrawsThePointAndSavePathAppendsTheRun()
        {
            PathTraceManager manager = StartScene("Race Level");
            manager.AddPoint(new Vector2(1, 2));
            manager.SavePath("Race Level");

            // A fresh folder holds no previous run, so the only child is the point just added.
            Assert.Equal(1, manager.PathContainer.transform.childCount);
            Assert.Equal(Points(1, 2), Assert.Single(NewPathTraceSerial().FindByName("Race Level")).points);
        }

        [Fact]
        public void TheDefaultSaveFilesLandInsidePersistentDataPath()
        {
            new GameObject("Game").AddComponent<SaveSerial>().Start();
            StartScene("Race Level").SavePath("Race Level");

            // Order sorts the names so the order of writing does not matter. The second check
            // proves nothing was written into Root next to the data folder.
            Assert.Equal(new[] { "PathTrace.dat", "SaveData.dat" }, Directory.GetFiles(DataFolder).Select(Path.GetFileName).Order());
            Assert.Equal(new[] { DataFolder }, Directory.GetFileSystemEntries(Root));
        }
    }
}
