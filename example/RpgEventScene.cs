// The start's events for the event engine, added to the map scenes: on map 1 a talk (with a picture, the dark and
// white screens, timed waits and the noise), a choice, a shop and a door that warps; on map 2 an opening event that
// runs once. Map 1 also holds the small scene scripts' effects.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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

	/// <summary>
	/// Map 1's effects: sparkles that play once the apple is eaten (flag 300), a puff that goes when its particles
	/// end, a dancer stepping to the beat, the last boss flying a figure of eight, and the screen that the key item 5
	/// darkens.
	/// </summary>
	static void Effects(int no, Transform ui)
	{
		if (no != 1) return;
		var sparkle = new GameObject("ParticleApple", typeof(ParticleSystem)).AddComponent<ParticleSwitcher>();
		sparkle.transform.position = new Vector3(5f, 26f, 0f);
		sparkle.GetComponent<ParticleSystem>().Stop();
		sparkle.onFlag = 300;
		var puff = new GameObject("ParticlePuff", typeof(ParticleSystem), typeof(ParticleDestroyer)).GetComponent<ParticleSystem>().main;
		puff.loop = false;
		puff.duration = 2f;
		var dancer = new GameObject("Mikuri", typeof(SpriteRenderer)).AddComponent<mikuridance>();
		dancer.transform.position = new Vector3(10f, 30f, 0f);
		dancer.step = Enumerable.Range(0, 210).Select(i => (i + 1) % 5).ToArray();
		var boss = new GameObject("Lasbos", typeof(SpriteRenderer)).AddComponent<lasbosmove>();
		boss.transform.SetParent(new GameObject("LasbosCenter").transform, false);
		boss.transform.parent.position = new Vector3(10f, 0f, 0f);
		boss.m_hosei = 20f;
		Image dark = Ui<Image>("ImageKuraihosi", ui);
		dark.color = new Color(0f, 0f, 0f, 0f);
		dark.gameObject.AddComponent<kuraihosiScreen>();
	}
}
