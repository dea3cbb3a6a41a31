/*
 * Runs the player character in a Unity scene: it reads joystick values from the GameManager, moves
 * and tilts the player over the ground, and keeps health, energy, food and spirit up to date along
 * with their UI bars. Update runs the per-frame stat, animation, trigger and mission logic, while
 * FixedUpdate runs movement, but both only in the Play state. The fields eatf and attackf are
 * shared countdowns: a non-zero value blocks movement, turning animations and new actions until
 * AnimUpdate brings it back to zero. Sleeping switches the GameManager to Pause, which stops both
 * loops until the Waiting coroutine switches back to Play. Training levels 1–20 each pair a goal
 * text with a counter that UpdateMissionCheck tests every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Path from the player object to the head end bone, resolved with Transform.Find in Take so
    /// that carried food is parented to it.
    /// </summary>
    public const string mouth = "Armature/S_Root/S_Pelvis/S_Spine00/S_Spine01/b_Spine02/"+
                                "b_Neck/b_Head/Bip01_HeadNub/Bip01_HeadNub_end"; //Special path to mouth
    public Material horseView;
    /// <summary>
    /// Each of the four corner transforms casts a ray along its own negative up axis in ChangeWalk,
    /// and the four hits set the tilt of the body.
    /// </summary>
    public Transform FrontLeft; //Ground raycasters
    public Transform FrontRight;
    public Transform BackLeft;
    public Transform BackRight;
    /// <summary>
    /// Rays from this point go straight up against trlm, and this component's transform is moved to
    /// the hit point; this is repeated after each movement step.
    /// </summary>
    public Transform RayOrigin;
    private RaycastHit RayOut; 
    /// <summary>
    /// Layer mask for the upward snap rays; lm is the separate mask for the four downward corner
    /// rays.
    /// </summary>
    public LayerMask trlm;

    /// <summary>
    /// Finds the sound object by name on every call, so the object must exist, be active and have
    /// an AudioSource, or the call throws.
    /// </summary>
    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Passes straight through to gm.playerInfo, so it works only after Awake has assigned gm.
    /// </summary>
    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }
    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }

    public GameObject takenMaterial;
    public int skinId;
    public Texture[] textureArray;
    public GameObject btnGetChild;
    public CharacterController CC;
    public neutralToAlly Lovers;
    public int shouldUpgrade;
    public GameObject sleepPanel;
    /// <summary>
    /// Its BarUpdater is cached in Start and filled from 0 to 1 by the Waiting coroutine.
    /// </summary>
    public Image sleepProgress; // кажется что это индикатор сна
    BarUpdater sleepProgressUpdater;

    /// <summary>
    /// Seconds of jump left; ChangeWalk uses the jump path while this is zero or more and counts it
    /// down.
    /// </summary>
    private float jumpTime;
    private bool isEating = false;
    /// <summary>
    /// Sleep duration, measured in accumulated fixedDeltaTime units by Waiting.
    /// </summary>
    private float sleepLength = 2f;
    /// <summary>
    /// Jump velocity in the player's local axes, set by PlayerJump and turned into world space in
    /// ChangeWalk.
    /// </summary>
    private Vector3 jumpAcceleration= new Vector3(0, 0, 0);
    public float jumpLenth = 5f;
    /// <summary>
    /// Set only by FellAsleep(true) and tested by training level 4.
    /// </summary>
    private bool sleeped = false; // Используется для миссий.

    private static PlayerController _instance;
    private bool oneDeath = false;
    /// <summary>
    /// Finds the controller in the scene on first access and caches it; later accesses return the
    /// cached one.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();
            }
            return _instance;
        }
    }

    public GameObject newLevelWindow;
    public GameObject grownUp;
    public GameObject Shop;
    public GameObject reburthBtn;
    public GameObject mommy;
    public GameObject player;
    public GameObject agingParticles;
    public GameObject[] playerAges;
    public Animator an;
    public float runSpeed;
    /// <summary>
    /// Scales the energy term in UpdateMovement and the speed formula in ChangeWalk.
    /// </summary>
    public float runSpeed_multiplier = 1f;
    public float turnSpeed;
    /// <summary>
    /// Copied into speedFocus by PlayerRun while sprinting, which scales every velocity term in
    /// ChangeWalk and MovePlayer.
    /// </summary>
    public float sprintMultiplier = 1.5f; // Допустим, чем больше тем быстрее будет бегать игрок
    public float speedFocus = 1f; // А это типо ускоряет.
    public float dmg_multiplier = 1f; // множитель урона
    public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    public float speedTimer;
    private float runningTime;
    public int healthMax;
    public int healthCurrent;
    public int energyMax;
    public int energyCurrent;
    public int foodMax;
    public int foodCurrent;
    public int waterMax;
    public int waterCurrent;
    public int spiritMax;
    public int spiritCurrent;
    /// <summary>
    /// Last health value that was low enough to flash the health indicator; Update compares against
    /// it so the flash fires once per new drop.
    /// </summary>
    int hpCheck;
    public int Damage;
    public Image barHealth;
    BarUpdater barHealthUpdater;
    public Image barEnergy;
    BarUpdater barEnergyUpdater;
    public Image barFood;
    BarUpdater barFoodUpdater;
    public Image barWater;
    BarUpdater barWaterUpdater;
    public Image barAction;
    public Image barActionProgress;
    BarUpdater barActionProgressUpdater;
    public Image barEnemy;
    public Image barEnemyHealth;
    BarUpdater barEnemyHealthUpdater;
    private float actionTime;
    public Camera cam;
    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;
    public GameObject btnFood;
    public GameObject btnTake;
    public GameObject btnSleep;
    public GameObject btnAttack;
    public int animstate; // ID анимации

    public Text TEXTMISS;
    public Text TEXTINFO;
    Vector3 trforlocalscale; // storage variable
    GameManager gm;
    /// <summary>
    /// Base speed captured from runSpeed in Awake, before UpdateMovement starts rewriting runSpeed
    /// every physics step.
    /// </summary>
    float maxspeed;

    /// <summary>
    /// Eating duration (set to 50 in Awake) and its live countdown; a non-zero eatf blocks attacks,
    /// movement and turning animations.
    /// </summary>
    float eattimer;
    float eatf;

    /// <summary>
    /// Attack lock length (0.8 s, set in Awake) and the countdowns for the front and back attacks.
    /// </summary>
    float attacktimer;
    float attackf;
    float attackfBack;

    /// <summary>
    /// Time accumulator for energy regeneration and drain in UpdateMovement.
    /// </summary>
    float tenergy;

    bool swimbool;

    /// <summary>
    /// Accumulators for the 4-second stat decay (t) and the 1-second pulse of trForward (trft) in
    /// UpdateStats.
    /// </summary>
    float t;
    float trft;

    float oot;

    float jumpf;
    public float jumptimer;
    public bool inair;
    public Transform trJump;
    public float jumpSpeed;
    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public fadeStats inWt;
    public GameObject[] animals;

    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;

    public Transform stPos; // Spawn point

    public GBNHZshow lanridor;

    /// <summary>
    /// Mission progress counters, each tested against its goal by UpdateMissionCheck.
    /// </summary>
    public int currentWofs;
    public int currentEat;
    public int currentLevel;
    public int currentHair;
    public int currentBear;
    public int currentColor;
    public int currentHorse;
    public int currentChild;
    public int currentFox;
    public int currentStag;
    public int currentUnagressive;
    public int currentAgressive;
    public int currentBoss;

    /// <summary> Textures, samples, skins </summary>
    [Header("Textures")]


    public int idTexture;
    /// <summary>
    /// Skin textures; idTexture picks the one put on horseView in Awake.
    /// </summary>
    public Texture[] textures;
    /// <summary>
    /// Per-slot purchase flags, saved as PlayerPrefs keys "boughtTexture" followed by the index.
    /// </summary>
    public bool[] boughtTextures;
    public int[] texturesPrices;

    RaycastHit frDown;
    RaycastHit flDown;
    RaycastHit brDown;
    RaycastHit blDown;
    RaycastHit frFront;
    RaycastHit flFront;
    RaycastHit brFront;
    RaycastHit blFront;
    RaycastHit RayDown;
    RaycastHit RayFront;
    private Vector3 vel;
    bool isJump = false;
    bool ColliderCheck;
    bool EatfCheck;
    bool DestroyCheck;
    /// <summary>
    /// Yaw built up from joystick input in ChangeWalk and reapplied after every tilt so the tilt
    /// never overwrites the heading.
    /// </summary>
    float curDir = 0;
    public Rigidbody rbpl;
    public LayerMask lm = 0;
    float vertSpeed = 0;
    /// <summary>
    /// Smoothed ground normal that moves toward the surface from frame to frame, which keeps the
    /// tilt from snapping.
    /// </summary>
    Vector3 curNormal = Vector3.up;
    public string[] stayAnims;
    public GameObject FadeDeath;

    public bool isOnTree = false;
    /// <summary>
    /// Seconds of movement counted by MovePlayer; set back to zero once it passes 1.
    /// </summary>
    float XPforRun = 0;
    Vector3 upDirection;
    int txt;


    /// <summary>
    /// Reads saved skin data: idTexture defaults to 0, a missing purchase key reads as 0 and so
    /// counts as not bought, and slot 0 is always marked bought.
    /// </summary>
    void Load()
    {
        idTexture = PlayerPrefs.GetInt("idTexture", 0);
        // Assumes boughtTextures already has its size from the inspector; slots beyond it are
        // never read.
        for (int i = 0; i < boughtTextures.Length; i++)
        {
            boughtTextures[i] = PlayerPrefs.GetInt("boughtTexture" + i) != 0;
        }
        boughtTextures[0] = true;
    }

    /// <summary>
    /// Caches the BarUpdater on each bar Image, then sets the mission title from the training
    /// level; gm is already set because Awake runs before Start.
    /// </summary>
    void Start()
    {
        barHealthUpdater = barHealth.GetComponent<BarUpdater>();
        barEnergyUpdater = barEnergy.GetComponent<BarUpdater>();
        barFoodUpdater = barFood.GetComponent<BarUpdater>();
        barWaterUpdater = barWater.GetComponent<BarUpdater>();
        barActionProgressUpdater = barActionProgress.GetComponent<BarUpdater>();
        barEnemyHealthUpdater = barEnemyHealth.GetComponent<BarUpdater>();
        sleepProgressUpdater = sleepProgress.GetComponent<BarUpdater>();

        // Outside training, and for any training level outside 1–20 the title keeps whatever text
        // it had.
        if (gm.playerInfo.GameMode == GameMode.Training)
        {
            Debug.Log(gm.playerInfo.LevelCurrent);
            if (gm.playerInfo.LevelCurrent == 1)
            {
                TEXTMISS.text = "Eat 5 times";
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                TEXTMISS.text = "Kill 1 nonaggressive animal";
            }
            else if (gm.playerInfo.LevelCurrent == 3)
            {
                TEXTMISS.text = "Kill a predator";
            }
            else if (gm.playerInfo.LevelCurrent == 4)
            {
                TEXTMISS.text = "Find a lair and rest";
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                TEXTMISS.text = "Get your cub as an ally";
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                TEXTMISS.text = "Kill a boss";
            }
            else if (gm.playerInfo.LevelCurrent == 7)
            {
                TEXTMISS.text = "Kill 2 fox";
            }
            else if (gm.playerInfo.LevelCurrent == 8)
            {
                TEXTMISS.text = "Kill 1 bear";
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                TEXTMISS.text = "Buy a new hair";
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                TEXTMISS.text = "Eat 20 times";
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                TEXTMISS.text = "Kill 5 wolves";
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                TEXTMISS.text = "Change color of hair";
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                TEXTMISS.text = "Recruit new horse";
            }
            else if (gm.playerInfo.LevelCurrent == 16)
            {
                TEXTMISS.text = "Breed";
            }
            else if (gm.playerInfo.LevelCurrent == 17)
            {
                TEXTMISS.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 18)
            {
                TEXTMISS.text = "Recruit new horse";
            }
            else if (gm.playerInfo.LevelCurrent == 19)
            {
                TEXTMISS.text = "Kill 10 wolves";
            }
            else if (gm.playerInfo.LevelCurrent == 20)
            {
                TEXTMISS.text = "Breed";
            }
        }
        else
        {
            TEXTMISS.text = "SURVIVE";
        }
    }

    /// <summary>
    /// Called each Play frame to react to what the front trigger touches: the enemy bar, the sleep
    /// and breeding buttons, the take and eat buttons, and finishing an eat.
    /// </summary>
    public void AnimalEvents()
    {
        if(PTC.coltag == "Animal" && PTC.colobj != null)
        {
            barEnemy.gameObject.SetActive(true);
            // Shows the touched animal's health as a fraction of its maximum on the enemy bar.
            barEnemyHealthUpdater.SetAmount(PTC.colobj.GetComponent<BotController>().healthCurrent / PTC.colobj.GetComponent<BotController>().healthMax);
        }
        else
        {
            barEnemy.gameObject.SetActive(false);
        }

        // Sleeping needs the home trigger, the player on the ground, and no damage for a while;
        // UpdateStats sets timeFromDamage to 10 on starvation damage, which hides this button
        // until it runs back down to zero or below.
        if(PTC.coltag == "home" && !inair && GameManager.Instance.timeFromDamage <= 0)
        {
            btnSleep.SetActive(true);
            if (Lovers.PossesAnyLover())
            {
                btnGetChild.SetActive(true);
                agingParticles.SetActive(true);
            }
            else
            {
                btnGetChild.SetActive(false);
                agingParticles.SetActive(false);
                // Any lover state is cleared whenever breeding is not available.
                Lovers.Unlove();
            }
        }
        else
        {
            btnSleep.SetActive(false);
            btnGetChild.SetActive(false);
            agingParticles.SetActive(false);
            Lovers.Unlove();
        }
        if (PTC.coltag == "food")
        {
            // Food can be picked up only if it has an IfToBig component reporting it is not too
            // big.
            if(PTC.colobj != null && PTC.colobj.GetComponent<IfToBig>() != null && !PTC.colobj.GetComponent<IfToBig>().isToBig)
            {
                btnTake.SetActive(true);
            }
        }
        else
        {
            btnTake.SetActive(false);
        }
        if ((PTC.coltag == "food" ||PTC.coltag == "water") && PTC.colobj != null)
        {
            btnFood.SetActive(true);
            if (isEating)
            {
                // While eating, eatf goes down here by deltaTime and in AnimUpdate by 16 ×
                // deltaTime, so about 17 units a second; from eattimer 50 a meal takes about 2.9
                // s.
                if (eatf > 0)
                {
                    eatf -= Time.deltaTime;
                    Debug.Log(eatf / eattimer);
                    barActionProgressUpdater.SetAmount(eatf / eattimer);
                }
                else
                {
                    // Food gives +15 food and +10 health and counts toward currentEat; water gives
                    // +2 to both; Update clamps any overflow to the maximums on the next frame.
                    if (PTC.coltag == "food")
                    {
                        currentEat++;
                        foodCurrent += 15;
                        healthCurrent += 10;
                    }
                    else
                    {
                        foodCurrent += 2;
                        healthCurrent += 2;
                    }
                    barAction.gameObject.SetActive(false);
                    // Acorn collections, placed or spawned as clones, also grant 50 xpCurrency and
                    // advance MissionManager.objectCurrent.
                    if (PTC.colobj.name == "Acorn_colection" || PTC.colobj.name == "Acorn_colection(Clone)")
                    {
                        GameManager.Instance.playerInfo.xpCurrency += 50;
                        GetComponent<MissionManager>().objectCurrent++;
                    }
                    // After the target is destroyed, the trigger state, the carried item and the
                    // countdown are cleared, so the next frame finds no target and hides the eat
                    // button.
                    Destroy(PTC.colobj);
                    isEating = false;
                    PTC.colobj = null;
                    PTC.coltag = null;
                    takenMaterial = null;
                    eatf = 0;
                }
            }
        }
        else
        {
            // With no food or water in contact, the trigger's box collider is turned back on.
            PTC.GetComponent<BoxCollider>().enabled = true;
            btnFood.SetActive(false);
        }
    }

    public void Take()
    {
        // Take toggles. The first press puts the food into the mouth bone. The next press drops
        // the carried food while the trigger touches something.
        if (takenMaterial == null)
        {
            if (PTC.coltag == "food" && PTC.colobj != null)
            {
                // The food becomes a child of the mouth bone so it follows the head; the local
                // offset and 90° yaw place it in the jaw.
                PTC.colobj.transform.parent = player.transform.Find(PlayerController.mouth);
                PTC.colobj.transform.localPosition = new Vector3(-0.183f, -0.063f, 0);
                PTC.colobj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                takenMaterial = PTC.colobj;
            }
        }
        else if (PTC.colobj != null)
        {
            // Unparenting leaves the food where it is in the world; while takenMaterial was set,
            // Update kept the attack button hidden.
            takenMaterial.transform.parent = null;
            takenMaterial = null;
        }
    }

    /// <summary>
    /// Each call turns on the sprint multiplier and adds deltaTime to runningTime; each full second
    /// of running costs 5 energy, for example 3.2 s of calls costs 15.
    /// </summary>
    public void PlayerRun()
    {
        speedFocus = sprintMultiplier;
        runningTime += Time.deltaTime;
        if (runningTime >= 1f)
        {
            runningTime = 0;
            energyCurrent -= 5;
        }
    }
    /// <summary>
    /// Ends the sprint and clears the partial second, so a short run later starts counting from
    /// zero.
    /// </summary>
    public void PlayerStopRun()
    {
        speedFocus = 1f;
        runningTime = 0;
    }

    /// <summary>
    /// With at least 80 energy, restores half of healthMax using integer halving (healthMax 25
    /// heals 12); energy is charged only below age 4, and both values are clamped afterward.
    /// </summary>
    public void SpellHeal()
    {
        if (energyCurrent >= 80)
        {
            healthCurrent += healthMax / 2;
            if (gm.age < 4)
            {
                energyCurrent -= 80;

            }
            if (energyCurrent < 0) { energyCurrent = 0; }
            if (healthCurrent > healthMax) { healthCurrent = healthMax; }
        }
    }

    /// <summary>
    /// Rear attack: needs no eat or attack countdown running and at least 25 energy; it hits
    /// whatever the back trigger touches for twice the normal damage, scaled by the age multiplier.
    /// </summary>
    public void SpellBeckAttack()
    {
        if (eatf == 0 && attackf == 0 && energyCurrent >= 25)
        {
            SoundPlay("soundPlayerAttack");
            if (gm.age < 4)
            {
                energyCurrent -= 25;
            }
            if (energyCurrent < 0) { energyCurrent = 0; }
            // The back countdown makes AnimUpdate keep firing the attack trigger until it runs
            // out.
            attackfBack = attacktimer;
            if (attackfBack > 0.2f && PTCBack.coltag == "Animal")
            {
                if (PTCBack.colobj != null)
                {
                    PTCBack.colobj.GetComponent<BotController>().healthCurrent -= (2 * Damage * dmg_multiplier * GameManager.Instance.ageDamageMultipliers[GameManager.Instance.age]);
                }
                SoundPlay("soundPunch");
            }
            an.SetTrigger("attack");
        }
    }
    /// <summary>
    /// Forward swipe: costs 45 energy below age 4, deals double damage to what the front trigger
    /// touches, and pushes the player's rigidbody forward at attackSpeed.
    /// </summary>
    public void SpellSwipe()
    {
        if (energyCurrent >= 45 && eatf == 0 && attackf == 0)
        {
            if (gm.age < 4)
            {
                energyCurrent -= 45;
            }
            SoundPlay("soundPlayerAttack");
            if (energyCurrent < 0) { energyCurrent = 0; }
            // Sets the shared attack lock, which blocks movement, turning animations and further
            // attacks for 0.8 s.
            attackf = attacktimer;
            if (attackf > 0.2f && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= (2 * Damage * dmg_multiplier * GameManager.Instance.ageDamageMultipliers[GameManager.Instance.age]);
                }
                SoundPlay("soundPunch");
            }
            an.SetTrigger("attack");
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }



    /// <summary>
    /// Animation triggers change only while idle-locked countdowns are zero and the forward stick
    /// is near centre: a small sideways push plays idle, a larger one plays walk.
    /// </summary>
    public void RotatePlayer()
    {
        if (eatf == 0 && attackf == 0)
        {
            if (Mathf.Abs(gm.JoyPos.y) < 0.1f)
            {
                if (Mathf.Abs(gm.JoyPos.x) < 0.6f)
                {
                    an.SetTrigger("idle");
                }
                else
                {
                    an.SetTrigger("walk");
                }
            }
        }
        // The turn is applied every call and is not scaled by time, at JoyPos.x × turnSpeed × 2
        // degrees per call.
        player.transform.Rotate(new Vector3(0, gm.JoyPos.x * turnSpeed * 2, 0));
    }

    /// <summary>
    /// Runs each physics step from UpdateMovement: computes the speed, tilts the body to the ground
    /// under the four corners, then moves it by either the jump or the joystick velocity.
    /// </summary>
    void ChangeWalk(bool _inFront)
    {
        // Uses maxspeed and runSpeed_multiplier only; with multiplier 1 and maxspeed 4 this gives
        // 5 × (5 + 4) × 5/4 = 56.25, and that value replaces the runSpeed set just before in
        // UpdateMovement.
        float borderSpeed = 5f * (100 * runSpeed_multiplier / 20f + maxspeed) * 5f / 4f;
        runSpeed = borderSpeed;

        float curTurnSpeed = gm.JoyPos.x * turnSpeed * 2 * Time.deltaTime;
        curDir += curTurnSpeed;
        // C# % keeps the sign, so a yaw of -370 wraps to -10 and not 350.
        curDir %= 360;

        // All four corner rays have to hit for the ground tilt to be used; a single miss falls
        // back to the level case below.
        if (Physics.Raycast(BackLeft.position, -BackLeft.up, out blDown, Mathf.Infinity, lm)
            && Physics.Raycast(BackRight.position, -BackRight.up, out brDown, Mathf.Infinity, lm)
            && Physics.Raycast(FrontLeft.position, -FrontLeft.up, out flDown, Mathf.Infinity, lm)
            && Physics.Raycast(FrontRight.position, -FrontRight.up, out frDown, Mathf.Infinity, lm))
        {
            // Adds the cross products of consecutive corner hits taken around the quad
            // (back-right, back-left, front-left, front-right), each point offset by Vector3.up,
            // and normalizes the sum into one surface direction.
            upDirection = (Vector3.Cross(brDown.point - Vector3.up, blDown.point - Vector3.up)
                + Vector3.Cross(blDown.point - Vector3.up, flDown.point - Vector3.up)
                + Vector3.Cross(flDown.point - Vector3.up, frDown.point - Vector3.up) +
                Vector3.Cross(frDown.point - Vector3.up, brDown.point - Vector3.up)).normalized;
            Debug.DrawRay(BackLeft.position, -BackLeft.up, Color.red);
            Debug.DrawRay(BackRight.position, -BackRight.up, Color.red);
            Debug.DrawRay(FrontLeft.position, -FrontLeft.up, Color.red);
            Debug.DrawRay(FrontRight.position, -FrontRight.up, Color.red);

            // Lerp's factor is clamped to 1, so 10 × deltaTime moves 20% of the way per step at
            // 0.02 s; the 0.1 upward bias is then added before the rotation is built.
            curNormal = Vector3.Lerp(curNormal, -upDirection, 10 * Time.deltaTime);
            curNormal = curNormal + Vector3.up * 0.1f;
            Debug.DrawRay(BackLeft.position, curNormal, Color.black);
            Debug.DrawRay(player.transform.position, curNormal, Color.black);

            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, curNormal);
            // The tilt is applied first and the stored yaw second, so the heading stays the same
            // on any slope.
            player.transform.rotation = rotation * Quaternion.Euler(0, curDir, 0);


        }
        else
        {
            upDirection = -Vector3.up;

            // With no ground under every corner the target is straight up, and a factor of 100 ×
            // deltaTime reaches 1 at any step of 0.01 s or more, which in effect snaps the normal.
            curNormal = Vector3.Lerp(curNormal, -upDirection, 100 * Time.deltaTime);
            curNormal = curNormal + Vector3.up * 0.1f;
            Debug.DrawRay(BackLeft.position, curNormal, Color.black);
            Debug.DrawRay(player.transform.position, curNormal, Color.black);

            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, curNormal);
            player.transform.rotation = rotation * Quaternion.Euler(0, curDir, 0);

            if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
            {
                transform.position = RayOut.point;
            }
            Debug.DrawRay(RayOrigin.position, Vector3.up);
        }

        Vector3 vel = Vector3.zero;
        // During a jump, joystick input is ignored: the local jump velocity minus one step of
        // gravity is turned into world space by the current rotation.
        if (jumpTime >= 0)
        {
            vel = player.transform.TransformDirection(jumpAcceleration - new Vector3(0, 9.8f * Time.deltaTime, 0));
            jumpTime -= Time.deltaTime;
            if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
            {
                transform.position = RayOut.point;
            }
            Debug.DrawRay(RayOrigin.position, Vector3.up);

        }

        else
        {
            vel = Vector3.zero;
            // The forward stick has three bands: above 0.8 runs at 1.5 × speed, between 0 and 0.8
            // walks at 1/1.5 × speed, and below 0 backs up at 1/3 × speed; exactly 0.8 or 0 adds
            // nothing.
            if (gm.JoyPos.y > 0.8f)
            {
                an.SetTrigger("run");
                vel += player.transform.forward * runSpeed * (3f / 2f) * Time.deltaTime * gm.JoyPos.y * speedFocus;
            }
            else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0)
            {
                an.SetTrigger("walk");
                vel += player.transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y * speedFocus / 1.5f;
            }
            else if (gm.JoyPos.y < 0)
            {
                an.SetTrigger("walk");
                vel += player.transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y / 3 * speedFocus;
            }
            if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
            {
                transform.position = RayOut.point;
            }
            Debug.DrawRay(RayOrigin.position, Vector3.up);
        }
        Debug.DrawRay(player.transform.position, vel* 10 , Color.yellow);
        // Velocity is scaled by deltaTime twice; with runSpeed 56.25, full stick and a 0.02 s
        // step, the run band gives 1.6875, and then × 2 × 0.02 makes 0.0675 units per step.
        player.transform.Translate(vel * 2 * Time.deltaTime, Space.World);
        if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
        {
            transform.position = RayOut.point;
        }
        Debug.DrawRay(RayOrigin.position, Vector3.up);

    }

    /// <summary>
    /// Alternative movement using this transform's forward and fixedDeltaTime, with the same three
    /// stick bands as ChangeWalk; it also drives the sprint field of view and cost.
    /// </summary>
    public void MovePlayer()
    {
        if (eatf == 0 && attackf == 0)
        {
            vel = Vector3.zero;
            if (gm.JoyPos.y > 0.8f)
            {
                an.SetTrigger("run");
                vel += transform.forward * runSpeed * (3f / 2f) * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
            }
            else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0)
            {
                an.SetTrigger("walk");
                vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus / 1.5f;
            }
            else if (gm.JoyPos.y < 0)
            {
                an.SetTrigger("walk");
                vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y / 3 * speedFocus;
            }

            // While sprinting and moving, the field of view widens by 10 a second and 5 energy is
            // taken per call; otherwise it eases back down until it reaches 70.
            if (vel != Vector3.zero)
            {
                XPforRun += Time.deltaTime;
                if (speedFocus > 1)
                {
                    cam.fieldOfView += 10 * Time.deltaTime;
                    energyCurrent -= 5;
                }
                else
                {
                    if (cam.fieldOfView > 70)
                        cam.fieldOfView -= 10 * Time.deltaTime;
                }
            }
            else
            {
                if (cam.fieldOfView > 70)
                    cam.fieldOfView -= 10 * Time.deltaTime;
            }
            if (XPforRun > 1)
                XPforRun = 0;
            // Translate with no Space argument reads vel in the player's local axes.
            player.transform.Translate(vel);
        }
    }

    /// <summary>
    /// Basic attack: costs 5 energy with no minimum required, locks actions for 0.8 s, and deals
    /// single damage scaled by the age multiplier to what the front trigger touches.
    /// </summary>
    public void PlayerAttack()
    {
        if (eatf == 0 && attackf == 0)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent-=5;
            attackf = attacktimer;
            if (attackf > 0.2f && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= (Damage* dmg_multiplier * GameManager.Instance.ageDamageMultipliers[GameManager.Instance.age]);
                }
                SoundPlay("soundPunch");
            }
            
            an.SetTrigger("attack");
        }
    }

    /// <summary>
    /// Starts an eat only while the eat button is visible, which AnimalEvents keeps true only with
    /// food or water in contact; AnimalEvents then counts eatf down and applies the result.
    /// </summary>
    public void PlayerFood()
    {
        if (btnFood.activeSelf)
        {
            barAction.gameObject.SetActive(true);
            an.SetTrigger("eat");
            eatf = eattimer;
            isEating = true;
            SoundPlay("soundEat");
            barActionProgressUpdater.SetAmount(1f);
        }
    }

    /// <summary>
    /// Needs the player on the ground and 7 energy. With jumpLenth 5, sqrt(49)/2 = 3.5, and ×
    /// (0,1,1) × 2/3 gives a local velocity of about (0, 2.33, 2.33); the jump lasts sqrt(10/9.8),
    /// about 1.01 s.
    /// </summary>
    public void PlayerJump()
    {
        if (!inair && energyCurrent >= 7)
        {
            energyCurrent -= 7;
            SoundPlay("soundJump");
            jumpAcceleration = Mathf.Sqrt(jumpLenth*9.8f)/2f * new Vector3(0, 1, 1) / 3 * 2;
            jumpTime = Mathf.Sqrt((2 * jumpLenth) / 9.8f);
            if (isJump)
            {
                an.SetTrigger("walk");
            }
        }
    }

    /// <summary>
    /// Counts down the eat and attack timers each Play frame and clamps them at zero; while an
    /// attack timer is still above zero the attack trigger is fired again every frame.
    /// </summary>
    public void AnimUpdate()
    {
        eatf -= Time.deltaTime * 16f;
        if (eatf < 0)
        {
            eatf = 0;
        }
        attackf -= Time.deltaTime;
        if (attackf < 0)
        {
            attackf = 0;
        }
        else
        {
            an.SetTrigger("attack");
        }
        attackfBack -= Time.deltaTime;
        if (attackfBack < 0)
        {
            attackfBack = 0;
        }
        else
        {
            an.SetTrigger("attack");
        }
        if (isJump)
        {
            jumpf -= Time.deltaTime;
            an.SetTrigger("walk");
            if (jumpf < 0)
            {
                jumpf = 0;
                isJump = false;
            }
        }
    }

    /// <summary>
    /// Loads the skin and saved upgrades, puts the player at the spawn point, and caches gm, timers
    /// and base values before any Start runs.
    /// </summary>
    void Awake()
    {
        Load();
        // idTexture has to be a valid index into textures, or this throws.
        horseView.mainTexture = textures[idTexture];
        /// <summary> Выдаём сохранённые улучшения </summary>
        UpgradeManager.Instance.LoadPP();

        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;

        jumptimer = 0.8f;
        // Must run before UpdateMovement first overwrites runSpeed, since every later speed
        // formula is built from this base.
        maxspeed = runSpeed;
        trforlocalscale = trForward.localScale;
        animals = GameObject.FindGameObjectsWithTag("Animal");
        gm = GameManager.Instance;
        rbpl = player.GetComponent<Rigidbody>();
        animstate = 0;
        eattimer = 50;
        attacktimer = .8f;
        // Player data is loaded before the stats are filled to their maximums.
        gm.LoadPlayerData();
        /// <summary> Set Player параметры </summary>
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        spiritCurrent = spiritMax;
        // PLEVEL is raised to at least 1.
        if (gm.playerInfo.PLEVEL <= 1)
        {
            gm.playerInfo.PLEVEL = 1;
        }

        if(healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = foodMax;
            if (gm.playerInfo.PLEVEL <= 1)
            {
                gm.playerInfo.PLEVEL = 1;
            }
        }
    }



    /// <summary>
    /// Respawn sequence started once per death by Update: after 1.2 s it fades, moves the player to
    /// the spawn point, restores each stat to half its maximum, and after a further 3.5 s hides the
    /// fade and clears oneDeath; about 4.8 s in all.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(1.2f);
        SoundPlay("soundRespawn");
        FadeDeath.GetComponent<FadeRed>().StartFade();
        yield return new WaitForSeconds(0.1f);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        healthCurrent = healthMax / 2;
        energyCurrent = energyMax / 2;
        foodCurrent = foodMax / 2;
        spiritCurrent = spiritMax / 2;
        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;
        // Reports the level counter at death to the analytics component found in the scene.
        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player died at level", currentLevel.ToString());
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so the game menu must be active here or the
    /// call throws.
    /// </summary>
    public void WINWIN()
    {
        SoundPlay("soundWin");
        GameObject.Find("GameMenu").SetActive(false);
        gm.Win();
    }


    /// <summary>
    /// Every Play frame: zero health calls gm.Lose; in training, the first matching level goal
    /// calls WINWIN, then the progress line is written.
    /// </summary>
    void UpdateMissionCheck()
    {
        if (healthCurrent <= 0)
        {
            SoundPlay("soundDie");
            gm.Lose();
        }
        if (gm.playerInfo.GameMode == GameMode.Training)
        {
            // Levels 11, 14 and 17 all test currentLevel ≥ 1, and levels 5, 16 and 20 all test
            // currentChild ≥ 1.
            if (gm.playerInfo.LevelCurrent == 1 && currentEat >= 5)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 2 && currentUnagressive >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 3 && currentAgressive >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 4 && sleeped)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 5 && currentChild >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 6 && currentBoss >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 7 && currentFox >= 2)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 8 && currentBear >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 9 && currentHair >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 10 && currentEat >= 20)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 11 && currentLevel >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 12 && currentWofs >= 5)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 13 && currentColor >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 14 && currentLevel >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 15 && currentHorse >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 16 && currentChild >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 17 && currentLevel >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 18 && currentHorse >= 1)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 19 && currentWofs >= 10)
            {
                WINWIN();
            }
            else if (gm.playerInfo.LevelCurrent == 20 && currentChild >= 1)
            {
                WINWIN();
            } 
            
            if (gm.playerInfo.LevelCurrent == 1)
            {
                TEXTINFO.text = "Eat " + currentEat.ToString() + "/5 times";
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                TEXTINFO.text = "Kill " + currentUnagressive.ToString() + "/1 nonagressive animal";
            }
            else if (gm.playerInfo.LevelCurrent == 3)
            {
                TEXTINFO.text = "Kill " + currentAgressive.ToString() + "/1 a predator";
            }
            else if (gm.playerInfo.LevelCurrent == 4)
            {
                TEXTINFO.text = "Sleeped " + (sleeped ? 1 : 0).ToString() + "/1";
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                TEXTINFO.text = "Childs " + currentChild.ToString() + "/1";
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                TEXTINFO.text = "Kill " + currentBoss.ToString() + "/1";
            }
            else if (gm.playerInfo.LevelCurrent == 7)
            {
                TEXTINFO.text = "Kill " + currentFox.ToString() + "/2 fox";
            }
            else if (gm.playerInfo.LevelCurrent == 8)
            {
                TEXTINFO.text = "Kill " + currentBear.ToString() + "/1 bear";
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                TEXTINFO.text = "Buy a new hair";
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                TEXTINFO.text = "Eat " + currentEat.ToString() + "/20 times";
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                TEXTINFO.text = "Kill " + currentWofs.ToString() + "/5 wolves";
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                TEXTINFO.text = "Change color of hair";
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                TEXTINFO.text = "Recruit new horse";
            }
            else if (gm.playerInfo.LevelCurrent == 16)
            {
                TEXTINFO.text = "Breed";
            }
            else if (gm.playerInfo.LevelCurrent == 17)
            {
                TEXTINFO.text = "Get a new level";
            }
            else if (gm.playerInfo.LevelCurrent == 18)
            {
                TEXTINFO.text = "Recruit new horse";
            }
            else if (gm.playerInfo.LevelCurrent == 19)
            {
                TEXTINFO.text = "Kill " + currentWofs.ToString() + "/10 wolves";
            }
            else if (gm.playerInfo.LevelCurrent == 20)
            {
                TEXTINFO.text = "Breed";
            }
            
        }
        else
        {
            // Outside training the progress line is cleared.
            TEXTINFO.text = null;

        }
    }

    /// <summary>
    /// Public entry point to one stat tick; the timers still advance by the current deltaTime.
    /// </summary>
    public void UpdateStatsNow()
    {
        UpdateStats();
    }

    private void UpdateStats()
    {
        // trForward gets its saved scale back each call and is flattened to z = 0.01 on the one
        // call where trft passes 1 second, which gives a one-frame pulse per second.
        trForward.localScale = trforlocalscale;
        trft += Time.deltaTime;
        if (trft > 1)
        {
            trft = 0;
            trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y, 0.01f);
        }
        // Every 4 seconds, food drops by 2 and spirit by 1, unless age is 4 or more.
        t += Time.deltaTime;
        if (t > 4)
        {
            t = 0;
            if (gm.age < 4)
            {
                foodCurrent -= 2;
                // Starvation takes 1 health per 4-second tick, resets timeToAds, blocks sleeping
                // for 10 via timeFromDamage, flashes the food indicator and red fade, and holds
                // food at 0.
                if (foodCurrent <= 0)
                {
                    healthCurrent -= 1;
                    GameManager.Instance.timeToAds = 0;
                    GameManager.Instance.timeFromDamage = 10;
                    inFd.sas = 3;
                    GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                    foodCurrent = 0;
                }
                spiritCurrent -= 1;
                // Running out of spirit forces a sleep outside a nest, which brings spirit back to
                // 30% of its maximum.
                if (spiritCurrent <= 0)
                {
                    FellAsleep(false);
                }
            }
        }
        // PlayerPrefs are written to storage on every call, that is every Play frame.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Opens the sleep panel at zero progress and resets the timer that Waiting counts.
    /// </summary>
    public void GetReaddyToSleep()
    {
        sleepPanel.SetActive(true);
        sleepProgressUpdater.SetAmount(0);
        sleepTime = 0;
    }

    /// <summary>
    /// Pauses the game for the sleep panel; Waiting is started by its name string, so renaming it
    /// breaks this call. A nest sleep refills spirit, health and energy and marks the mission flag,
    /// while other sleep sets spirit to 30% of its maximum (spiritMax 50 gives 15).
    /// </summary>
    public void FellAsleep(bool inNest)
    {
        GetReaddyToSleep();
        gm.ChangeState("Pause");
        StartCoroutine("Waiting");
        if (inNest)
        {
            spiritCurrent = spiritMax;
            healthCurrent = healthMax;
            energyCurrent = energyMax;
            sleeped = true;
        }
        else
        {
            spiritCurrent = (int)(0.3f*spiritMax);
        }
    }

    /// <summary>
    /// Shared by GetReaddyToSleep, which resets it, and Waiting, which advances it.
    /// </summary>
    float sleepTime = 0;
    // This breaks the game state to pause until the panel proceeds
    public IEnumerator Waiting()
    {
        // sleepTime advances by fixedDeltaTime per yield, not by real time. With sleepLength 2, the
        // pause lasts 2 / fixedDeltaTime frames, for example 100 frames at the default 0.02 step.
        while (sleepTime < sleepLength)
        {
            sleepTime += Time.fixedDeltaTime;
            sleepProgressUpdater.SetAmount(sleepTime / sleepLength);
            yield return null;
        }
        // Closing the panel and returning to Play starts Update and FixedUpdate's game logic
        // again.
        sleepPanel.SetActive(false);
        gm.ChangeState("Play");
        yield return null;
    }

    /// <summary>
    /// Runs each physics step. Speed scales with the energy percentage: energy 50 of 100 gives 50 ×
    /// 1/20 = 2.5, plus maxspeed 4, giving 6.5 × the age multiplier. Then ChangeWalk moves the
    /// player and energy is adjusted.
    /// </summary>
    private void UpdateMovement()
    {
        // energyCurrent × 100 / energyMax is integer division, so the percentage is rounded down
        // before it is scaled.
        runSpeed = gm.ageSpeedMultipliers[gm.age] * ((energyCurrent * 100 / energyMax * runSpeed_multiplier / 20f + maxspeed));
        if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
        {
            an.SetTrigger("idle");
        }

        ChangeWalk(true);

        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0)
        {
            an.SetTrigger("idle");
        }
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so tenergy counts physics
        // time.
        tenergy += Time.deltaTime;
        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
        {
            // At rest, 1 energy comes back every 0.15 s, about 6.7 a second, so 0 to 100 takes
            // about 15 s.
            if (tenergy > 0.15f)
            {
                tenergy = 0;
                energyCurrent += 1;
                if (energyCurrent >= energyMax)
                {
                    energyCurrent = energyMax;
                }
            }
        }
        else
        {
            // Pushing forward past 0.5 costs 1 energy a second below age 4; other movement neither
            // drains nor regenerates.
            if (gm.JoyPos.y > 0.5f && tenergy > 1f)
            {
                tenergy = 0;
                if (gm.age < 4)
                {
                    energyCurrent -= 1;

                }
                if (energyCurrent <= 0)
                {
                    energyCurrent = 0;
                }
            }
        }
    }

    private void UpdateDebug()
    {
    }

    /// <summary>
    /// Snaps to the ground, sets button visibility, handles the low-health flash and death, updates
    /// the bars and clamps stats, then runs the Play-only logic in a fixed order.
    /// </summary>
    void Update()
    {

        if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
        {
            transform.position = RayOut.point;
        }
        Debug.DrawRay(RayOrigin.position, Vector3.up);

        if (Input.GetKeyDown(KeyCode.Z))
        {
            PlayerPrefs.DeleteAll();
        }

        // The attack button is hidden while food is being carried.
        if (takenMaterial != null)
        {
            btnAttack.SetActive(false);
        }
        else
        {
            btnAttack.SetActive(true);
        }

        // Integer percentage: health 25 of 100 gives 25 and counts as low, 26 does not.
        if (healthCurrent * 100 / healthMax <= 25)
        {
            if (hpCheck > healthCurrent)
            {
                inHp.sas = 3;
                hpCheck = healthCurrent;
            }
        }
        else
        {
            hpCheck = healthCurrent;
        }
        if (healthCurrent <= 0)
        {
            // oneDeath makes sure the death coroutine starts once; the coroutine clears it after
            // the respawn.
            if (!oneDeath)
            {
                oneDeath = true;
                SoundPlay("soundDie");

                FadeDeath.GetComponent<Image>().enabled = true;
                animstate = 12;

                StartCoroutine(death());
            }
        }

        // The bars are filled before this frame's clamps, so a value above its maximum can show
        // for one frame.
        barHealthUpdater.SetAmount((float)healthCurrent / healthMax);
        barEnergyUpdater.SetAmount((float)energyCurrent / energyMax);
        barFoodUpdater.SetAmount((float)foodCurrent / foodMax);
        barWaterUpdater.SetAmount((float)spiritCurrent / spiritMax);

        if (healthCurrent > healthMax)
        {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax)
        {
            energyCurrent = energyMax;
        }
        if (foodCurrent > foodMax)
        {
            foodCurrent = foodMax;
        }
        if (spiritCurrent > spiritMax)
        {
            spiritCurrent = spiritMax;
        }
        // Stat decay, timers, trigger reactions and mission checks all stop while the GameManager
        // is paused, for example during sleep.
        if (gm.gameState == GameManager.GameState.Play)
        {

            UpdateStats();

            AnimUpdate();

            AnimalEvents();

            UpdateMissionCheck();

            UpdateDebug();
        }
    }

    /// <summary>
    /// Movement and the ground snap run at the physics rate and only in the Play state.
    /// </summary>
    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateMovement();

            if (Physics.Raycast(RayOrigin.position, Vector3.up, out RayOut, Mathf.Infinity, trlm))
            {
                transform.position = RayOut.point;
            }
            Debug.DrawRay(RayOrigin.position, Vector3.up);

        }
    }
}
