using UnityEngine;

public class AreaChange : MonoBehaviour
{
    /// <summary>
    /// This class only stores the number; nothing here reads or changes it.
    /// </summary>
    public int enemyArea;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
