/*
 * While a Player is inside the trigger, pressing Submit plays the open sound, swaps this cell's
 * tile for the one named openTileName, invokes openEvent and changes to stage at doorNo through
 * StageManager.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/Door")]
  public class Door : MonoBehaviour {
    public Stage stage;
    public int doorNo;
    public string openTileName;
    public AudioClip openSE;
    public UnityEvent openEvent;
    private CellObject _CellObject;
    private Tile _OpenTile;
    private bool _On;

    void Awake() {
      _CellObject = GetComponent<CellObject>();
      if (_CellObject != null && _CellObject.map.tileSet != null) {
        // The open tile is looked up once by name; if no tile matches, it stays null and is passed
        // to SetTile as is.
        _OpenTile = _CellObject.map.tileSet.FindTile(openTileName);
      }
    }
    void OnTriggerEnter2D(Collider2D collider) {
      var player = collider.GetComponent<Player>();
      if (player == null) return;
      _On = true;
    }
    void OnTriggerExit2D(Collider2D collider) {
      var player = collider.GetComponent<Player>();
      if (player == null) return;
      _On = false;
    }
    public void OnOpen() {
      if (_CellObject != null)
        _CellObject.SetTile(_OpenTile, 0, _CellObject.cell.tilePos);
    }
    void Update() {
      if (_On && Input.GetButtonDown("Submit")) {
        AudioUtility.PlayClipAtPoint(openSE, transform.position, 0.1f);
        OnOpen();
        openEvent.Invoke();
        // Clears input for the rest of the frame so this Submit press is not read again by other
        // scripts before the stage change.
        Input.ResetInputAxes();
        StageManager.ChangeStage(stage, doorNo);
      }
    }
  }
}
