/*
 * Steps the object through a scripted sequence once per second. On each tick it reads the next
 * code from step and uses iTween to move one unit up (1), right (2), down (3) or left (4) over one
 * second, while any other code leaves it still. The sequence ends after 210 ticks.
 */
using UnityEngine;

public class mikuridance : MonoBehaviour {
    public int[] step;

    private float timeleft;
    private int count;

    // Use this for initialization
    void Start () {
    
	}

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;

        // timeleft starts at 0, so the first step fires on the first frame, and step needs at
        // least 210 entries.
        if (timeleft <= 0 && count < 210)
        {
            // A full second matches the one-second tween time, so each move ends as the next
            // begins.
            timeleft = 1.0f;

            Debug.Log("カウント:" + count);

            switch (step[count])
            {
                case 1:
                    iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.position.y + 1, "time", 1));
                    break;
                case 2:
                    iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x + 1, "time", 1));
                    break;
                case 3:
                    iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.position.y - 1, "time", 1));
                    break;
                case 4:
                    iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x - 1, "time", 1));
                    break;
                default:
                    break;
            }

            count++;
        }
    }
}
