/*
 * Records points along a run, shows them as markers, and draws the points saved by the last run of
 * the same level. Start gets a PathTraceSerial from the same GameObject, so that component must be
 * present. It then loads the newest saved path whose name matches the current level's DisplayName
 * and spawns previousPointPrefab markers under PathContainer. AddPoint spawns newPointPrefab
 * markers and collects the points in memory. SavePath stores the whole list as a new saved path.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace Brirario
{
    [AddComponentMenu("Brirario/Scripts/Utils/Path Trace Manager")]
    public class PathTraceManager : MMSingleton<PathTraceManager>
    {
        [Tooltip("GameObject to instantiane for points created in last run")]
        public GameObject previousPointPrefab;
        [Tooltip("GameObject to instantiane for points created in current run")]
        public GameObject newPointPrefab;
        public GameObject PathContainer;
        private PathTraceSerial DataRepo;
        
        private List<float[]> points = new List<float[]>();
        private List<float[]> previousPoints;

        public void Start()
        {
            DataRepo = this.gameObject.GetComponent<PathTraceSerial>();
            // A freshly made BrirarioPath has null points, so with no saved path for this level
            // the fallback gives an empty list and no markers are drawn.
            previousPoints = GetLatestPathForLevel().points ?? new List<float[]>();
            PrintPreviousPoints();
        }

        public BrirarioPath GetLatestPathForLevel()
        {
            List<BrirarioPath> paths = DataRepo.FindByName(BrirarioLevelManager.Instance.DisplayName);

            if(paths.Count > 0)
            {
                // AddPath appends, so the last match is the most recently saved run.
                return paths[paths.Count - 1];
            }
            return new BrirarioPath();
        }

        private void PrintPreviousPoints()
        {
            for (int i = 0; i < previousPoints.Count; i++)
            {
                GameObject point = Instantiate(previousPointPrefab, new Vector2(previousPoints[i][0], previousPoints[i][1]), Quaternion.identity);
                point.transform.parent = PathContainer.transform;
            }
        }

        public void AddPoint(Vector2 point)
        {
            GameObject newPoint = Instantiate(newPointPrefab, point, Quaternion.identity);
            newPoint.transform.parent = PathContainer.transform;
            // Points are kept as two-element x, y arrays so they match the List<float[]> form that
            // PathTraceSerial writes and its binder accepts.
            points.Add(new float[] {point.x , point.y});
        }

        public void SavePath(string levelName)
        {
            // For Start to find this path on the next run, levelName must equal
            // BrirarioLevelManager.Instance.DisplayName.
            DataRepo.AddPath(levelName, points);
        }
    }   
}
