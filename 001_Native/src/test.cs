using UnityEngine;

public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// 240f / 900f is about 0.267. With int operands it would be 0.
		float deg = 240f / 900f;

		Debug.Log("グラフ:" + deg);


	}
	
}
