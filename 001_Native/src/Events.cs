/*
 * Shows, hides or deactivates a placed event at start from flags in CacheData.Entity.gameFlag, and
 * lets a hidden event reappear once its on-flag turns true during play. Start sets the first
 * state, and Update polls the flag each frame while musiFlag is still set.
 */
using UnityEngine;

public class Events : MonoBehaviour
{
    public GameObject idousaki;
    public float idousakiHoseiX;
    public float idousakiHoseiY;
    public float activeArea = 1.5f;
    public bool noWindowFlag;
    public bool musiFlag; //フラグが変わった時に自動でMusi形状になるフラグ
    public int spriteNo; // 形状
    [TextArea(4, 10)]
    public string[] eventText;
    public string actionText;
    public string eventName; //アニメーション名
    public int offFlag; //このフラグが立ってたらオフ
    public int onFlag; //このフラグが立ってたらオン
    public GameObject particle;
    // Start is called before the first frame update
    void Start()
    {
        // A zero offFlag means no flag, so it never deactivates the object.
        if (offFlag > 0 && CacheData.Entity.gameFlag[offFlag])
        {                
            gameObject.SetActive(false);
        }
        if (onFlag > 0 && !CacheData.Entity.gameFlag[onFlag])
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            if(particle)
            {
                particle.GetComponent<ParticleSystem>().Stop();
            }                
        }
        //フラグONの場合はここで解除
        if (CacheData.Entity.gameFlag[onFlag])
        {
            musiFlag = false;
        }

        //スプライト番号があれば
        if( spriteNo < 999)
        {
            // A spriteNo of 999 or more leaves the Animator's spriteNo untouched.
            GetComponent<Animator>().SetInteger("spriteNo",spriteNo);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (musiFlag && CacheData.Entity.gameFlag[onFlag])
        {
            // Cleared first, so the renderer and collider are switched on only once.
            musiFlag = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
        }
    }
}
