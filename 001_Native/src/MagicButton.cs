/*
 * Drives one magic entry in a menu: a click stores its number in FlagManager's nowSelect[3] and
 * its MP cost in nowMpCost, fills the shared labels, and enables the use button only when
 * CacheData's nowMp covers the cost. Update redraws the entry only while FlagManager's
 * magicDispUpdate[itemNo] flag is set, then clears it, so other code must raise that flag after MP
 * or owned magic changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicButton : MonoBehaviour {

	public int itemNo;

	//UIセット用
	public GameObject cursol;			//使用するオブジェクト
	public GameObject nameDisp;			//名称表示するオブジェクト
	public string itemName = string.Empty;		//アイテムの名称
	public GameObject setumei;			//説明文表示オブジェクト
	public GameObject costText;			//消費MP表示オブジェクト
	public int cost;					//消費MP
	public string itemDesc = string.Empty;		//アイテムの説明
	public GameObject useBtn;			//使用ボタンオブジェクト
	public GameObject useBtnMoji;		//使用ボタンの文字オブジェクト

	void Start () {
	}

	/*----------------------------------------
	*	アイテムボタン押下時の処理
　	----------------------------------------*/
	public void pushItemButton(){
		// While item error mode is on, a click only clears that mode; the cursor, selection and
		// labels stay unchanged.
		if( SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode ){
			SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();
			return;
		}

		//カーソル表示切替
		this.cursol.transform.position = this.transform.position;

		//呼び出されたオブションにより選択アイテム切替
		SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3] = itemNo;
		SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost = cost;

		//UI設定
		nameDisp.GetComponent<Text>().text = itemName;			//アイテムの名称表示
		setumei.GetComponent<Text>().text  = itemDesc;			//アイテムの使用用途表示
		costText.GetComponent<Text>().text = "つかうまりょく ・・・ " + cost;	//アイテムの使用に必要なMP表示

		// Only magic number 19 gets this extra suffix after the MP figure.
		if( SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3] == 19 ){
			costText.GetComponent<Text>().text += " + げんきのはんぶん";
		}

		//SE
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se0", 1.0f);

		//MPが足りないとき使用ボタンを押下不可にし、文字色を変更する
		if( CacheData.Entity.nowMp < cost ){		//足りない
			useBtn.GetComponent<Button>().interactable = false;								//ボタン押下不可
			useBtnMoji.GetComponent<Text>().color = new Color( 0.78431374f , 0.78431374f ,0.78431374f , 0.5019608f );
		}else{									//足りる
			useBtn.GetComponent<Button>().interactable = true;								//ボタン押下可
			useBtnMoji.GetComponent<Text>().color = new Color( 1 , 0.8666667f ,0 , 1 );
		}
	}

	void Update () {
		//画面表示更新
		if( SingletonMonoBehaviour<FlagManager>.Instance.magicDispUpdate[itemNo] ){

			//アイテムの所持状況判定
			if( !CacheData.Entity.magic[itemNo] ){
				//非所持
				this.GetComponent<Image>().enabled = false;
				this.GetComponent<Button>().enabled = false;
			}else{
				//所持中
				this.GetComponent<Image>().enabled = true;
				this.GetComponent<Button>().enabled = true;

				//MP消費コストが足りていなかったら色を灰色にして色を暗くする。足りていたら色を元に戻す。
				if( CacheData.Entity.nowMp < cost ){
					this.gameObject.GetComponent<Image>().color = new Color( 1f , 1f , 1f , 0.2f );
				}else{
					this.gameObject.GetComponent<Image>().color = new Color( 1f , 1f , 1f , 1f );
				}

				//MPが足りないとき使用ボタンを押下不可にし、文字色を変更する
				if( SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3] == itemNo ){
					if( CacheData.Entity.nowMp < cost ){
						useBtn.GetComponent<Button>().interactable = false;								//ボタン押下不可
						useBtnMoji.GetComponent<Text>().color = new Color( 0.78431374f , 0.78431374f ,0.78431374f , 0.5019608f );
					}else{
						useBtn.GetComponent<Button>().interactable = true;								//ボタン押下可
						useBtnMoji.GetComponent<Text>().color = new Color( 1f , 0.8666667f ,0f , 1f );
					}
				}
			}
			// Cleared after the redraw so the work runs once per raised flag rather than every
			// frame.
			SingletonMonoBehaviour<FlagManager>.Instance.magicDispUpdate[itemNo] = false;
		}
	}
}
