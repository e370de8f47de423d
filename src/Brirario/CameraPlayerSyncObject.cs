/*
 * Keeps this object at a fixed offset from a camera's position and eases it toward that spot every
 * frame. OnEnable takes the sprite width from ModelContainer's x scale, or from
 * SpriteScaleOverride when that is nonzero. SetCamera has to be called before the first Update,
 * since Move reads both Camera and the orthographic size it caches. Update calls Move, which works
 * out the offset from the screen aspect, and PerformTransform then lerps toward the target.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace Brirario
{
    [AddComponentMenu("Brirario/Uitls/Camera Player Sync Object")]
    public class CameraPlayerSyncObject : MonoBehaviour
    {
        [Tooltip("Amount of time in seconds to use for calculating lerp of Carrier")]
        public float LerpTime = 0.25f;
        [Tooltip("Main Game Camera")]
        public Camera Camera;
        [Tooltip("Animation and Sprite container for Enemy Carrier")]
        public Transform ModelContainer;
        [Tooltip("Obect to instantiate for holding enemies ready to attack")]
        protected Vector3 targetPosition;        
        public float SpriteScaleOverride;
        
        /// clamp zoom
	    protected float _minZoom;
        protected float _maxZoom;
        protected float _spriteWidth;
        protected float _orthographicSize;
        
        public virtual void OnEnable()
        {
            _spriteWidth = ModelContainer.localScale.x;
            if(SpriteScaleOverride != 0f)
            {
                _spriteWidth = SpriteScaleOverride;
            }
        } 

        /// <summary>
        /// Sets the zoom clamp range
        /// </summary>
        public void SetZoom(float minZoom, float maxZoom)
        {
            _minZoom = minZoom;
            _maxZoom = maxZoom;
        }

        public void SetCamera(Camera camera)
        {
            Camera = camera;
            // The size is cached here, so later changes to the camera's orthographic size have no
            // effect until SetCamera is called again.
            _orthographicSize = camera.orthographicSize;
        }

        public void Update()
        {
            if(isActiveAndEnabled)
            {
                Move();
            }
        }        
        
        protected virtual void Move()
        {
            // Half the visible world width is the orthographic size times the aspect ratio. With
            // size 5 on a 1920x1080 screen this gives 5 * 1920 / 1080 ≈ 8.89.
            var halfWidth = _orthographicSize * Screen.width / Screen.height;
            // Moves one sprite width in from the right edge. In the example, a width of 2 gives
            // 6.89.
            var deltaX = halfWidth - 1f * _spriteWidth;
            // The target sits halfway down the lower half of the view, so size 5 gives -2.5.
            var deltaY = -_orthographicSize / 2f;              
            
            PerformTransform(deltaX, deltaY);
        }        
        
        protected void PerformTransform(float deltaX, float deltaY)
        {
            // The z of 1 places the target one unit in front of the camera along z.
            targetPosition = Camera.transform.position + new Vector3(deltaX, deltaY, 1);            
            // The step grows with squared distance. At 10 units or more it is 1, so the object
            // snaps to the target. At 5 units it is 0.25, and at 1 unit it is 0.01, so the object
            // closes in more and more slowly and does not land exactly on the target.
            var moveFraction = Mathf.Clamp01((this.transform.position - targetPosition).sqrMagnitude / 100f);          
            this.transform.position = Vector3.Lerp(this.transform.position, targetPosition, moveFraction);
        }

        public void OnDrawGizmos()
        {
            // Shows in the Scene view the line from where the object is to where it is heading.
            Debug.DrawLine(this.transform.position, targetPosition, MMColors.Pink);
        }        
    }
}
