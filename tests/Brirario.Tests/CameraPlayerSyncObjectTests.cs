/*
 * Checks where CameraPlayerSyncObject.Update puts its marker relative to a fixed camera and
 * screen. NewMarker builds every scene the same way and AssertAt compares each coordinate of the
 * result. The expected numbers follow from the camera, screen and model scale that NewMarker sets,
 * so changing any of those changes every expected value.
 */
using UnityEngine;
using Xunit;

namespace Brirario.Tests
{
    public class CameraPlayerSyncObjectTests
    {
        /// <summary>
        /// A camera of size 5 at (1, 2, -10) on a 1920x1080 screen, and a marker whose model has an x
        /// scale of 0.5, enabled.
        /// </summary>
        private static CameraPlayerSyncObject NewMarker(Vector3 position, float spriteScaleOverride = 0f)
        {
            // Screen is static, so both sizes are set again for each marker, and a test that
            // changed them cannot leak into the next one.
            Screen.width = 1920;
            Screen.height = 1080;
            GameObject cameraObject = new GameObject("Camera");
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographicSize = 5;
            cameraObject.transform.position = new Vector3(1, 2, -10);

            CameraPlayerSyncObject marker = new GameObject("Marker").AddComponent<CameraPlayerSyncObject>();
            marker.transform.position = position;
            marker.ModelContainer = new GameObject("Model").transform;
            marker.ModelContainer.parent = marker.transform;
            marker.ModelContainer.localScale = new Vector3(0.5f, 1, 1);
            // The default of 0 keeps the model's own 0.5 x scale; one test passes 1 to replace it.
            marker.SpriteScaleOverride = spriteScaleOverride;
            marker.SetCamera(camera);
            // OnEnable is called by hand after SetCamera, because nothing here runs Unity's enable
            // step.
            marker.OnEnable();
            return marker;
        }

        private static void AssertAt(float x, float y, float z, CameraPlayerSyncObject marker)
        {
            Vector3 position = marker.transform.position;
            // The last argument rounds both values to three decimal places before comparing.
            Assert.Equal(x, position.x, 3);
            Assert.Equal(y, position.y, 3);
            Assert.Equal(z, position.z, 3);
        }

        [Fact]
        public void UpdateSnapsAFarMarkerAndMovesANearOneFourPercent()
        {
            // The far marker starts at the origin and is expected to land exactly on the target x
            // of 9.3889. The near marker starts 2 units right of that target and moves 4% of the
            // gap: 11.3889 - 0.08 = 11.3089.
            CameraPlayerSyncObject far = NewMarker(new Vector3(0, 0, 0));
            CameraPlayerSyncObject near = NewMarker(new Vector3(11.3889f, -0.5f, -9));
            far.Update();
            near.Update();

            AssertAt(9.3889f, -0.5f, -9, far);
            AssertAt(11.3089f, -0.5f, -9, near);
        }

        [Fact]
        public void SpriteScaleOverrideReplacesTheModelScale()
        {
            CameraPlayerSyncObject marker = NewMarker(new Vector3(0, 0, 0), 1f);
            marker.Update();

            // With the override at 1 in place of the model's 0.5, the expected x is 8.8889, which
            // is 0.5 further left than the 9.3889 reached with scale 0.5. The expected y and z
            // stay the same.
            AssertAt(8.8889f, -0.5f, -9, marker);
        }

        [Fact]
        public void ADisabledMarkerStaysPut()
        {
            CameraPlayerSyncObject marker = NewMarker(new Vector3(0, 0, 0));
            // In the stub, isActiveAndEnabled is just enabled, so the marker counts as off and
            // Update must leave it at the origin.
            marker.enabled = false;
            marker.Update();

            AssertAt(0, 0, 0, marker);
        }
    }
}
