/*
 * Drives a boss fight from a single countdown, actionTimer, in Update. As the timer nears zero an
 * attack is chosen from hp and progress counters and its animation starts. When the timer drops
 * below zero that attack's effects are applied and the timer is reloaded. Above 200 hp the boss
 * alternates hammer bursts with three pillar attacks unlocked at 450, 400 and 350 hp. Below 200 hp
 * it breaks the floor in two stages and then stays wounded. Peers change state through the health,
 * activation and reset RPCs, and setting dying plays the death sequence.
 */
using UnityEngine;

public class Hellsmithcontroller : MonoBehaviour 
{
    public bool active;
    public float hp;
    public GameObject burst;
    /// <summary>
    /// Seconds until the chosen action resolves; reloaded to 7 by most actions, or 5 after the
    /// second floor break.
    /// </summary>
    public float actionTimer;
    public bool useHammer;
    /// <summary>
    /// How many pillar pairs have been knocked down, from 0 to 3; each value unlocks the next pair.
    /// </summary>
    public int pillarcounter;
    /// <summary>
    /// Floor stage below 200 hp: 0 and 1 lead to breaking actions 4 and 5, and 2 leads to the
    /// wounded loop.
    /// </summary>
    public int breakingfloor;
    public GameObject pillarexplosion;
    /// <summary>
    /// Stops the above-200 selection from repeating in the same countdown; it is cleared when the
    /// timer expires.
    /// </summary>
    public bool animationPlayed;
    public bool dying;
    /// <summary>
    /// The action resolved at timeout: 0 is the hammer, 1 to 3 are pillar pairs, 4 and 5 are floor
    /// breaks, 6 is wounded.
    /// </summary>
    public int actionId;
    public Connecter connecter;

	// Use this for initialization
	void Start () 
    {
        hp = 500;
        connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}

    [RPC]
    public void updateHealth(int amount)
    {
        // Adds the amount as given, so damage must arrive as a negative number.
        hp += amount;
    }

    [RPC]
    public void setActive(bool a)
    {
        active = a;
    }

    [RPC]
    public void reset()
    {
        // Restores health and both progress counters; timer, action and the moved scene objects
        // are left as they are.
        hp = 500;
        pillarcounter = 0;
        breakingfloor = 0;
    }

	// Update is called once per frame
	void Update () 
    {
        if (dying)
        {
            // Setting the timer to 66 delays the next action choice by about 61.5 seconds, since
            // selection starts below 4.5.
            gameObject.GetComponent<Animation>().CrossFade("smith_death", 0.2f);
            actionTimer = 66;
            dying = false;
            GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
            GameObject.Find("hellsmithfloorbreakingsound").GetComponent<AudioSource>().Play();
            GameObject.Find("hellsmithdeathburst").GetComponent<ParticleSystem>().Play();
            GameObject gmusic = GameObject.Find("Musiccontroller");
            // Switches music back from the boss track to the general music.
            gmusic.GetComponent<AudioSource>().Play();
            gmusic = GameObject.Find("Hellsmithmusic");
            gmusic.GetComponent<AudioSource>().Stop();
        }
        // The low-health choice does not set animationPlayed, so it is made again each frame until
        // the timer expires.
        if (actionTimer < 4.5f && !animationPlayed)
        {
            if (hp < 200 && breakingfloor == 0)
            {
                gameObject.GetComponent<Animation>().CrossFade("smith_hitground", 0.2f);
                actionId = 4;
             }
                else if (hp < 200 && breakingfloor == 1)
            {
                gameObject.GetComponent<Animation>().CrossFade("smith_hitground", 0.2f);
                actionId = 5;
            }
            else if (hp < 200 && breakingfloor == 2)
            {
                actionId = 6;
                gameObject.GetComponent<Animation>().CrossFade("smith_wounded", 0.2f);
            }
        }

        if (actionTimer < 1.4f && !animationPlayed && hp >= 200)
        {
            animationPlayed = true;
            // For example, at 420 hp with pillarcounter 0 action 1 is chosen. On the next cycle
            // pillarcounter is 1 but 420 is not below 400, so the hammer is used.
            if (hp < 450 && pillarcounter == 0)
            {
                gameObject.GetComponent<Animation>().CrossFade("smith_hitpillar", 0.2f);
                actionId = 1;
            }
             else if (hp < 400 && pillarcounter == 1)
            {
                gameObject.GetComponent<Animation>().CrossFade("smith_hitpillar", 0.2f);
                actionId = 2;
            }
            else if (hp < 350 && pillarcounter == 2)
            {
                gameObject.GetComponent<Animation>().CrossFade("smith_hitpillar", 0.2f);
                actionId = 3;
            }
            else
            {
                actionId = 0;
                gameObject.GetComponent<Animation>().CrossFade("smith_usehammer", 0.2f);
            }
        }

        // Counting stops at -3, so an expiry that does not reload the timer leaves it there.
        if (actionTimer > -3)
        {
            actionTimer -= 1 * Time.deltaTime;
            if (actionTimer < 0)
            {
                animationPlayed = false;
                // Wounded keeps its animation and only restarts the countdown; every other action
                // returns to idle first.
                if (actionId == 6)
                {
                    actionTimer = 7;
                }
                else
                {
                    gameObject.GetComponent<Animation>().CrossFade("smith_idle", 0.2f);
                }

                // The hp check keeps a hammer choice made before health fell below 200 from
                // firing.
                if (actionId == 0 && hp >= 200)
                {
                    actionTimer = 7;
                    GetComponent<AudioSource>().Play();
                    burst.GetComponent<ParticleSystem>().Play();
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject player in players)
                    {
                        Player playersc = (Player)player.GetComponent(typeof(Player));
                        // Only living players in boss fight 1 are hit, each taking spell 5 and 10
                        // damage sent to all peers.
                        if (playersc.inBattle && playersc.inBossFight && !playersc.deadInBattle && playersc.battleID == 1)
                        {
                            connecter.spellCtrl.instantSpell(5, player.transform.position, new Vector3(0, 0, 0), null);
                            player.GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -10);
                        }
                    }
                }
                if (actionId == 4)
                {
                    GameObject.Find("hellsmithfloorbreakingsound").GetComponent<AudioSource>().Play();
                    breakingfloor = 1;
                    actionTimer = 7;
                    GameObject[] pillars = GameObject.FindGameObjectsWithTag("Breakingfloor");
                    GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
                    foreach (GameObject pillar in pillars)
                    {
                        Instantiate(pillarexplosion, pillar.transform.position, Quaternion.identity);
                        // The first break lowers each breaking floor piece by 2 units.
                        pillar.transform.position -= new Vector3(0, 2, 0);
                    }
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject player in players)
                    {
                        Player playersc = (Player)player.GetComponent(typeof(Player));
                        if (playersc.inBattle && playersc.battleID == 1)
                        {
                            // Players in battle 1 are lifted 10 units, apparently to keep them
                            // above the lowered floor.
                            playersc.gameObject.transform.position += new Vector3(0, 10, 0);
                        }
                    }
                }
                else if (actionId == 5)
                {
                    GameObject.Find("hellsmithfloorbreakingsound").GetComponent<AudioSource>().Play();
                    breakingfloor = 2;
                    actionTimer = 5;
                    GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
                    GameObject[] lavabursts = GameObject.FindGameObjectsWithTag("Hellsmithlavaburst");
                    foreach (GameObject lavaburst in lavabursts)
                    {
                        lavaburst.GetComponent<ParticleSystem>().Play();
                    }

                    GameObject[] pillars = GameObject.FindGameObjectsWithTag("Breakingfloor");
                    foreach (GameObject pillar in pillars)
                    {
                        Instantiate(pillarexplosion, pillar.transform.position, Quaternion.identity);
                        // With the collider off and the rigidbody non-kinematic with gravity, each
                        // floor piece falls away.
                        pillar.GetComponent<Collider>().enabled = false;
                        pillar.GetComponent<Rigidbody>().isKinematic = false;
                        pillar.GetComponent<Rigidbody>().useGravity = true;
                    }
                }
                else if (actionId == 1)
                {
                    // Pushes the two pillars of this pair in opposite X directions with 500 units
                    // of force.
                    GameObject.Find("firesmithpillar1").transform.GetComponent<Rigidbody>().AddForce(Vector3.right * 500);
                    GameObject.Find("firesmithpillar2").transform.GetComponent<Rigidbody>().AddForce(Vector3.left * 500);
                    Loopingaction lp = (Loopingaction)GameObject.Find("firesmithpillar1").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    // Hands each pillar to Loopingaction with a 2.5 second timer.
                    lp.pillarTimer = 2.5f;
                    lp = (Loopingaction)GameObject.Find("firesmithpillar2").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    lp.pillarTimer = 2.5f;
                    GameObject.Find("pillarexplosion1").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("pillarexplosion2").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("firesmithpillar1").GetComponent<AudioSource>().Play();
                    GameObject.Find("firesmithpillar2").GetComponent<AudioSource>().Play();
                    GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
                    // Advancing the counter unlocks the next pair, which needs lower health: 400
                    // for pair two and 350 for pair three.
                    pillarcounter = 1;
                    actionTimer = 7;
                    Debug.Log("ad force :D");
                }
                else if (actionId == 2)
                {
                    GameObject.Find("firesmithpillar3").transform.GetComponent<Rigidbody>().AddForce(Vector3.right * 500);
                    GameObject.Find("firesmithpillar4").transform.GetComponent<Rigidbody>().AddForce(Vector3.left * 500);
                    Loopingaction lp = (Loopingaction)GameObject.Find("firesmithpillar3").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    lp.pillarTimer = 2.5f;
                    lp = (Loopingaction)GameObject.Find("firesmithpillar4").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    lp.pillarTimer = 2.5f;
                    GameObject.Find("pillarexplosion3").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("pillarexplosion4").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("firesmithpillar3").GetComponent<AudioSource>().Play();
                    GameObject.Find("firesmithpillar4").GetComponent<AudioSource>().Play();
                    GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
                    pillarcounter = 2;
                    actionTimer = 7;
                }
                else if (actionId == 3)
                {
                    GameObject.Find("firesmithpillar5").transform.GetComponent<Rigidbody>().AddForce(Vector3.right * 500);
                    GameObject.Find("firesmithpillar6").transform.GetComponent<Rigidbody>().AddForce(Vector3.left * 500);
                    Loopingaction lp = (Loopingaction)GameObject.Find("firesmithpillar5").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    lp.pillarTimer = 2.5f;
                    lp = (Loopingaction)GameObject.Find("firesmithpillar6").GetComponent(typeof(Loopingaction));
                    lp.active = true;
                    lp.pillarTimer = 2.5f;
                    GameObject.Find("pillarexplosion5").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("pillarexplosion6").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("firesmithpillar5").GetComponent<AudioSource>().Play();
                    GameObject.Find("firesmithpillar6").GetComponent<AudioSource>().Play();
                    GameObject.Find("hellsmithdidadude").GetComponent<AudioSource>().Play();
                    pillarcounter = 3;
                    actionTimer = 7;
                }
            }
        }
	}
}
