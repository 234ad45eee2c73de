/*
 * Shows one kashi entry in the attached Text, picked by index in lyricDisp.
 */
using UnityEngine;
using UnityEngine.UI;

public class lyrics : MonoBehaviour {

    [TextAreaAttribute(1,10)]
    public string[] kashi;

    // Use this for initialization
    void Start () {
    }

    public void lyricDisp(int no)
    {
        GetComponent<Text>().text = kashi[no];
    }

}
