/*
 * Darkens the attached Image to black at start when daiji[5] is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class kuraihosiScreen : MonoBehaviour {
    public float kurasa = 180;

    // Use this for initialization
    void Start () {
        if (CacheData.Entity.daiji[5])
        {
            // kurasa is on a 0–255 scale, so the default 180 gives an alpha of about 0.71.
            gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, kurasa / 255);
        }
    }
	
}
