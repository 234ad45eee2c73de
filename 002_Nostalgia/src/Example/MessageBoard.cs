/*
 * Shows one modal message window at a time through a static instance set in Awake. Open sizes the
 * window to fit the whole message, pauses game time, then types the text one character at a time
 * while the cursor bobs. Submit either finishes the typing at once or, once typing is done, closes
 * the window and restores time. All timing uses unscaled time because timeScale is 0 while the
 * window is open.
 */
#pragma warning disable 0618

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Input = UnityEngine.Input;

namespace Nostalgia.Example
{
  [AddComponentMenu("Nostalgia/Example/MessageBoard")]
  public class MessageBoard
    : MonoBehaviour
    , ISubmitHandler
  {
    /// <summary>
    /// Holds the most recently awakened board, so Open can only be called after a board's Awake has
    /// run.
    /// </summary>
    static MessageBoard _Instance;

    public GameObject window;
    public Image cursor;
    public Text text;

    float _Wait;
    bool _IsOpen;
    bool _CompleteShowText;

    /// <summary>
    /// Resting cursor position from Awake, which the bob animation swings below by up to 5 units.
    /// </summary>
    Vector2 _CursorPosition;

    void Awake()
    {
      _Instance = this;
      _CursorPosition = cursor.rectTransform.anchoredPosition;
    }

    public static void Open(string message, float wait)
    {
      _Instance.OpenInternal(message, wait);
    }

    System.Collections.IEnumerator WaitUnscaledSeconds(float seconds)
    {
      var time = Time.unscaledTime;
      while (Time.unscaledTime - time < seconds)
        yield return null;
    }

    System.Collections.IEnumerator ShowText(string message, float wait)
    {
      _CompleteShowText = false;
      _Wait = wait;
      text.text = System.String.Empty;
      for (int messageIndex = 0; messageIndex < message.Length; ++messageIndex)
      {
        // _Wait is reread for every character, so when OnSubmit sets it to 0 the remaining
        // characters are appended without yielding, within the same frame.
        if (_Wait > 0)
          yield return StartCoroutine(CoroutineUtility.WaitUnscaledSeconds(_Wait));
        text.text += message[messageIndex];
      }
      _CompleteShowText = true;
    }

    System.Collections.IEnumerator MoveCursor()
    {
      cursor.rectTransform.anchoredPosition = _CursorPosition;
      const float kMoveDuration = 0.2f;
      var time = Time.unscaledTime;
      while (_IsOpen)
      {
        var t = (Time.unscaledTime - time) / kMoveDuration;
        // Maps the sine of elapsed/0.2 into 0..1, so at elapsed 0 the cursor sits 2.5 units down,
        // and one full bob takes about 1.26 seconds.
        t = (Mathf.Sin(t) + 1) / 2;
        cursor.rectTransform.anchoredPosition = Vector2.Lerp(_CursorPosition, _CursorPosition + new Vector2(0, -5f), t);
        yield return null;
      }
    }

    void OpenInternal(string message, float wait)
    {
      // Calls made while a message is showing are ignored.
      if (_IsOpen)
        return;
      // The full message is set only to measure its preferred size and is then cleared before
      // typing starts.
      text.text = message;
      var rt = window.GetComponent<RectTransform>();
      var sizeDelta = rt.sizeDelta;
      // Adds the text's inset inside the window, e.g. offsetMin.x 8 and offsetMax.x -8 give 16,
      // plus 2 units of slack.
      sizeDelta.x = text.preferredWidth + ((text.rectTransform.offsetMin.x - text.rectTransform.offsetMax.x)) + 2;
      sizeDelta.y = text.preferredHeight + ((text.rectTransform.offsetMin.y - text.rectTransform.offsetMax.y)) + 2;
      rt.sizeDelta = sizeDelta;
      text.text = System.String.Empty;
      Time.timeScale = 0;
      window.SetActive(true);
      _IsOpen = true;
      StartCoroutine(ShowText(message, wait));
      StartCoroutine(MoveCursor());
      // Selecting this object makes the event system route Submit to OnSubmit.
      UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    System.Collections.IEnumerator Close()
    {
      // Waiting one frame keeps _IsOpen true for the rest of the frame of the closing press, so an
      // Open call in that frame returns early.
      yield return null;
      window.SetActive(false);
      Time.timeScale = 1;
      _IsOpen = false;
      UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnSubmit()
    {
      if (!_IsOpen)
        return;
      if (!_CompleteShowText)
        _Wait = 0;
      else
        StartCoroutine(Close());
    }

    public void OnSubmit(BaseEventData data)
    { OnSubmit(); }
  }
}
