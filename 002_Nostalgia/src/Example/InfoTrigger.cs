/*
 * Shows a localized message on the InfoBoard above this object while a Player is inside the
 * trigger, and closes it on exit.
 */
using UnityEngine;
using System;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/InfoTrigger")]
  public class InfoTrigger : MonoBehaviour {
    public string defaultInfo;
    public Message[] infos;
    public Sprite infoIcon;
    private string _Info;
    private bool _On;
    public Vector2 offset = new Vector2(0, 3);

    void Awake() {
      // The first infos entry matching the system language wins, else defaultInfo; the choice is
      // made once in Awake.
      _Info = defaultInfo;
      if (infos != null) {
        var lang = Application.systemLanguage;
        var count = infos.Length;
        for (int i=0; i<count; i++) {
          var message = infos[i];
          if (message.language == lang) {
            _Info = message.text;
            break;
          }
        }
      }
    }
    void OnTriggerEnter2D(Collider2D collider) {
      var player = collider.GetComponent<Player>();
      if (player == null) return;
      // _On stops repeat enters from reopening; an empty message opens nothing but still sets _On,
      // so exit closes the board anyway.
      if (!_On) {
        if (!String.IsNullOrEmpty(_Info)) {
          InfoBoard.Open(_Info, infoIcon, transform.position + (Vector3) offset);
        }
        _On = true;
      }
    }
    void OnTriggerExit2D(Collider2D collider) {
      var player = collider.GetComponent<Player>();
      if (player == null) return;
      if (_On) {
        InfoBoard.Close();
        _On = false;
      }
    }

    [System.Serializable]
    public class Message {
      public SystemLanguage language;
      public string text;
    }
  }
}
