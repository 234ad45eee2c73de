/*
 * Shows a message on the board when the player is inside this trigger and presses Submit. While
 * the player is inside, the cell's tile is swapped to a tile looked up by onTileName. In Awake the
 * message is chosen from the first entry whose language matches the system language, falling back
 * to defaultMessage.
 */
#pragma warning disable 0618

using UnityEngine;
using Input = UnityEngine.Input;

namespace Nostalgia.Example
{
  [AddComponentMenu("Nostalgia/Example/MessageTrigger")]
  public class MessageTrigger
    : MonoBehaviour
  {
    [System.Serializable]
    public class Message
    {
      public SystemLanguage language;
      [TextArea]
      public string text;
    }

    [TextArea]
    public string defaultMessage;
    public Message[] messages;
    public string onTileName;

    CellObject _CellObject;
    Tile _OnTile;
    Tile _OffTile;
    bool _On;
    string _Message;

    public float messageWait = 0.05f;

    /// <summary>
    /// After the first call _CellObject is set when the component exists, so the lookup is not
    /// repeated. The off tile is whatever the cell held at that moment.
    /// </summary>
    void InitializeOnOffTile()
    {
      if (_CellObject != null)
        return;
      _CellObject = GetComponent<CellObject>();
      if (_CellObject == null || _CellObject.map.tileSet == null)
        return;
      _OnTile = _CellObject.map.tileSet.FindTile(onTileName);
      _OffTile = _CellObject.cell.tile;
    }

    void Awake()
    {
      _Message = defaultMessage;
      if (messages != null)
      {
        var language = Application.systemLanguage;
        for (int i = 0, count = messages.Length; i < count; ++i)
        {
          var message = messages[i];
          if (message.language == language)
          {
            _Message = message.text;
            break;
          }
        }
      }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
      var player = collider.GetComponent<Player>();
      if (player == null)
        return;
      if (_On)
        return;
      InitializeOnOffTile();
      if (_OnTile != null)
        _CellObject.SetTile(_OnTile);
      _On = true;
    }

    void OnTriggerExit2D(Collider2D collider)
    {
      var player = collider.GetComponent<Player>();
      if (player == null)
        return;
      if (!_On)
        return;
      // Restores only when the enter step swapped in an on tile.
      if (_OnTile != null)
        _CellObject.SetTile(_OffTile);
      _On = false;
    }

    void Update()
    {
      if (_On && Input.GetButtonDown("Submit"))
        MessageBoard.Open(_Message, messageWait);
    }
  }
}
