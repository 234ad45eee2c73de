/*
 * Two particle helpers: one destroys its object after a set time, the other starts its particle
 * system once a game flag is set.
 */
using UnityEngine;
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0414 // Field is assigned but its value is never used
#pragma warning disable 162
public class ParticleDestroyer : MonoBehaviour
{
    public float killTime;
    // Use this for initialization
    void Start()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        // A killTime of 0 means the particle system's main duration is used instead.
        if (killTime == 0)
        {
            Destroy(gameObject, ps.main.duration);
        }
        else
        {
            Destroy(gameObject, killTime);
        }

    }


}

public class ParticleSwitcher : MonoBehaviour
{
    public int onFlag;
    public bool playnow;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // playnow latches after the first Play and is never cleared here, so later frames do not
        // restart the system.
        if (CacheData.Entity.gameFlag[onFlag]&& !playnow)
        {
            playnow = true;
            GetComponent<ParticleSystem>().Play();
        }
    }
}
