using UnityEngine;
using UnityEngine.UI;

//配置イベントで、フラグをたててスプライトを切り替える用
public class EventGraphic : MonoBehaviour
{
    public Sprite[] eventGraphic;
    // Start is called before the first frame update
    void Start()
    {
                
    }
    public void ChangeStateToHold(int no)
    {
        // Needs an Image component on this object, and no must be a valid index into eventGraphic.
        gameObject.GetComponent<Image>().sprite = eventGraphic[no];
    }
}
