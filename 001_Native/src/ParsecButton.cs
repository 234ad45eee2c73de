using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An app icon on the phone, shown only when apuriFlag[apuriNo] is set. The object stays active,
/// since ParsecPhone finds it by name.
/// </summary>
public class ParsecButton : MonoBehaviour
{
    public int apuriNo;
    public bool checkSwitch;    //アプリが届いたときに立てられ、表示を一度更新する

    void Start()
    {
        dispUpdate();
    }

    void Update()
    {
        if (checkSwitch)
        {
            checkSwitch = false;
            dispUpdate();
        }
    }

    void dispUpdate()
    {
        GetComponent<Image>().enabled = CacheData.Entity.apuriFlag[apuriNo];
        GetComponent<Button>().enabled = CacheData.Entity.apuriFlag[apuriNo];
    }
}
