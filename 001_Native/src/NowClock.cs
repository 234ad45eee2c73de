using UnityEngine;
using UnityEngine.UI;

public class NowClock : MonoBehaviour
{
	private string datetimeStrHour;
	private string datetimeStrMinute;
	private string datetimeStrSecond;

	private Text nowClock;

	public  bool parsecMode;

	void Start()
	{
		nowClock = GetComponent<Text>();
	}

	/// <summary>
	/// Time is read three times, so at a second or minute boundary the parts can come from
	/// different moments.
	/// </summary>
	void Update()
	{
	    //DateTimeオブジェクトを作成
	    datetimeStrHour = System.DateTime.Now.Hour.ToString("00");
	    datetimeStrMinute = System.DateTime.Now.Minute.ToString( "00" );
	    datetimeStrSecond = System.DateTime.Now.Second.ToString( "00" );

	    if (parsecMode){
	    	nowClock.text =  datetimeStrHour + ":" + datetimeStrMinute + ":" + datetimeStrSecond ;
	    }else{
			// The normal mode uses spaced separators and adds the battery level on a second line.
			nowClock.text =  datetimeStrHour + " : " + datetimeStrMinute + " : " + datetimeStrSecond + "\nでんち : " + SingletonMonoBehaviour<FlagManager>.Instance.batteryLevel ;
	    }

	}
}
