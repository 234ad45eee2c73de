using UnityEngine;

/// <summary>
/// Read by MovingCube while the hero stays inside a "mapArea" trigger; the value becomes
/// FlagManager.bbgNo.
/// </summary>
public class MapTips : MonoBehaviour
{
	public int bbg;
	
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
