/*
 * Shakes the given object via iTween by 0.3 on x and y for 0.5 seconds.
 */
using UnityEngine;

public class ObjectShaker : MonoBehaviour {
	public void Shake(GameObject shakeObj)
  	{
	    iTween.ShakePosition(shakeObj, iTween.Hash(
	    	"x"     , 0.3f,
	    	"y"     , 0.3f,
	        "time"  , 0.5f
	    ));
  	}
}
