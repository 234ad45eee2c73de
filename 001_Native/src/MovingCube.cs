/*
 * Drives the player on the map from a virtual joystick. On each frame with input past a small dead
 * zone, Update picks a facing for the animator, moves by the joystick vector times SPEED and
 * clamps inside the map. Outside demo mode it also saves the position and advances the moyoosi
 * counters and an encounter countdown. Starting and stopping a walk hides and restores the status
 * panel and the parsec and config buttons. Touching objects tagged "event" places a check icon and
 * action button, which Update hides again once the player walks far enough away; trigger zones set
 * enemyZone and bbgNo.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class MovingCube : MonoBehaviour {
	[SerializeField]
	private Joystick _joystick;
    /// <summary>
    /// Map size read from MapManager in Start; Update keeps the player at least 0.5 inside each
    /// edge.
    /// </summary>
    private float mSizeX;
    private float mSizeY;
    /// <summary>
    /// Distance per frame at full joystick deflection; movement is not multiplied by
    /// Time.deltaTime, so actual speed follows the frame rate.
    /// </summary>
    private float bSpeed;
    private float SPEED;
    /// <summary>
    /// Facing sent to the animator's bou_houkou: 1 for y positive, 2 for x positive, 3 for y
    /// negative, 4 for x negative; it is 0 until the first input.
    /// </summary>
    private int Houkou;
    /// <summary>
    /// When true, walking saves nothing to CacheData and advances no counters or encounters.
    /// </summary>
    public bool demoMode;
    /// <summary>
    /// While true, which is the default, touching an event shows no check icon.
    /// </summary>
    public bool lockOnRock = true;
    private Animator animator;
    /// <summary>
    /// Base radius for hiding the check icon; each touched event replaces it with its activeArea,
    /// and Update hides the icon beyond this value plus 1.
    /// </summary>
    private float iconOffDistance=1.5f;
    public GameObject checkIcon;
    public GameObject mapManager;
    public GameObject actionButton;
    public GameObject actionText;
    public GameObject statPanel;
    public GameObject wakato;
    public GameObject yuuko;
    public GameObject NPC;
    
    /// <summary>
    /// Position of the event whose check icon is shown; Update measures the hide distance from this
    /// point, not from the icon.
    /// </summary>
    private float activeEventX;
    private float activeEventY;
    

    /// <summary>
    /// Map size and speed are read before warpPosition, so placement runs with all values ready.
    /// </summary>
    void Start () {
        mSizeX = mapManager.GetComponent<MapManager>().mapSizeX;
        mSizeY = mapManager.GetComponent<MapManager>().mapSizeY;
        bSpeed = mapManager.GetComponent<MapManager>().bouyaSpeed;
        animator = GetComponent<Animator>();
        SPEED = bSpeed;
        warpPosition();
    }
    
    
    /// <summary>
    /// A pending warp point, with wpX and wpY both non-zero, wins and is consumed by zeroing it;
    /// otherwise the saved tpX/tpY position is restored. Because both must be non-zero, a warp
    /// target with x or y exactly 0 falls back to tpX/tpY.
    /// </summary>
    public void warpPosition(){
        

        Vector3 nowPos = transform.position;
        if(CacheData.Entity.wpX!=0 && CacheData.Entity.wpY!=0){
            nowPos.x = CacheData.Entity.wpX;
            nowPos.y = CacheData.Entity.wpY;
            CacheData.Entity.wpX = 0f;
            CacheData.Entity.wpY = 0f;
        }else{
            nowPos.x = CacheData.Entity.tpX;
            nowPos.y = CacheData.Entity.tpY;
        }
        

        transform.position = nowPos;
        // The followers and NPC are stacked on the player's spot.
        wakato.transform.position = nowPos;
        yuuko.transform.position = nowPos;
        NPC.transform.position = nowPos;


        // Clears every event wait flag and sets idouDekiru, so the next Update accepts joystick
        // input again.
        SingletonMonoBehaviour<FlagManager>.Instance.eventWaitTimeFlag = false;
        SingletonMonoBehaviour<FlagManager>.Instance.eventMode = false;
        SingletonMonoBehaviour<FlagManager>.Instance.eventWaitTap = false;
        SingletonMonoBehaviour<FlagManager>.Instance.eventEndFlag = false;
        SingletonMonoBehaviour<FlagManager>.Instance.idouDekiru=true;

    }

    
	void Update () {

        Vector3 nowPos = transform.position;
        var pX = Mathf.Abs(_joystick.Position.x);
        var pY = Mathf.Abs(_joystick.Position.y);
        
        // Input counts only past 0.01 on either axis; otherwise control falls through to the
        // walk-stop block at the end.
        if (pX > 0.01f || pY > 0.01f)
        {
            // With movement blocked or an event running, input is ignored and the stop block runs
            // instead.
            if (SingletonMonoBehaviour<FlagManager>.Instance.idouDekiru && !SingletonMonoBehaviour<FlagManager>.Instance.eventMode){
                    // First moving frame only: sets walkingNow, calls SlideInOut(0) on the status
                    // panel and hides the parsec button, plus the config button on maps below 51.
                    if (!SingletonMonoBehaviour<FlagManager>.Instance.walkingNow){
                    SingletonMonoBehaviour<FlagManager>.Instance.walkingNow = true;
                    statPanel.GetComponent<PanelSlider>().SlideInOut(0);
                    mapManager.GetComponent<MapManager>().parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(false);
                    if (mapManager.GetComponent<MapManager>().mapNumber < 51 ){
                        mapManager.GetComponent<MapManager>().configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);
                    }
                }

                

                
                // The larger axis decides facing, and a tie goes to the vertical branch. Example:
                // joystick (0.6, -0.8) has pY larger with y negative, so Houkou becomes 3. The
                // animator is written only when the facing changes.
                if( pX > pY){
                    if(_joystick.Position.x>0){
                        if(Houkou != 2){
                            Houkou = 2;
                            animator.SetInteger ( "bou_houkou", Houkou );
                        }
                    }else{
                        if(Houkou != 4 ){
                            Houkou=4;
                            animator.SetInteger ( "bou_houkou", Houkou );
                        }
                    }
                }else{
                    if(_joystick.Position.y>0){
                        if(Houkou != 1){
                            Houkou = 1;
                            animator.SetInteger ( "bou_houkou", Houkou );
                        }
                    }else{
                        if(Houkou != 3){
                            Houkou=3;
                            animator.SetInteger ( "bou_houkou", Houkou );
                        }
                    }
                }

                // Example: with SPEED 0.1 and joystick x 0.5, x moves 0.05 this frame; on a map 20
                // wide, x stays between 0.5 and 19.5.
                nowPos.x += _joystick.Position.x*SPEED;
                if(nowPos.x > mSizeX-0.5f){
                    nowPos.x = mSizeX-0.5f;
                }
                if(nowPos.x <0.5f){
                    nowPos.x = 0.5f;
                }
                nowPos.y += _joystick.Position.y*SPEED;
                if(nowPos.y > mSizeY-0.5f){
                    nowPos.y = mSizeY-0.5f;
                }
                if(nowPos.y <0.5f){
                    nowPos.y = 0.5f;
                }
                
                transform.position = nowPos;
                
                // Demo mode skips saving and every counter below.
                if( !demoMode){ 
                    // Saved on every moving frame, so warpPosition can restore the spot when no
                    // warp is pending.
                    CacheData.Entity.tpX = transform.position.x;
                    CacheData.Entity.tpY = transform.position.y;
                    // Map 24 also keeps its own copy in spX/spY.
                    if(CacheData.Entity.nowMapNo==24){
                        CacheData.Entity.spX = transform.position.x;
                        CacheData.Entity.spY = transform.position.y;
                    }
                    if (SingletonMonoBehaviour<FlagManager>.Instance.idouDekiru && SingletonMonoBehaviour<FlagManager>.Instance.walkingNow){
                        if(CacheData.Entity.nowMapNo!= 24){ 
                            // Map 24 is excluded from these counters. Index 0 grows on every
                            // moving frame, while indexes 1 and 2 grow only while gameFlag[1] and
                            // gameFlag[2] are set; each is capped at 10000 after the increment.
                            CacheData.Entity.moyoosi[0] += 1; //歩数（もよおしゲージ）増加
                            if(CacheData.Entity.gameFlag[1]){ //条件付きで増加させたい場合は、カウントアップ行を複製して条件を加えて、あとはフラグーを増やさずおいてください。
                                CacheData.Entity.moyoosi[1] += 1;
                            }
                            if(CacheData.Entity.gameFlag[2]){
                                CacheData.Entity.moyoosi[2] += 1;
                            }
                            if(CacheData.Entity.moyoosi[0]>10000){
                                CacheData.Entity.moyoosi[0] = 10000;
                            }
                            if(CacheData.Entity.moyoosi[1]>10000){
                                CacheData.Entity.moyoosi[1] = 10000;
                            }
                            if(CacheData.Entity.moyoosi[2]>10000){
                                CacheData.Entity.moyoosi[2] = 10000;
                            }
                        }
                        // Encounter countdown: in a non-zero enemyZone, each moving frame
                        // subtracts bbgTekiRate for the current bbgNo from tekidenai. Below zero
                        // it adds 100 back and calls battleInit(0,1,1). Example: tekidenai 3 with
                        // rate 5 gives -2, then 98 and a battle.
                        if (CacheData.Entity.enemyZone != 0){ 
                            SingletonMonoBehaviour<FlagManager>.Instance.tekidenai -= mapManager.GetComponent<MapManager>().bbgTekiRate[SingletonMonoBehaviour<FlagManager>.Instance.bbgNo];
                            if(SingletonMonoBehaviour<FlagManager>.Instance.tekidenai <0){
                                SingletonMonoBehaviour<FlagManager>.Instance.tekidenai += 100;
                                SingletonMonoBehaviour<BattleManager>.Instance.battleInit(0,1,1);
                            }
                        }

                        //アイコン
                        if (CacheData.Entity.gaman[0] < CacheData.Entity.moyoosi[0] && !CacheData.Entity.toireikitai[0]) {
                            // Latching toireikitai makes toiletIconControl run once when moyoosi
                            // passes gaman, not on every later frame; indexes 1 and 2 also need
                            // their gameFlag.
                            CacheData.Entity.toireikitai[0] = true;
                            SingletonMonoBehaviour<FlagManager>.Instance.toiletIconControl(0,true);
                        }
                        if (CacheData.Entity.gameFlag[1] && CacheData.Entity.gaman[1] < CacheData.Entity.moyoosi[1] && !CacheData.Entity.toireikitai[1]) {
                            CacheData.Entity.toireikitai[1] = true;
                            SingletonMonoBehaviour<FlagManager>.Instance.toiletIconControl(1,true);
                        }
                        if (CacheData.Entity.gameFlag[2] && CacheData.Entity.gaman[2] < CacheData.Entity.moyoosi[2] && !CacheData.Entity.toireikitai[2]) {
                            CacheData.Entity.toireikitai[2] = true;
                            SingletonMonoBehaviour<FlagManager>.Instance.toiletIconControl(2,true);
                        }
                    }
                }
                // Example: an event with activeArea 1.5 keeps its icon until the player is more
                // than 2.5 units from the event; then the icon and button are cleared and
                // lockonEvent is dropped.
                if( checkIcon.GetComponent<Animator>().GetBool ( "display" )){
                    Vector2 player=new Vector2(nowPos.x ,nowPos.y );
                    Vector2 activeEv = new Vector2(activeEventX, activeEventY);
                    float distance = Vector2.Distance(player, activeEv);
                    if (distance > (iconOffDistance +1f)){
                        
                        mapManager.GetComponent<MapManager>().CheckIconOff();
                        actionButton.SetActive (false);
                        SingletonMonoBehaviour<FlagManager>.Instance.lockonEvent = null;

                    }
                }

                // Returning skips the stop block, so the panel and buttons stay hidden while input
                // continues.
                return;
            }
        }

        // Runs on the first frame without accepted input after walking, outside events. It calls
        // SlideInOut(2), shows the parsec button only if daiji[1] is set, and shows the config
        // button below map 51.
        if(SingletonMonoBehaviour<FlagManager>.Instance.walkingNow && !SingletonMonoBehaviour<FlagManager>.Instance.eventMode ){
            SingletonMonoBehaviour<FlagManager>.Instance.walkingNow = false;
            statPanel.GetComponent<PanelSlider>().SlideInOut(2);
            mapManager.GetComponent<MapManager>().parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(CacheData.Entity.daiji[1]);
            if (mapManager.GetComponent<MapManager>().mapNumber < 51){
                mapManager.GetComponent<MapManager>().configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(true);
            }
        }


	}


    void OnCollisionEnter2D(Collision2D collision)
    {

        // Only "event" objects count, and only with no event running, lockOnRock off and the
        // event's musiFlag off.
        if(collision.gameObject.tag == "event"){
            if(!SingletonMonoBehaviour<FlagManager>.Instance.eventMode &&  !lockOnRock && !collision.gameObject.GetComponent<Events>().musiFlag){
                Vector3 iconPos  = checkIcon.transform.position;
                Vector3 objectPos = collision.transform.position;

                // The icon sits at the event position plus 0.5 on each axis. When it is already
                // there, touching the same event again replays no sound and leaves the button as
                // it is.
                if (iconPos.x != objectPos.x + 0.5f || iconPos.y != objectPos.y + 0.5f){
                    iconPos.x = objectPos.x + 0.5f;
                    iconPos.y = objectPos.y + 0.5f;
                    activeEventX = objectPos.x;
                    activeEventY = objectPos.y;
                    checkIcon.transform.position = iconPos;
                    checkIcon.GetComponent<Animator>().SetBool("display", true);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se0",1f);
                    SingletonMonoBehaviour<FlagManager>.Instance.lockonEvent = collision.gameObject;
                    actionText.GetComponent<Text>().text = collision.gameObject.GetComponent<Events>().actionText;
                    actionButton.SetActive (true);
                    // This becomes the hide radius Update checks against.
                    iconOffDistance = collision.gameObject.GetComponent<Events>().activeArea;
                }
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Entering an enemyArea sets enemyZone from its AreaChange; this class never resets it
        // when the area is left.
        if(other.gameObject.tag == "enemyArea"){
            int eArea =other.GetComponent<AreaChange>().enemyArea;
            Debug.Log("AREA:" + eArea);
            CacheData.Entity.enemyZone = eArea;
        }
    }

    /// <summary>
    /// While inside a mapArea, bbgNo follows that area's MapTips.bbg, which picks the encounter
    /// rate used in Update.
    /// </summary>
    void OnTriggerStay2D(Collider2D stay){
        if(stay.gameObject.tag == "mapArea"){
            int mbbg = stay.GetComponent<MapTips>().bbg;
            if(SingletonMonoBehaviour<FlagManager>.Instance.bbgNo != mbbg){ 
                SingletonMonoBehaviour<FlagManager>.Instance.bbgNo = mbbg;
            }
        
        }

    }
    void OnTriggerExit2D(Collider2D mapparts){
        if(mapparts.gameObject.tag == "mapArea"){
            // Leaving any mapArea resets bbgNo to 0; a later Stay call from another overlapping
            // area sets it again.
            SingletonMonoBehaviour<FlagManager>.Instance.bbgNo =0; 
        }
    }
}
