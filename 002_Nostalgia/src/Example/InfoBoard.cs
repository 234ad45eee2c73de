/*
 * A single UI message window reached through static Open and Close, which use the InfoBoard that
 * last ran Awake. Open sets the text and optional icon, shows the window and starts a coroutine
 * that moves this element each frame to the screen point of a fixed world position until Close
 * stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/InfoBoard")]
  public class InfoBoard : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so Open and Close need an InfoBoard to have awoken first.
    /// </summary>
    private static InfoBoard _Instance;
    public GameObject window;
    public Image icon;
    public Text text;
    private RectTransform _RectTransform;
    private Canvas _Canvas;
    private Vector3 _WorldPosition;
    private Coroutine _UpdatePosition;
    private bool _IsOpen;

    void Awake() {
      _Instance = this;
      _RectTransform = GetComponent<RectTransform>();
      _Canvas = GetComponentInParent<Canvas>();
    }
    public static void Open(string message, Sprite sprite, Vector3 worldPosition) {
      _Instance.OpenInternal(message, sprite, worldPosition);
    }
    private void OpenInternal(string message, Sprite sprite, Vector3 worldPosition) {
      // A repeat open with the same message and sprite is ignored, so a new world position alone
      // does not move an open board.
      if (_IsOpen && text.text == message && icon.sprite == sprite) return;
      if (sprite != null) {
        icon.gameObject.SetActive(true);
        icon.sprite = sprite;
      } else {
        icon.gameObject.SetActive(false);
      }
      text.text = message;
      window.SetActive(true);
      // Only one follow coroutine runs at a time: the previous one is stopped before the new
      // position's starts.
      if (_UpdatePosition != null) {
        StopCoroutine(_UpdatePosition);
        _UpdatePosition = null;
      }
      _IsOpen = true;
      _UpdatePosition = StartCoroutine(UpdatePosition(worldPosition));
    }
    private IEnumerator UpdatePosition(Vector3 worldPosition) {
      while (_IsOpen) {
        var screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPosition);
        // For overlay canvases the screen point is used directly as the UI position; other modes
        // need the canvas rect and its worldCamera.
        if (_Canvas.renderMode != RenderMode.ScreenSpaceOverlay) {
          // スクリーン座標での座標である screenPoint を
          // UGUI の座標系における座標へ変換する
          var localPos = Vector2.zero;
          RectTransformUtility.ScreenPointToLocalPointInRectangle(_Canvas.GetComponent<RectTransform>(), screenPos, _Canvas.worldCamera, out localPos);
          _RectTransform.localPosition = localPos;
        } else {
          _RectTransform.position = screenPos;
        }
        yield return null;
      }
    }
    public static void Close() {
      _Instance.CloseInternal();
    }
    private void CloseInternal() {
      if (_UpdatePosition != null) {
        StopCoroutine(_UpdatePosition);
        _UpdatePosition = null;
      }
      window.SetActive(false);
      _IsOpen = false;
    }
  }
}
