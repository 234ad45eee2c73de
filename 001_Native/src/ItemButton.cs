using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour {

	public int itemNo;

	//UIセット用
	public GameObject cursol;			//使用するオブジェクト
	public GameObject nameDisp;			//名称表示するオブジェクト
	public string itemName = string.Empty;		//アイテムの名称
	public GameObject setumei;			//説明文表示オブジェクト
	public GameObject kosuuText;		//所持数表示オブジェクト
	public string itemDesc = string.Empty;		//アイテムの説明
	public GameObject useBtn;			//使用ボタンオブジェクト
	public GameObject useBtnMoji;		//使用ボタンの文字オブジェクト

	/*----------------------------------------
	*	アイテムボタン押下時の処理
　	----------------------------------------*/
	public void pushItemButton(){
		// While an item error is shown, a press only clears the error and does nothing else.
		if( SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode ){
			SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();
			return;
		}

		//カーソル表示切替
		this.cursol.transform.position = this.transform.position;

		//選択アイテム切替
		SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2] = itemNo;

		//UI設定
		nameDisp.GetComponent<Text>().text = itemName;			//アイテムの名称表示
		setumei.GetComponent<Text>().text  = itemDesc;			//アイテムの使用用途表示
		kosuuDisp();

		//SE
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se0", 1.0f);
	}

	/// <summary>
	/// Shows the count; with none left the use button can't be pressed and its text is greyed.
	/// </summary>
	void kosuuDisp(){
		kosuuText.GetComponent<Text>().text = "もっているかず ・・・ " + CacheData.Entity.items[itemNo];
		if( CacheData.Entity.items[itemNo] <= 0 ){		//ない
			useBtn.GetComponent<Button>().interactable = false;								//ボタン押下不可
			useBtnMoji.GetComponent<Text>().color = new Color( 0.78431374f , 0.78431374f ,0.78431374f , 0.5019608f );
		}else{									//ある
			useBtn.GetComponent<Button>().interactable = true;								//ボタン押下可
			useBtnMoji.GetComponent<Text>().color = new Color( 1f , 0.8666667f ,0f , 1f );
		}
	}

	void Update () {
		//画面表示更新
		if( SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[itemNo] ){

			//アイテムの入手状況判定
			if( !CacheData.Entity.itemFlag[itemNo] ){
				//未入手：見えず押せない
				this.GetComponent<Image>().enabled = false;
				this.GetComponent<Button>().enabled = false;
			}else{
				//入手済み
				this.GetComponent<Image>().enabled = true;
				this.GetComponent<Button>().enabled = true;

				// An item used up stays visible and pressable, only faded to 20% alpha.
				if( CacheData.Entity.items[itemNo] <= 0 ){
					this.gameObject.GetComponent<Image>().color = new Color( 1f , 1f , 1f , 0.2f );
				}else{
					this.gameObject.GetComponent<Image>().color = new Color( 1f , 1f , 1f , 1f );
				}

				//選択中なら所持数と使用ボタンも更新
				if( SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2] == itemNo ){
					kosuuDisp();
				}
			}
			// A one-shot refresh: redrawn again only after itemDispUpdate[itemNo] is set once more.
			SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[itemNo] = false;
		}
	}
}
