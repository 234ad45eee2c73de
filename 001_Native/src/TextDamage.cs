/*
 * Shows the damage number, punches it upward for 1.5 seconds with iTween, and destroys the object
 * after a 1.6-second DelayMethod wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDamage : MonoBehaviour
{
    public int damage;

    void Start ()
    {
        gameObject.GetComponent<Text>().text = "" + damage;
        
        iTween.PunchPosition(gameObject, iTween.Hash("y", 1f, "time", 1.5f, "oncomplete", "damageSuujiEnd", "oncompletetarget", gameObject));

        StartCoroutine(this.DelayMethod(1.6f, () => {
            destroyMe();
        }));        
    }
    
    void destroyMe() {
      Destroy(gameObject);
    }

}
