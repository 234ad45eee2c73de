/*
 * Moves an orthographic camera after a target with a dead zone, clamped so the view stays inside
 * the stage's main map, and scrolls the stage background in proportion to camera movement.
 * Initialize sets the stage, snaps the camera without smoothing and records the base camera and
 * background positions that LateUpdate's background offset is measured from.
 */
using UnityEngine;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/CameraController")]
  public class CameraController : MonoBehaviour {
    public Transform target;
    public float smoothTime = 0.1f;
    /// <summary>
    /// Fractions of the half view size that the target may move from the camera center before the
    /// camera follows; x 0 makes every horizontal move followed.
    /// </summary>
    public Vector2 captureArea = new Vector2(0f, 0.5f);
    public Stage stage;
    private Vector3 _BasePosition;
    private Vector3 _FirstBackgroundPos;
    private Camera _CachedCamera;
    private Camera cachedCamera { get {
      if (_CachedCamera == null) {
        _CachedCamera = GetComponent<Camera>();
      }
      return _CachedCamera;
    }}

    public void Initialize(Stage stage) {
      this.stage = stage;
      ClampPosition(stage.mainMap.transform.position);
      cachedCamera.backgroundColor = stage.backgroundColor;
      _BasePosition = transform.position;
      if (stage.background != null) {
        _FirstBackgroundPos = stage.background.transform.position;
      }
      UpdatePosition(FollowMode.Normal);
    }

    private enum FollowMode {
      None,
      Normal,
      Smooth
    }
    private void UpdatePosition(FollowMode followMode) {
      if (target == null) return;
      if (followMode != FollowMode.None) {
        var captureSize = new Vector2(
          cachedCamera.aspect * cachedCamera.orthographicSize,
          cachedCamera.orthographicSize
        );
        // Example: orthographicSize 5, aspect 1.6 and captureArea (0, 0.5) give half extents (8,
        // 5) and a dead zone of (0, 2.5).
        var maxDistance = Vector2.Scale(captureSize, captureArea);
        var cameraPos = (Vector2) transform.position;
        var distance = (Vector2) target.position - cameraPos;
        // Only the part of the offset beyond the dead zone is kept, so the target ends on the
        // zone's edge; inside the zone that axis stays still.
        if (distance.x >= maxDistance.x) {
          distance.x -= maxDistance.x;
        } else if (distance.x <= -maxDistance.x) {
          distance.x += maxDistance.x;
        } else {
          distance.x = 0;
        }
        if (distance.y >= maxDistance.y) {
          distance.y -= maxDistance.y;
        } else if (distance.y <= -maxDistance.y) {
          distance.y += maxDistance.y;
        } else {
          distance.y = 0;
        }
        switch (followMode) {
          case FollowMode.Normal:
            cameraPos = cameraPos + distance;
          break;
          case FollowMode.Smooth:
            // velocity starts at zero each call, so SmoothDamp carries no momentum between frames
            // and only moves part of the way toward the goal.
            var velocity = Vector2.zero;
            cameraPos = Vector2.SmoothDamp(cameraPos, cameraPos + distance, ref velocity, smoothTime, Mathf.Infinity, Time.deltaTime);
          break;
        }
        ClampPosition(cameraPos);
      }
    }
    private void ClampPosition(Vector2 position) {
      var captureSize = new Vector2(
        cachedCamera.aspect * cachedCamera.orthographicSize,
        cachedCamera.orthographicSize
      );
      var mapPos = (Vector2) stage.mainMap.transform.position;
      // The camera center is kept half a view inside the area running from the map's position by
      // its width and height.
      var minPos = mapPos + captureSize;
      var maxPos = mapPos + new Vector2(stage.mainMap.width, stage.mainMap.height) - captureSize;
      position.x = Mathf.Clamp(position.x, minPos.x, maxPos.x);
      position.y = Mathf.Clamp(position.y, minPos.y, maxPos.y);
      transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
    void LateUpdate() {
      UpdatePosition(FollowMode.Smooth);
      if (stage.background != null) {
        // The background moves by the camera's displacement since Initialize times
        // backgroundSpeed; 0.5 moves it half as far as the camera.
        var backgroundVector = (transform.position - _BasePosition) * stage.backgroundSpeed;
        stage.background.position = _FirstBackgroundPos + backgroundVector;
      }
    }
  }
}
