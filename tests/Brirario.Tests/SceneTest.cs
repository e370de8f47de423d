using System;
using System.IO;
using UnityEngine;
using Xunit;

// persistentDataPath, Screen and the singletons' Instance are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brirario.Tests
{
    /// <summary>
    /// Points persistentDataPath at a fresh folder, DataFolder, alone inside Root.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly string Root = Directory.CreateTempSubdirectory("brirario").FullName;
        protected readonly string DataFolder;

        protected SceneTest()
        {
            DataFolder = Directory.CreateDirectory(Path.Combine(Root, "data")).FullName;
            Application.persistentDataPath = DataFolder;
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
