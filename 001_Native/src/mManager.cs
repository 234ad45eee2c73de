using UnityEngine;
using UnityEngine.SceneManagement;

public class mManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Loads the scene named first as soon as this scene starts.
        SceneManager.LoadScene("first");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
