using UnityEngine;
using UnityEngine.UI;

public class ActionButton : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        positionUpdate();    
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so changes to the cached position show at once.
        positionUpdate();    
    }

    void positionUpdate()
    {
        // Only x and y come from the cached settings; z keeps its current value.
        Vector3 wk1 = GetComponent<RectTransform>().localPosition;
        wk1.x = CacheData.Entity.actionX;
        wk1.y = CacheData.Entity.actionY;
        GetComponent<RectTransform>().localPosition = wk1;
    }
}
