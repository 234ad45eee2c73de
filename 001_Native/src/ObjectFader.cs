/*
 * Fades the alpha of an Image, or of a Text in textMode, once goFlag is set, either at once or
 * after deraytime seconds through the DelayMethod helper. offSwitch fades from onAlpha down to
 * below zero, then optionally destroys the object; onSwitch fades up from zero until alpha passes
 * onAlpha. In mapNameMode, a destroying fade sets gameFlag[397], and Awake destroys the object
 * outright whenever that flag is already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectFader : MonoBehaviour
{
	
	private Image  image;
	private Text   text;
    float time;
    public float deraytime;
    public bool  onSwitch;
    public bool  offSwitch;
    public bool  textMode;
    public bool  destroyMode;
    public float fadetime = 2.0f;
    public float onAlpha  = 1.0f;
    public GameObject shitoImage;
    public GameObject shitoAura;

    public bool mapNameMode;
    
    bool goFlag;

    void Awake()
    {
        if(mapNameMode){
            if (CacheData.Entity.gameFlag[397]){
                Destroy(this.gameObject);
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
		time = 0.0f;
        if (textMode){
            text = GetComponent<Text>();
        }else{
            image = GetComponent<Image>();
        }

        
        // Map 2 with flag 377 starts invisible, in text mode as well.
        if (CacheData.Entity.nowMapNo == 2 && CacheData.Entity.gameFlag[377]){  // 商店に入った時に青年いたら隠す
            if (textMode){
                Color col = text.color;
                col.a = 0.0f;
                text.color = col;
            }else{
                Color col = image.color;
                col.a = 0.0f; // アルファ操作
                image.color = col;
            }
        }


        // A deraytime of exactly zero starts at once; any other value goes through the coroutine.
        if (deraytime == 0){ 
            goFlag = true;
        }else{
            StartCoroutine(this.DelayMethod(deraytime, getStart));
        }
    }

    public void getStart(){
        goFlag = true;
    }

    

    // Update is called once per frame
    void Update ()
    {
        if (goFlag){
            if (offSwitch)
            {
                if (shitoImage!=null){
                    shitoImage.SetActive (false);
                }
                if (shitoAura!=null){
                    shitoAura.SetActive (false);
                }
                time += Time.deltaTime;
                // Example with onAlpha 1 and fadetime 2: after 1 second alpha is 0.5, and it drops
                // below zero just past 2 seconds.
                float alpha = onAlpha-(time / fadetime);
                if (textMode){
                    Color col = text.color;
                    col.a = alpha;
                    text.color = col;
                }else{
                    Color col = image.color;
                    col.a = alpha;
                    image.color = col;
                }
                // Resetting time lets a later onSwitch fade start from zero; without destroyMode
                // the object stays in place.
                if (alpha < 0.0f)
                {
                    offSwitch = false;
                    time = 0.0f;
                    if (destroyMode){
                        if(mapNameMode){
                            CacheData.Entity.gameFlag[397] = true;
                        }
                        Destroy(this.gameObject);
                    }
                }
            }

            if (onSwitch)
            {
                time += Time.deltaTime;
                // The fade-in starts from zero whatever the current alpha is, and stops once alpha
                // exceeds onAlpha, so the last frame can overshoot onAlpha slightly.
                float alpha = (time / fadetime);
                if (textMode){
                    Color col = text.color;
                    col.a = alpha;
                    text.color = col;
                }else{
                    Color col = image.color;
                    col.a = alpha;
                    image.color = col;
                }
                if (alpha > onAlpha)
                {
                    onSwitch = false;
                    time = 0.0f;
                }
            }
        }
    }
}
