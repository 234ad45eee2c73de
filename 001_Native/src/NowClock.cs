/*
 * Each frame, writes the local time as HH:MM:SS into the attached Text; parsecMode shows only the
 * clock, otherwise colons get spaces and a line with batteryLevel follows.
 */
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
	/// Time is read once, so the parts always come from the same moment.
	/// </summary>
	void Update()
	{
	    //DateTimeオブジェクトを作成
	    System.DateTime now = System.DateTime.Now;
	    // The "00" format pads, so 9:05:03 shows as 09:05:03.
	    datetimeStrHour = now.Hour.ToString("00");
	    datetimeStrMinute = now.Minute.ToString( "00" );
	    datetimeStrSecond = now.Second.ToString( "00" );

	    if (parsecMode){
	    	nowClock.text =  datetimeStrHour + ":" + datetimeStrMinute + ":" + datetimeStrSecond ;
	    }else{
			nowClock.text =  datetimeStrHour + " : " + datetimeStrMinute + " : " + datetimeStrSecond + "\nでんち : " + SingletonMonoBehaviour<FlagManager>.Instance.batteryLevel ;
	    }

	}
}
