using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A click on a sprite in the player layer returns to the ship.
/// </summary>
public class spriteTouch : MonoBehaviour {






	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) { //もしも、マウスの左ボタンをクリックしたら
			//「player」レイヤーだけにヒットするようにする、その場所を重なっているオブジェクトを取得する
			//レイヤーnameToLayer 指定したレイヤー名を検索して返す
			int layerMask = 1 << LayerMask.NameToLayer("player");
			Vector2 hitPos = Camera.main.ScreenToWorldPoint(Input.mousePosition); //クリックした座標を取得
			Collider2D kariHit = Physics2D.OverlapPoint(hitPos, layerMask); //重なるコライダーを取得
			// Clicks are ignored while eventMode is on, so returnShip never runs during an event.
			if (kariHit && SingletonMonoBehaviour<FlagManager>.Instance.eventMode == false ) { //レイヤーマスクとヒットした座標とが重なるコライダーを取得する
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1",0.8f);
				SingletonMonoBehaviour<FlagManager>.Instance.returnShip();
			}
		}
	}
}
