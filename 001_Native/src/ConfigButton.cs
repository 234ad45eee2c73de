using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The config button on the map.
/// </summary>
public class ConfigButton : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the button through its Image and Button. The object stays active, since
    /// MapManager finds it by name after hiding it.
    /// </summary>
    public void ConfigButtonDisplay(bool show)
    {
        GetComponent<Image>().enabled = show;
        GetComponent<Button>().enabled = show;
    }
}
