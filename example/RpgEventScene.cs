// The start's events for the event engine, added to the map scenes: on map 1 a talk (with a picture, the dark and
// white screens, timed waits and the noise), a choice, a shop and a door that warps; on map 2 an opening event that
// runs once.
using UnityEngine;

public static partial class RpgScenes
{
	static void EventScene(int no, MapManager m)
	{
		if (no == 1)
		{
			Event("EventTalk", 5f, 15f, "はなす", "こんにちは。待[ぼうや]くん。頁絵01暗秒03明白5秒02透5砂またね。終");
			Event("EventChoice", 5f, 25f, "はなす", "りんごを たべる?択0102", "おいしい!旗300終", "またこんど。終");
			Event("EventShop", 15f, 15f, "かう", "いらっしゃい。頁店0100050", "まいどあり!終", "またきてね。終");
			Events door = Event("EventDoor", 15f, 25f, "はいる", "ドアを あけた。終").GetComponent<Events>();
			door.idousaki = new GameObject("WarpPoint");
			door.idousaki.transform.position = new Vector3(10f, 35f, 0f);
			door.idousakiHoseiX = 0.5f;
		}
		else if (no == 2)
		{
			m.mapEventSwitch = Event("EventOpening", 35f, 5f, "", "ようこそ。曲05終");
			m.mapEventEndFlag = 380;
		}
	}
}
