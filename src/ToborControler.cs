/*
 * Runs a robot whose behaviour comes from script text executed through testScript's engine.
 * Feeding a scroll parents it to the mouth spot and plays a 1.5 second slide; when that ends,
 * StartUp takes the scroll's script, restarts the engine, executes the script and binds a new
 * Golem as g. While awoken, each Update executes g.Frame(). Any exception during loading or a
 * frame calls ShutDown, which stops navigation and ejects the scroll. The robot also carries one
 * item, swings an attack on a cooldown and lists nearby objects the script can query.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;




public class ToborControler : MonoBehaviour
{

    /// <summary>
    /// Awake sets this to the latest instance; the string executed in startPersonalScript reaches
    /// the golem field through it.
    /// </summary>
    public static ToborControler _instance;
    public bool awoken = false;

    public Item heldItem;
    public Transform itemHoldSpot;
    /// <summary>
    /// Kept equal to heldItem != null: PickUp sets both and PutDown clears both.
    /// </summary>
    public bool handsFull = false;
    public Transform scrollMouthSpot;
    /// <summary>
    /// While non-null, FeedScroll ignores further scrolls and StartUp reads its script.
    /// </summary>
    public GameObject currentScroll;

    NavMeshAgent navAgent;

    [TextArea(10,15)]
    public string script;

    public string scriptName = "golem.py";
    public bool ReloadScript = false;
    public bool loadGolemBrainFromStreamingAssets=false;

    public int attackDamage = 3;
    public float attackTime = 1.0f;
    /// <summary>
    /// Falls every frame, even below zero; a swing is allowed once it is at or below zero, so
    /// attackTime 1.0 at 60 fps gives about 60 frames between swings.
    /// </summary>
    float attackCooldown = 0.0f;

    public Golem golem;
    

    public TextMesh tm;

    [Header("Sounds")]
    AudioSource aud;
    public AudioClip attackSwing;
    public AudioClip spitOutPaper;
    public AudioClip readInPaper;
    public AudioClip pickUpItem;

    #region ScriptyStuff
    public void GolemSpeak(string message)
    {
        tm.text = message;
    }
    #endregion

    void Awake()
    {
        _instance = this;
        awoken = false;
    }
    void Start()
    {
        navAgent = GetComponent<NavMeshAgent>();
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ReloadScript) {
            ReloadScript = false;
            RebootScripts();
        }

        if (awoken) {
            frameScript();
        }

        attackCooldown -= Time.deltaTime;

        if (nomTimer > 0) {
            eatScrollAnim();
        }
    }

    public void PickUp(Item item) {
        //Is the item close enough?
        if (Vector3.Distance(transform.position, item.transform.position) < 0.3f) {
            if (heldItem != null) {
                //Uh-oh something just happened of note. I didn't plan for this.
                PutDown();
            }

            heldItem = item.GetComponentInParent<Item>();

            heldItem.transform.SetParent(itemHoldSpot);
            heldItem.transform.localPosition = Vector3.zero;

            // Disabled colliders keep the carried item out of collisions and out of the
            // OverlapSphere in Attack.
            foreach(Collider c in heldItem.GetComponentsInChildren<Collider>()){
                c.enabled = false;
            }


            handsFull = true;

            // The pitch is not reset, so later one-shots such as the attack swing keep it.
            aud.pitch = Random.Range(0.9f,1.1f);
            if (item.pickUpSound != null) {
                aud.PlayOneShot(item.pickUpSound);
            } else {
                aud.PlayOneShot(pickUpItem);
            }
        }
    }

    public void PutDown() {
        Debug.Log("Put down!");
        if (heldItem != null) {

            heldItem.transform.SetParent(null);
            // Dropped one unit ahead of the robot; the rotation it had while carried stays.
            heldItem.transform.position = transform.position + transform.forward;



            foreach (Collider c in heldItem.GetComponentsInChildren<Collider>()) {
                c.enabled = true;
            }

            heldItem = null;
            handsFull = false;
        }
    }

    void Move(Vector2 movement) {
        transform.Translate(new Vector3(movement.x, 0.0f, movement.y));
    }

    public void GoToPosition(Vector3 pos) {
        navAgent.SetDestination(pos);
    }

    public void GoToItem(ThingsGolemCaresAbout it) {
        navAgent.SetDestination(it.transform.position);
    }

    public void Halt() {
        // Only StartUp clears isStopped again.
        navAgent.isStopped = true;
    }


    /// <summary>
    /// Any exception from reading or executing leaves the robot asleep through ShutDown, so
    /// frameScript stops running.
    /// </summary>
    void RebootScripts()
    {
        try{
            if (loadGolemBrainFromStreamingAssets) {
                script = System.IO.File.ReadAllText(Application.streamingAssetsPath + "/" + scriptName);
            }
            Debug.Log(script);
            testScript.localEngine.Execute(script, testScript.scope);

            startPersonalScript();

        } catch (System.Exception) {
            ShutDown();
        }
    }

    void startPersonalScript()
    {

        // A new Golem on every boot, stored in a field so the next executed line can fetch it.
        golem = new Golem(this);
        
        
        testScript.localEngine.Execute("g = golem(ToborControler._instance.golem)", testScript.scope);
    }

    void frameScript() {
        // A runtime error in the player's script shuts the robot down.
        try{
            testScript.localEngine.Execute("g.Frame()", testScript.scope);
        } catch {
            ShutDown();
        }
    }

    public List<ThingsGolemCaresAbout> LookAround() {
        //Find all ThingsGolemCaresAbout within range of the golem.



        ThingsGolemCaresAbout[] tgcaas = FindObjectsOfType<ThingsGolemCaresAbout>();
        List<ThingsGolemCaresAbout> output = new List<ThingsGolemCaresAbout>();

        for(int i=0;i<tgcaas.Length;i++){
            // Strictly under 7.5 units between transform positions, in every direction.
            if (Vector3.Distance(transform.position, tgcaas[i].transform.position) < 7.5f) {
                output.Add(tgcaas[i]);
            }
        }

        return output;
    }

#region WeaponHandle
    public void Attack() {
        if (attackCooldown > 0) {
            return;
        }

        aud.PlayOneShot(attackSwing);

        // Radius 0.25 centred one unit ahead of the robot.
        Collider[] hits = Physics.OverlapSphere(transform.position + transform.forward, 0.25f);

        // An enemy with several colliders inside the sphere is hit once per swing.
        List<EnemyDood> hurt = new List<EnemyDood>();
        foreach (Collider hit in hits) {
            EnemyDood ouch = hit.GetComponentInParent<EnemyDood>();
            if (ouch && !hurt.Contains(ouch)) {
                hurt.Add(ouch);
                ouch.TakeDamage(attackDamage);
            }
        }

        // The cooldown restarts even when the sphere hit nothing.
        attackCooldown = attackTime;
    }
#endregion

    public void ShutDown() {
        navAgent.isStopped = true;
        awoken = false;

        //Return the paper to the world.
        if (currentScroll != null) {
            currentScroll.transform.SetParent(null);
            // Placed one unit ahead, the same spot PutDown uses for items.
            currentScroll.transform.position = transform.position + transform.forward;

            foreach (Collider c in currentScroll.GetComponentsInChildren<Collider>()) {
                c.enabled = true;
            }

            currentScroll = null;

            aud.PlayOneShot(spitOutPaper);
        }
    }

    public void StartUp() {
        navAgent.enabled=true;
        navAgent.isStopped = false;
        // Setting the destination to the current position keeps the agent from resuming an earlier
        // path.
        navAgent.destination = transform.position;
        // Woken first, so that a script that fails to load leaves it asleep.
        awoken = true;
        if (currentScroll != null) {
            script = currentScroll.GetComponent<ReadableThing>().script;
            // The engine is restarted before RebootScripts executes the scroll's script.
            testScript._instance.restartScriptEngine();
            RebootScripts();

        } else {
            script = string.Empty;
        }
    }


    #region FeedMaPaper

    public void FeedScroll(ReadableThing rt) {
        if (currentScroll == null) {
            currentScroll = rt.gameObject;
            currentScroll.transform.SetParent(scrollMouthSpot);
            // Only rotation is set here; eatScrollAnim sets the position each frame.
            currentScroll.transform.localRotation = Quaternion.identity;
            nomTimer = 1.5f;

            foreach (Collider c in currentScroll.GetComponentsInChildren<Collider>()) {
                c.enabled = false;
            }

            aud.PlayOneShot(readInPaper);
        }
    }

    /// <summary>
    /// A value at or below zero means no feeding animation is running.
    /// </summary>
    float nomTimer = -1.0f;

    void eatScrollAnim() {
        nomTimer-=Time.deltaTime;

        // Lerp clamps t to 0..1, so for the first 0.5 s (t from 1.5 to 1) the scroll sits 0.5
        // ahead of the mouth spot, then slides back; at nomTimer 0.25 it is 0.125 ahead.
        currentScroll.transform.position = Vector3.Lerp(scrollMouthSpot.transform.position, scrollMouthSpot.transform.position + scrollMouthSpot.transform.forward * 0.5f, nomTimer);
        if (nomTimer <= 0) {
            // Runs only once per feed, because nomTimer ends at or below zero and Update calls
            // this method only while it is above zero.
            StartUp();
        }
    }

#endregion
}
