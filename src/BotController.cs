/*
 * Drives one animal bot. On each frame during Play it either wanders toward a wandrer target or,
 * when aggressive, chases the player and bites, then checks for despawn and death. Movement steps
 * the transform along AIPathCustom's dir at speed units per second, and animation changes go
 * through Animator triggers. On death it updates the mission and player counters, grants xp once,
 * sets the die trigger and destroys itself after deadTimer.
 */
using UnityEngine;
using Pathfinding;

public class BotController : MonoBehaviour
{
    private const int AIDLE = 0, ARUN = 1, AWALK = 2, AATTACK = 7;
    /// <summary>
    /// Values for botType; only FOX, WOLF and BEAR are checked, to pick which player kill counter
    /// goes up.
    /// </summary>
    private const int RAT = 1, RABBIT = 2, ALCATRAZ = 3, STAG = 4, MAGPIE = 5, RAVEN = 6, FOX = 7, BOAR = 8, WOLF = 9, BEAR = 10;
    /// <summary>
    /// Squared horizontal distance, 50 units, beyond which IfToFar destroys the bot unless iNeed is
    /// set.
    /// </summary>
    private const int DISTTODESTROYSQR = 2500;
    private const float DEADTIMER = 2.0f;

    [Tooltip("Тип бота"), Range(1, 10)] public int botType;
    /// <summary>
    /// Entered as a plain distance; Awake squares it so it can be compared with sqrMagnitude
    /// values.
    /// </summary>
    public float distToFollow;
    public float distToAttack;
    public float speedAnimal;
    public float healthCurrent;
    public float healthMax;
    public bool agressive;
    /// <summary>
    /// Holds the agressive value from OnEnable, so the kill reward follows the starting temperament
    /// even after damage has made the bot aggressive.
    /// </summary>
    private bool wasAgressive;
    public int state = 0;
    public GameObject head;
    public bool moveback;
    public AIPathCustom AI;
    public bool isBoss = false;
    public NavMeshAgent agent;

    private float runSpeed, turnSpeed;
    private bool isDead = false;
    private Animation anim;
    private bool rt;
    GameManager gm;
    private Vector3 tv;
    private Quaternion tq;

    private bool fly;
    private float distSqr, distSqrXZ;

    /// <summary>
    /// When true, the bot is exempt from the distance despawn.
    /// </summary>
    public bool iNeed = false;

    private Transform trPlayer, trThis;
    private int tmp_s;
    private float timeAttack = 0f;

    private float deadTimer;

    private AnimationsHelper ah;
    private Animator an;
    private PlayerController plc;

    // ---------------- Start/Awake ----------------
    void Start()
    {
        // On level 0 the bot is disabled, so Update never runs there.
        if (Application.loadedLevel == 0)
            enabled = false;
    }

    void Awake()
    {
        gm = GameManager.Instance;
		AI = this.GetComponent<AIPathCustom>();
        
        

        ah = GetComponent<AnimationsHelper>();
        an = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        // Player references are set only outside level 0; on level 0 they stay unset.
        if (Application.loadedLevel != 0)
        {
            trPlayer = gm.PL.transform;
            trPlayer = GameObject.FindGameObjectWithTag("Player").transform;
            trThis = transform;
            plc = PlayerController.Instance;
        }

        deadTimer = DEADTIMER;
        healthCurrent = healthMax;
        // Squares both thresholds once: a distToAttack of 2 becomes 4, matching the squared
        // distances used later.
        distToFollow *= distToFollow;
        distToAttack *= distToAttack;
        an.SetTrigger("run");
    }

	public Path path;
	public Transform targer;
	private int currentWaypoint = 0;
	public float speed = 4;
	public float nextWaypointDistance = 3;
	/// <summary>
	/// Keeps the path only when it has no error, and restarts from its first waypoint.
	/// </summary>
	public void OnPathComplite(Path p)
	{
		Debug.Log(p.error);
		if (!p.error) {
			path = p;
			currentWaypoint = 0;
		}
	}

	private float timeToChange = 3f;
	public void SeekPath(Vector3 target) {
	}

    void OnEnable()
    {
        state = AWALK;
        wasAgressive = agressive;
        an.SetTrigger("run");
    }

    // ---------------- Staff etc ----------------
    void ChangeState(int a)
    {
        state = a;
        if (state == AIDLE) an.SetTrigger("idle");
        else if (state == ARUN) an.SetTrigger("run");
        else if (state == AWALK) an.SetTrigger("walk");
        else if (state == AATTACK) an.SetTrigger("attack");
    }
    void MoveBot()
    {
		// While wandering, a target still pointing at the player is replaced by the scene's
		// wandrer object.
		if (AI.target == trPlayer)
			AI.target = FindObjectOfType<wandrer>().transform;

		tv = AI.dir;
		tv = tv.normalized;
		// Because dir is normalised, each step is speed times frame time whatever dir's length,
		// e.g. 4 × 0.02 s = 0.08 units.
		tv *= speed * Time.deltaTime;
		transform.position += tv;
    }

    void MoveToAttack()
    {
		AI.target = trPlayer;

		tv = AI.dir;
		tv = tv.normalized;
		tv *= speed * Time.deltaTime;
		transform.position += tv;
    }

    void IfToFar()
    {
        distSqr = (trThis.position - trPlayer.position).sqrMagnitude;
        // Height is dropped, so only horizontal distance decides despawn: an offset of (30, 40)
        // gives 2500, which is not above the limit, so the bot stays.
        distSqrXZ = (new Vector3(trThis.position.x, 0, trThis.position.z) - new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;
        if (distSqrXZ > DISTTODESTROYSQR && !iNeed)
        {
            Destroy(gameObject);
        }
    }

    void ActAgressivly()
    {
        distSqr = (trPlayer.position - transform.position).sqrMagnitude;
        if (distSqr < distToFollow)
        {
            // Outside follow range, or more than 0.6 units apart in height, the bot keeps
            // wandering instead of chasing.
            if (Mathf.Abs(trThis.position.y - trPlayer.position.y) < 0.6f)
            {
                // The squared attack range is widened by 30 percent here, so the bot stops closing
                // in a little before the bite check.
                if (distSqr < distToAttack * 1.3f)
                {
                    if (timeAttack <= 0f)
                    {
                        // After each attack attempt the next one waits 1.5 s; the timer only
                        // counts down while the player is within this range.
                        timeAttack = 1.5f;
                        tmp_s = 0;
                        if (tmp_s == 0)
                        {
                            // The bite lands only if the head, not the body, is within
                            // distToAttack of the player.
                            if ((head.transform.position - trPlayer.position).sqrMagnitude < distToAttack)
                            {
                                plc.healthCurrent -= 3;
                                PlayerController.Instance.SoundPlay("soundRespawn");
                                gm.timeToAds = 0;
                                gm.timeFromDamage = 10;
                                // Integer Random.Range excludes 100, so this hits on about 1 bite
                                // in 100, and only when an AllayManager exists.
                                if (Random.Range(0, 100) == 5 && FindObjectOfType<AllayManager>() != null)
                                {
                                    gm.allyDeath.SetActive(true);
                                    FindObjectOfType<AllayManager>().allyDies();
                                }
                                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                                ChangeState(AATTACK);
                            }
                        }
                        else if (tmp_s == 1)
                        {
                            if (distSqr < distToAttack * 2)
                            {
                                ChangeState(AWALK);
                            }
                        }
                    }
                    else
                    {
                        timeAttack -= Time.deltaTime;
                    }
                }
                else
                {
                    MoveToAttack();
                }
            }
            else
            {
                MoveBot();
            }
        }
        else
        {
            MoveBot();
        }
    }

    void Update()
    {
        // Bots act only while the game is in Play.
        if (gm.gameState == GameManager.GameState.Play)
        {
            if (!isDead)
            {
                // Any health below healthMax makes the bot aggressive, and nothing in Update turns
                // it back.
                if (healthCurrent < healthMax)
                {
                    agressive = true;
                }
                if (agressive)
                {
                    ActAgressivly();
                }
                else
                {
                    MoveBot();
                }
                // Destroy takes effect at the end of the frame, so the health check below still
                // runs on this frame.
                IfToFar();
                if (healthCurrent <= 0)
                {
                    isDead = true;
                    gm.GetComponent<MissionManager>().killCurrent++;
                    if (botType == FOX)
                        PlayerController.Instance.currentFox++;
                    else if (botType == BEAR)
                        PlayerController.Instance.currentBear++;
                    else if (botType == WOLF)
                        PlayerController.Instance.currentWofs++;
                    if (!isBoss)
                    {
                        // Reward: 50 for bots aggressive on enable, 25 for passive ones, 500 for
                        // bosses. It is paid once, because isDead is set first.
                        if (wasAgressive)
                        {
                            GameManager.Instance.playerInfo.xpCurrency += 50;
                            PlayerController.Instance.currentAgressive++;
                        }
                        else
                        {
                            GameManager.Instance.playerInfo.xpCurrency += 25;
                            PlayerController.Instance.currentUnagressive++;
                        }
                    }
                    else
                    {
                        GameManager.Instance.playerInfo.xpCurrency += 500;
                        PlayerController.Instance.currentBoss++;
                    }
                }
            }

            else
            {
                // The die trigger is set every frame until deadTimer, 2 s by default, runs out.
                an.SetTrigger("die");
                GetComponent<AIPathCustom>().enabled = false;
                deadTimer -= Time.deltaTime;
                if (deadTimer < 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!gameObject.CompareTag("food"))
        {
            if (col.gameObject.CompareTag("BotBorder"))
            {
                // A BotBorder turns the bot 180 degrees about Y and calms it, and its current
                // health becomes the new maximum so Update's damage check does not make it
                // aggressive again.
                tq = transform.rotation;
                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
                healthMax = healthCurrent;
                agressive = false;
            }
        }
        if (col.gameObject.CompareTag("DeadForAnimal"))
        {
            // Because isDead is set here, Update goes straight to the dying branch and skips the
            // kill counters and xp, with 3 s before removal instead of 2.
            isDead = true;
            deadTimer = 3;
        }
    }
}
