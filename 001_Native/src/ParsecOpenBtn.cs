using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The phone button, placed at the cached parsecX, parsecY; from the map's start it is shown only
/// while the party holds the phone (daiji[1]).
/// </summary>
public class ParsecOpenBtn : MonoBehaviour
{
    void Awake()
    {
        ParsecButtonDisplay(CacheData.Entity.daiji[1]);
    }

    void Update()
    {
        // Reapplied every frame, as ActionButton does, so changes to the cached position show at once.
        Vector3 pos = GetComponent<RectTransform>().localPosition;
        pos.x = CacheData.Entity.parsecX;
        pos.y = CacheData.Entity.parsecY;
        GetComponent<RectTransform>().localPosition = pos;
    }

    /// <summary>
    /// Shows or hides the button through its Image and Button; the object stays active.
    /// </summary>
    public void ParsecButtonDisplay(bool show)
    {
        GetComponent<Image>().enabled = show;
        GetComponent<Button>().enabled = show;
    }
}
