/*
 * Plays a scripted duel cutscene between two figures, pl1 and pl2, using one camera, spawned
 * effects and animation cross-fades, and hands the view to the network manager's menu camera.
 * Start looks up the scene objects by name and sets the starting values. Update runs a state
 * machine keyed on the integer stage: each block checks stage and usually timer, acts, then
 * advances stage, often resetting timer to 20 so the next wait is measured from that base. pl1move
 * is reused from stage to stage as a walk offset, a yaw angle, a run distance and a progress
 * counter. The whole sequence sits behind introactive, which that same block clears before
 * anything else.
 */
using UnityEngine;

public class introcontroller : MonoBehaviour {
	public float timer;
	public Vector3 startPos;
	public GameObject introcamera;
	/// <summary>
	/// Easing term added to the fixed -0.03 camera step: at 0.03 the pan is stopped, at 0 it moves
	/// at full speed.
	/// </summary>
	public float slower;
	/// <summary>
	/// Blocks are ordered by stage, so one frame can pass through several stages; for example,
	/// stage 4 sets 5 and the stage 5 block then runs in that same frame.
	/// </summary>
	public int stage;
	public GameObject fireburst;
	public GameObject smokebomb;
	public GameObject shield;
	public GameObject teleport;
	public GameObject pl1;
	public GameObject pl2;
	public float pl1move;
	public float cameramove;
	/// <summary>
	/// One-shot guard, reused for the shield in stage 8 and for the projectile spawn in stage 19.
	/// </summary>
	public bool summonedshield;
	public GameObject shieldbreakexplosion;
	public GameObject shieldobj;
	public GameObject endprojectile;
	/// <summary>
	/// Live projectile moved every frame in stage 19 and destroyed on impact.
	/// </summary>
	public GameObject endp;
	/// <summary>
	/// Hidden on impact in stage 19, while afterbreaking is shown in their place.
	/// </summary>
	public GameObject[] breakingwalls;
	public GameObject afterbreaking;
	/// <summary>
	/// Particle system that flashes when pl1 casts; Start does not set it, so it needs a value
	/// before the casting stages reach it.
	/// </summary>
	public GameObject pl1cast;
	public Connecter connecter;
	public GameObject pl2cast;
	public bool introactive;
	void Start () {
		// GameObject.Find returns null when no object has that name, and GetComponent on null then
		// throws, so all four named objects must be in the scene.
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		introcamera = GameObject.Find("introcamera");
		pl1 = GameObject.Find("introplayer");
		pl2 = GameObject.Find("introplayer2");

		startPos = new Vector3(47.0f,8,42);
		slower = 0.03f;
		timer = 5.0f;
		// Doubles the speed of pl1's run clip, which the running stages 8 and 15 use.
		pl1.GetComponent<Animation>().GetComponent<Animation>()["mp_run"].speed = 2.0f;
		// The opening walk stops once this drops below -6.3, which is about 1.8 units at 1.03 per
		// second, or roughly 1.75 seconds.
		pl1move = -4.5f;
		introactive = true;
	}
	
	void Update () {
		if (introactive) {
			// Clearing the flag first and then switching to the menu camera hands the view over.
			introactive = false;
			introcamera.GetComponent<Camera>().enabled=false;
			introcamera.SetActive(false);
			connecter.networkManager.intro = false;
			connecter.networkManager.menucamera.GetComponent<Camera>().enabled = true;
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)){
				introactive = false;
				introcamera.GetComponent<Camera>().enabled=false;
				connecter.networkManager.intro = false;
				connecter.networkManager.menucamera.GetComponent<Camera>().enabled = true;
			}
			timer += 0*Time.deltaTime;
			if (stage < 155) {
				// Idle is queued every frame as a default; later CrossFade calls in the same frame
				// take over from it.
				pl1.GetComponent<Animation> ().CrossFade ("mp_idlecombat", 0.2f);
				if (timer > 7 && pl1move > -6.3f && stage < 3) {
					pl1move -= 1.03f * Time.deltaTime;
					pl1.transform.position += new Vector3(-1.03f * Time.deltaTime, 0, 0);
					pl1.GetComponent<Animation> ().CrossFade ("mp_introwalk", 0.2f);
				}
				if(timer>12.3f && stage<3){
					pl1.GetComponent<Animation> ().CrossFade ("mp_introtakealook", 0.2f);
				}
				// Requiring stage 2 means both of pl2's casts have fired; pl1move is set to 285
				// here so it can serve as a yaw in degrees for stage 3.
				if (timer > 16.5f && stage == 2) {
					stage = 3;
					pl1move = 285;
				}
				if(timer>5 && cameramove > -8){
					// Worked example: slower starts at 0.03, so the first step is 0; while
					// cameramove is above -1, slower drops by 0.0005 per frame, giving steps of
					// -0.0005, -0.001 and so on up to -0.03. Past -7 it climbs back, which eases
					// the pan out before it stops at -8.
					if(cameramove < -7.0f && slower < 0.03f){
						slower+=0.0005f;
					}
					if(timer>5 && cameramove > -1.0f && slower>0){
						slower-=0.0005f;
					}
					cameramove += -0.03f+slower;
					introcamera.transform.position += new Vector3(-0.03f+slower, 0, 0);
					if(stage==0){
						pl2.GetComponent<Animation> ().CrossFade ("mp_idlecombat", 0.2f);
					}
					if(timer>15.5f && stage == 0){
						stage=1;
						pl2cast.GetComponent<ParticleSystem>().Play();
						// Instantiating a component clones its whole GameObject, so this spawns a
						// copy of this object's light as a flash at the cast point.
						Instantiate(GetComponent<Light>(), pl2cast.transform.position, Quaternion.identity);
						pl2.GetComponent<Animation> ().CrossFade ("mp_castspell", 0.2f);
						Instantiate(fireburst, new Vector3(37.14f,6.83f,48.92f), Quaternion.identity);
						Instantiate(GetComponent<Light>(), new Vector3(37.14f,6.83f,48.92f), Quaternion.identity);
					}
					if(timer>16.3f && stage == 1){
						stage=2;
						pl2.GetComponent<Animation> ().CrossFade ("mp_castspell2", 0.2f);
						Instantiate(fireburst, new Vector3(36.14f,5.33f,48.92f), Quaternion.identity);
						Instantiate(GetComponent<Light>(), new Vector3(36.14f,5.33f,48.92f), Quaternion.identity);
						pl2cast.GetComponent<ParticleSystem>().Play();
						Instantiate(GetComponent<Light>(), pl2cast.transform.position, Quaternion.identity);
					}

				}
				// pl1 turns from 285 to 195 degrees at 200 degrees per second, which takes about
				// 0.45 seconds, and then stage 4 begins.
				if(stage==3 && pl1move > 195){
					pl1move -= 200*Time.deltaTime;
					pl1.transform.rotation = Quaternion.Euler(new Vector3(0,pl1move,0));
					if(pl1move<195){
						stage=4;
					}
				}
				// One-frame stage: cuts the camera to pl2, replays a cast and resets timer to 20
				// so stage 5 waits for timer to pass 21.
				if(stage == 4){
					stage = 5;
					introcamera.transform.position = pl2.transform.position + new Vector3(-2,3,2);
					introcamera.transform.LookAt(pl2.transform.position + new Vector3(0,2,0));
					Instantiate(fireburst, new Vector3(36.14f,5.33f,48.92f), Quaternion.identity);
					Instantiate(GetComponent<Light>(), new Vector3(36.14f,5.33f,48.92f), Quaternion.identity);
					pl2cast.GetComponent<ParticleSystem>().Play();
					Instantiate(GetComponent<Light>(), pl2cast.transform.position, Quaternion.identity);
					timer = 20;
				}
				if(stage == 5){
					pl2.GetComponent<Animation> ().CrossFade ("mp_castspell2", 0.2f);
					if(timer>21){
						stage=6;
					}
				}
				if(stage == 6){
					// The camera tracks pl1 every frame, so it stays behind pl1 over its shoulder
					// during the cast wait.
					introcamera.transform.position = pl1.transform.position + new Vector3(0,3,-4);
					introcamera.transform.LookAt(pl1.transform.position + new Vector3(0,2,0));
					if(timer>22){
						pl1.GetComponent<Animation> ().CrossFade ("mp_castspell2", 0.2f);
						if(timer>22.5f){
							pl1cast.GetComponent<ParticleSystem>().Play();
							Instantiate(GetComponent<Light>(), pl1cast.transform.position, Quaternion.identity);
							Instantiate(smokebomb, pl1.transform.position + new Vector3(-3,1,0), Quaternion.identity);
							Instantiate(smokebomb, pl1.transform.position + new Vector3(-9,1,0), Quaternion.identity);
							stage=7;
							timer = 20;
						}
					}
				}
				if(stage == 7 && timer>21){
					pl1move = 0;
					stage=8;
				}
				// pl1move grows at the same 3.2 units per second as the x movement, so it counts
				// the distance pl1 has run.
				if(stage == 8){
					introcamera.transform.position = pl1.transform.position + new Vector3(0,3,-4);
					introcamera.transform.LookAt(pl2.transform.position + new Vector3(0,2,0));
					pl1move += 3.2f*Time.deltaTime;
					pl1.transform.rotation = Quaternion.Euler(new Vector3(0,285,0));
					pl1.GetComponent<Animation> ().CrossFade ("mp_run", 0.2f);
					pl1.transform.position += new Vector3(-3.2f * Time.deltaTime, 0, 0);
					// With the flag, the 6 to 7 window fires only once, even though it spans
					// several frames.
					if(pl1move > 6 && pl1move < 7 && !summonedshield){
						summonedshield = true;
						pl2cast.GetComponent<ParticleSystem>().Play();
						Instantiate(GetComponent<Light>(), pl2cast.transform.position, Quaternion.identity);
						pl2.GetComponent<Animation> ().CrossFade ("mp_castspell", 0.2f);
						pl2.transform.rotation = Quaternion.Euler(new Vector3(0,205,0));
						Instantiate(fireburst, pl1.transform.position + new Vector3(1,0,1), Quaternion.Euler(new Vector3(0,375,0)));
						Instantiate(GetComponent<Light>(), pl1.transform.position + new Vector3(1,0,1), Quaternion.Euler(new Vector3(0,375,0)));
					}
					// The shield spawns once: after the flag is cleared, pl1move is already past
					// 7, so neither branch fires again.
					if(pl1move > 8 && summonedshield){
						pl2cast.GetComponent<ParticleSystem>().Play();
						Instantiate(GetComponent<Light>(), pl2cast.transform.position, Quaternion.identity);
						shieldobj = (GameObject)Instantiate(shield, pl2.transform.position + new Vector3(-1,1.5f,-1), Quaternion.Euler(new Vector3(0,375,90)));
						Instantiate(GetComponent<Light>(), pl2.transform.position + new Vector3(-1,1.5f,-1), Quaternion.Euler(new Vector3(0,375,90)));
						summonedshield = false;
					}
					// After 12 units of running, pl1 turns to face pl2 and timer is reset for the
					// half-second wait in stage 9.
					if(pl1move > 12){
						stage=9;
						pl1.transform.rotation = Quaternion.Euler(new Vector3(0,375,0));
						timer = 20;
					}
				}
				// shieldobj must still hold the shield spawned in stage 8, because it is read here
				// and then destroyed.
				if(stage==9 && timer>20.5f){
					stage = 10;
					timer = 20;
					pl1cast.GetComponent<ParticleSystem>().Play();
					Instantiate(GetComponent<Light>(), pl1cast.transform.position, Quaternion.identity);
					// Moving pl2's clip to 2.2 seconds makes the stage 10 cross-fade start
					// mid-clip.
					pl2.GetComponent<Animation>()["mp_introtakealook"].time = 2.2f;
					Instantiate(fireburst, shieldobj.transform.position, Quaternion.identity);
					Instantiate(GetComponent<Light>(), shieldobj.transform.position, Quaternion.identity);
					Instantiate(fireburst, shieldobj.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
					Instantiate(shieldbreakexplosion, shieldobj.transform.position, Quaternion.identity);
					Destroy(shieldobj);
				}
				if(stage==10){
					pl1.GetComponent<Animation> ().CrossFade ("mp_castspell", 0.2f);
					pl2.GetComponent<Animation> ().CrossFade ("mp_introtakealook", 0.2f);
					if(timer>21){
						stage=11;
					}
				}
				if(stage==11){
					pl1cast.GetComponent<ParticleSystem>().Play();
					Instantiate(GetComponent<Light>(), pl1cast.transform.position, Quaternion.identity);
					// Teleport effects appear at the departure point, pl1 shifts by (-3, 0, 10),
					// and the same effects then appear at the arrival point.
					Instantiate(teleport, pl1.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
					Instantiate(GetComponent<Light>(), pl1.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
					pl1.transform.rotation = Quaternion.Euler(new Vector3(0,465,0));
					pl1.transform.position += new Vector3(-3,0,10);
					Instantiate(teleport, pl1.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
					Instantiate(GetComponent<Light>(), pl1.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
					stage=12;
					timer = 20;
				}
				if(stage==12){
					if(timer>20.5f){
						stage=13;
						timer = 20;
						pl1cast.GetComponent<ParticleSystem>().Play();
						Instantiate(GetComponent<Light>(), pl1cast.transform.position, Quaternion.identity);
						Instantiate(fireburst, pl2.transform.position + new Vector3(0,2,0), Quaternion.identity);
						Instantiate(GetComponent<Light>(), pl2.transform.position + new Vector3(0,2,0), Quaternion.identity);
						Instantiate(fireburst, pl2.transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
						// The camera cuts to beside pl2, facing pl1, for the killing blow.
						introcamera.transform.position = pl2.transform.position + new Vector3(4,0.5f,2);
						introcamera.transform.LookAt(pl1.transform.position + new Vector3(0,2,0));
					}
					pl1.GetComponent<Animation> ().CrossFade ("mp_castspell", 0.2f);
				}
				if(stage==13){
					if(timer>21){
						stage=14;
						timer = 20;
					}
					pl1.GetComponent<Animation> ().CrossFade ("mp_castspell", 0.2f);
					pl2.GetComponent<Animation> ().CrossFade ("mp_death", 0.2f);
				}
				if(stage==14){
					if(timer > 23){
						pl1move=0;
						stage = 15;
					}
					pl2.GetComponent<Animation> ().CrossFade ("mp_death", 0.2f);
					// Setting the time to 0.9 and the speed to 0 holds pl2 in a fixed death pose.
					pl2.GetComponent<Animation>()["mp_death"].time = 0.9f;
					pl2.GetComponent<Animation>()["mp_death"].speed = 0;
				}
				if(stage==15){
					if(pl1move<21){
						// The camera rises and pulls back as pl1move grows: at 0 the offset is (4,
						// 0.5, 2), and at 21 it is (4, 4.7, -19).
						introcamera.transform.position = pl2.transform.position + new Vector3(4,0.5f+pl1move/5,2-pl1move);
						introcamera.transform.LookAt(pl1.transform.position + new Vector3(0,2,0));
						pl1move += 4.2f*Time.deltaTime;
						pl1.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
						pl1.GetComponent<Animation> ().CrossFade ("mp_run", 0.2f);
						// pl1move grows at 4.2 per second, matching pl1's z speed, so it counts
						// the distance pl1 has walked away.
						pl1.transform.position += new Vector3(1.1f* Time.deltaTime, 0, -4.2f*Time.deltaTime);
					}
					else{
						pl1.transform.rotation = Quaternion.Euler(new Vector3(0,360,0));
						stage = 16;
						timer = 20;
						// pl1move takes the camera's yaw in degrees here and is then fed to Euler
						// angles below.
						pl1move = introcamera.transform.eulerAngles.y;
					}
				}
				// Between timer values 22 and 25, the camera yaws slowly at 0.5 degrees per second
				// from the angle captured in stage 15.
				if(stage==16 && timer > 22){
					if(timer>25){
						stage=17;
						timer = 20;
					}
					pl1move += 0.5f*Time.deltaTime;
					introcamera.transform.rotation = Quaternion.Euler(new Vector3(introcamera.transform.eulerAngles.x,pl1move,introcamera.transform.eulerAngles.z));
				}
				if(stage==17 && timer>22){
					stage = 18;
					timer = 20;
					pl1move = introcamera.transform.eulerAngles.y-20;
					introcamera.transform.LookAt(pl1.transform.position + new Vector3(0,2.5f,0));
					introcamera.transform.position += new Vector3(-2,-2,1);
				}
				if(stage == 18 && timer > 22){
								if(timer>25){
										stage=19;
										timer = 20;
									pl1move = 0;
									summonedshield = false;
									}
								pl1move += 0.5f*Time.deltaTime;
								// Aims at the point where the stage 19 projectile spawns, so the
								// shot is framed before it appears.
								introcamera.transform.LookAt(new Vector3(28,18,76));
				}
				if(stage==19){
					pl1move += 7.5f*Time.deltaTime;
					if(!summonedshield){
						summonedshield = true;
						endp = (GameObject)Instantiate(endprojectile, new Vector3(28,18,76), Quaternion.identity);
					}
					// The projectile travels 27 units per second in z and falls 7 per second in y:
					// the 42 units from z 76 down to 34 take about 1.56 seconds, and it drops
					// about 10.9 units on the way.
					endp.transform.position += new Vector3(0,-7*Time.deltaTime,-27*Time.deltaTime);
					introcamera.transform.LookAt(endp.transform.position);
					// Impact: a burst of smoke and fire, the walls swap for their broken version,
					// and the projectile is destroyed.
					if(endp.transform.position.z < 34){
						Instantiate(smokebomb, endp.transform.position + new Vector3(0,0,4), Quaternion.identity);
						Instantiate(smokebomb, endp.transform.position + new Vector3(0,0,6), Quaternion.identity);
						Instantiate(smokebomb, endp.transform.position + new Vector3(2,0,6), Quaternion.identity);
						Instantiate(smokebomb, endp.transform.position + new Vector3(2,0,3), Quaternion.identity);
						Instantiate(fireburst, endp.transform.position + new Vector3(0,0,4), Quaternion.identity);
						Instantiate(fireburst, endp.transform.position + new Vector3(0,0,3), Quaternion.identity);
						Instantiate(fireburst, endp.transform.position + new Vector3(1,-1,3), Quaternion.identity);
						foreach(GameObject a in breakingwalls){
							a.SetActive(false);
						}
						Destroy(endp);
						stage = 20;
						afterbreaking.SetActive(true);
						pl1.transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
					}
				}
				if(stage==20){
					// Stage 20 has no exit: pl1 stays frozen in the death pose, and intro stays
					// false.
					pl1.GetComponent<Animation> ().CrossFade ("mp_death", 0.2f);
					pl1.GetComponent<Animation>()["mp_death"].time = 0.9f;
					pl1.GetComponent<Animation>()["mp_death"].speed = 0;
					connecter.networkManager.intro = false;
				}
		}
	}
	}
}
