/*
 * Checks how SaveSerial seeds, saves, loads and deletes its data. Every step works on a new
 * SaveSerial, so a value seen after loading must have come through LoadGame and not from the
 * component that stored it.
 */
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

namespace Brirario.Tests
{
    public class SaveSerialTests : SceneTest
    {
        private static SaveSerial NewSaveSerial()
        {
            return new GameObject("Game").AddComponent<SaveSerial>();
        }

        [Fact]
        public void StartSeedsThreeLevelsThatFindByNameFinds()
        {
            SaveSerial save = NewSaveSerial();
            save.Start();

            // Start seeds three levels in this order and sets the deadzone to 0.25.
            Assert.Equal(3599, save.FindByName("Race Level").savedTime);
            Assert.Equal(new[] { "Trick Level", "Race Level", "Battle Level" }, save.levelDatas.Select(level => level.displayName));
            Assert.Equal(0.25f, save.movementDeadzone);
            // An unknown name gives an empty entry, with a null name and a score of 0, instead of
            // null.
            LevelData unknown = save.FindByName("Unknown Level");
            Assert.Null(unknown.displayName);
            Assert.Equal(0, unknown.savedScore);
        }

        [Fact]
        public void SaveGameKeepsDeadzoneAndLevelsButNotScore()
        {
            SaveSerial save = NewSaveSerial();
            save.movementDeadzone = 0.5f;
            // The score is set to 7 here but loads back as 0, so it is not kept in the save.
            save.score = 7;
            save.levelDatas = new[] { new LevelData { displayName = "Trick Level", savedScore = 12 } };
            save.SaveGame();

            SaveSerial loaded = NewSaveSerial();
            loaded.LoadGame();

            Assert.Equal(0.5f, loaded.movementDeadzone);
            Assert.Equal("Trick Level", Assert.Single(loaded.levelDatas).displayName);
            Assert.Equal(12, loaded.levelDatas[0].savedScore);
            Assert.Equal(0, loaded.score);
        }

        [Fact]
        public void DeleteDataLeavesDefaultDeadzoneAndNoLevels()
        {
            NewSaveSerial().Start();
            // After DeleteData, a load gives the default 0.25 deadzone and null levelDatas.
            // FindByName still returns an empty entry, and ToString reports a count of 0.
            NewSaveSerial().DeleteData();

            SaveSerial loaded = NewSaveSerial();
            loaded.LoadGame();

            Assert.Equal(0.25f, loaded.movementDeadzone);
            Assert.Null(loaded.levelDatas);
            Assert.Null(loaded.FindByName("Race Level").displayName);
            Assert.Contains("level datas count: 0,", loaded.ToString());
        }

        [Fact]
        public void LoadGameRefusesAnotherTypeInTheFile()
        {
            SaveSerial save = NewSaveSerial();
            PathTraceSerial trace = save.gameObject.AddComponent<PathTraceSerial>();
            // Pointing the trace at the save file writes path data where LoadGame expects
            // SaveSerial's own data, and LoadGame must throw rather than read it.
            trace.fileName = save.fileName;
            trace.SavePaths();

            Assert.Throws<SerializationException>(() => save.LoadGame());
        }
    }
}
