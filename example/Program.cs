// Does Unity's part for the scripts: builds the scene, runs them in Unity's order, plays a frame for
// each X,Y argument and runs each Component/Item argument as the Inspector's context menu does.
// Usage: dotnet run --project example -- DATA_FOLDER LEVEL [X,Y | Component/Item ...]
using System.Globalization;
using System.Reflection;
using Brirario;
using UnityEngine;

// Both the data folder and the level name are required; any arguments after them are optional.
if (args.Length < 2)
{
    Console.Error.WriteLine("Usage: dotnet run --project example -- DATA_FOLDER LEVEL [X,Y | Component/Item ...]");
    return 1;
}
string level = args[1];
// This is set before any AddComponent call, because AddComponent runs Awake straight away.
// CreateDirectory also makes the folder if it is missing.
Application.persistentDataPath = Directory.CreateDirectory(args[0]).FullName;

GameObject game = new GameObject("Game");
// MMSingleton's Awake makes this component Instance as soon as it is added; DisplayName is filled
// in only after that.
game.AddComponent<BrirarioLevelManager>().DisplayName = level;
SaveSerial saveSerial = game.AddComponent<SaveSerial>();
PathTraceSerial pathTraceSerial = game.AddComponent<PathTraceSerial>();
PathTraceManager pathTraceManager = game.AddComponent<PathTraceManager>();
// Plain objects are enough for the prefabs, since Instantiate copies only the name and the
// position.
pathTraceManager.previousPointPrefab = new GameObject("Previous Point");
pathTraceManager.newPointPrefab = new GameObject("New Point");
pathTraceManager.PathContainer = new GameObject("Path Container");

GameObject cameraObject = new GameObject("Main Camera");
Camera camera = cameraObject.AddComponent<Camera>();
camera.orthographicSize = 5;
cameraObject.transform.position = new Vector3(0, 0, -10);

CameraPlayerSyncObject marker = new GameObject("Marker").AddComponent<CameraPlayerSyncObject>();
marker.ModelContainer = new GameObject("Model").transform;
marker.ModelContainer.parent = marker.transform;
marker.ModelContainer.localScale = new Vector3(0.5f, 1, 1);
marker.SetCamera(camera);

// OnEnable runs before the Start calls, and pathTraceManager.Start runs last; the count printed
// next is the number of children its drawing left under PathContainer.
marker.OnEnable();
saveSerial.Start();
pathTraceSerial.Start();
pathTraceManager.Start();
Console.WriteLine($"Drew {pathTraceManager.PathContainer.transform.childCount} points of the previous run of {level}");

Component[] components = { saveSerial, pathTraceSerial, pathTraceManager, marker };
foreach (string arg in args.Skip(2))
{
    // Only the first slash splits the argument, so "A/B/C" looks up item "B/C". An argument
    // without a slash is read as a point.
    string[] parts = arg.Split('/', 2);
    if (parts.Length == 1)
    {
        // Parsing with the invariant culture makes "3,-1.5" mean x 3 and y -1.5 in any locale. A
        // non-number throws and ends the run.
        float[] xy = arg.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        // The camera keeps its z of -10 and moves to the player's x and y before the marker's
        // Update, so the marker follows the new camera.
        cameraObject.transform.position = new Vector3(xy[0], xy[1], cameraObject.transform.position.z);
        pathTraceManager.AddPoint(new Vector2(xy[0], xy[1]));
        marker.Update();
        Console.WriteLine($"Player at {arg}: marker at {marker.transform.position}");
        continue;
    }
    // Components are matched by short type name, for example "SaveSerial"; an unknown name gives
    // null, and the ?. below then gives a null item.
    Component component = components.FirstOrDefault(c => c.GetType().Name == parts[0]);
    MethodInfo item = component?.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == parts[1]);
    if (item == null)
    {
        Console.WriteLine($"No component has the context-menu item {arg}");
        continue;
    }
    // No arguments are passed, so only a parameterless item can be invoked this way.
    item.Invoke(component, null);
}

// The run is saved under the level name even when no points were given.
pathTraceManager.SavePath(level);
marker.OnDrawGizmos();
return 0;
