/*
 * Polls an Android Java helper once per second and copies its battery state and level integers
 * into FlagManager.Instance, where other code can read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatteryScript : MonoBehaviour
{
    private AndroidJavaObject androidJavaObject;
    
    // Start is called before the first frame update
    void Start()
    {
        androidJavaObject = new AndroidJavaObject("com.battery.galmevex.lib.GetBattery");
        StartCoroutine(loop());
    }
    
    IEnumerator loop()
    {
        while (true) {
            // The wait comes before the first read, so the flags keep their earlier values for
            // about one second after Start.
            yield return new WaitForSeconds(1);
            onTimer();
        }
    }
    void onTimer()
    {
        FlagManager.Instance.batteryState = androidJavaObject.CallStatic<int>("BatteryState");
        FlagManager.Instance.batteryLevel = androidJavaObject.CallStatic<int>("BatteryLevel");
    }
}
