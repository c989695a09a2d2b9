/*
 * Drives one bowling ball in a versus match, either from the player's drag and tilt input or from
 * a simple AI, inside FixedUpdate. InitBowl must run before the first fixed step, because it
 * fetches the rigidbody, camera and shadow that every later step uses. The AI shuffles sideways a
 * random number of times, winds up, waits, then rolls toward a standing pin. The player drags up
 * to throw and steers by axis or tilt. Once the ball passes GlobalVariable.bowlOutAreaDistance,
 * the next step despawns ball and shadow and fires BowlOutArea.
 */
using UnityEngine;
using DG.Tweening;

public class VSPlayerBallController : MonoBehaviour {
	public Transform ballTrans;
	[SerializeField]
	private float ballRadius;

	/// <summary>
	/// InitBowl resets this to 4.5. It grows by acceleration while rolling and is forced to 10 from
	/// z 6.5 on.
	/// </summary>
	private float speed = 4.5f;//球体初始化速度
	/// <summary>
	/// Units per second squared, so after 2 s of rolling speed is 4.5 + 0.5 * 2 = 5.5.
	/// </summary>
	private float acceleration = 0.5f;//加速度

	private Rigidbody ballRigidbody;
	/// <summary>
	/// Scaled each step by deltaTime, speed and 2.8. With a 0.02 s step at speed 4.5 that gives 100
	/// * 0.02 * 4.5 * 2.8 = 25.2 degrees about x.
	/// </summary>
	private Vector3 eulerAngleVelocity = new Vector3(100,0,0);

	private Vector3 ballPushOrigin;
	private Vector3 ballPushDir;
	private Vector3 startVector;
	private float ballVelocity;
	private Transform mainCamera;

	private bool isPlaySound = false;//是否播放了撞保龄球的声音
	/// <summary>
	/// Static, so every instance shares it, and InitBowl on either side resets it.
	/// </summary>
	private static bool pushed = false;//判断是否已投球
	private Transform ballShadow;

	private bool isController = false;
	private bool isOutArea = false;//判断ball是否离开倒计区
	/// <summary>
	/// Sideways moves the AI still has to make; InitBowl draws it with the integer Random.Range(0,
	/// 4), giving 0 to 3.
	/// </summary>
	private int aiMoveTime = 0;
	private float aiShootTime = 0.5f;
	private float aiBallRunTime = 0.05f;

	private float[] aiPosition = {-0.2f, -0.1f, 0.0f, 0.1f, 0.2f};
	/// <summary>
	/// Counts down to the next AI move, then becomes that move's tween duration, redrawn between
	/// 0.5 and 1 s.
	/// </summary>
	private float moveTime = 2f;
	private float tempx = -0.1f;

	private bool isAiShoot = false;
	private int aiUnDownBottleCount = 0;
	private int unDownBottleNumber = 0;
	/// <summary>
	/// Ten x coordinates laid out in rows of one, two, three and four, indexed by the pin number
	/// GetUnDownBottle returns.
	/// </summary>
	private float[] bottlePositionX = {0.0f, -0.125f, 0.125f, -0.25f, 0.0f, 0.25f, -0.375f, -0.125f, 0.125f, 0.375f};





	void Start () {
	}

	void Update () {
		// The press is taken here too, as a frame can pass without a fixed step to see it.
		if (Input.GetMouseButtonDown(0)) {
			startVector = Input.mousePosition;
		}
	}
	/// <summary>
	/// 初始化bowl，开始下一局
	/// </summary>
	/// <param name="isController">玩家</param>
	/// <param name="bottleManage">玩家的保龄球管理</param>
	public void InitBowl(bool isController,VSPlayerBowlManage bottleManage){
		// Call this before each throw. It rebinds the rigidbody, camera and shadow and clears the
		// per-throw flags.
		this.isController = isController;
		ballTrans = transform;
		ballShadow = GlobalVariable.gamePool.Spawn ("BallShadow",new Vector3 (0f, 0.1f, ballTrans.position.z),Quaternion.identity);
		mainCamera = Camera.main.transform;
		ballRigidbody = GetComponent<Rigidbody> ();
		// Kinematic, so physics leaves the ball alone until the throw releases it.
		ballRigidbody.isKinematic = true;

		speed = 4.5f;
		// Restores the step the AI roll shrinks to 0.005 once the ball passes z 7.
		Time.fixedDeltaTime = 0.02f;

		isOutArea = false;//重置必须参数
		pushed = false;
		isPlaySound = false;
		if (!isController) {//初始化Ai输球参数
			isAiShoot = false;
			aiMoveTime = UnityEngine.Random.Range(0, 4);
			aiBallRunTime = 0.05f;
			aiShootTime = 0.5f;			
			unDownBottleNumber = 0;

			aiUnDownBottleCount = bottleManage.GetUnDownBottleNumber ();
			// A pin target is chosen only when the count is below ten; otherwise the AI roll
			// steers into the band from -0.1 to 0.1.
			if (aiUnDownBottleCount < 10) {
				unDownBottleNumber = bottleManage.GetUnDownBottle ();
			}
		}
	}
	/**
	 *自动投球 
	 */
	public void AutoShoot(bool isAi){
		// The player branch repeats the release done in GetTouchInput. The AI branch skips the
		// wind-up and wait, but the roll still starts only after the remaining sideways moves.
		if (!isAi) {
			pushed = true;
			ballRigidbody.isKinematic = false;
			SoundManage.Instance.RollBall ();
			GameHelp.instance.StopHelpArmature ();
			GameHelp.instance.PlayPhoneArmature ();
			EventsManage.GetInstance ().TriggerEvent (EventsKey.ShopAnim, "0");
			ballShadow.GetComponent<MeshRenderer>().enabled = true;
		} else {
			isAiShoot = true;
			aiBallRunTime = 0.05f;
			EventsManage.GetInstance ().TriggerEvent (EventsKey.ShopAnim, "1");

		}
	}
	//获取保龄球手指按下抬起对应的位置
	private void FixedUpdate() {

		if (!isController) {//机器人
			if (!isOutArea) {
				if (aiMoveTime > 0) {
					// Inside FixedUpdate, Time.deltaTime returns the fixed step.
					moveTime -= Time.deltaTime;
					if (moveTime <= 0) {
						moveTime = UnityEngine.Random.Range(0.5f, 1f);
						// Only x is tweened; the shadow follows at ground height 0.0302, 0.12
						// ahead in z.
						Vector3 randomPosition = new Vector3 (aiPosition [UnityEngine.Random.Range(0, 5)], ballTrans.position.y, ballTrans.position.z);
						ballTrans.DOMoveX (randomPosition.x, moveTime);
						ballShadow.DOMove (new Vector3 (randomPosition.x, 0.0302f, ballTrans.position.z + 0.12f), moveTime);
						aiMoveTime--;
					}
				} else if (!isAiShoot) {//移动结束播放投掷动画
					// Wind-up: each step raises y and pulls z back by 161 * 0.0001 = 0.0161 until
					// y passes 0.45, then aiShootTime gives a 0.5 s pause.
					if (ballTrans.position.y <= 0.45f) {
						ballTrans.position = new Vector3 (ballTrans.position.x, ballTrans.position.y + Mathf.Abs (-161) * 0.0001f,
							ballTrans.position.z - Mathf.Abs (-161) * 0.0001f);
					} else {
						aiShootTime -= Time.deltaTime;
						if (aiShootTime < 0) {
							isAiShoot = true;
							EventsManage.GetInstance ().TriggerEvent (EventsKey.ShopAnim, "1");
						}
					}
				} else {//开始播放Ai的投掷特效
					// With 0.02 s steps, 0.05 falls to 0.03, 0.01 and -0.01, so the body turns
					// non-kinematic on the fourth step. It still moves by MovePosition before
					// then.
					if (aiBallRunTime > 0) {
						aiBallRunTime -= Time.deltaTime;
					} else if (aiBallRunTime < 0) {
						SoundManage.Instance.RollBall ();
						ballRigidbody.isKinematic = false;
						aiBallRunTime = 0;
					}
					speed += acceleration * Time.deltaTime;//加速度
					Quaternion rotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
					// At speed 4.5 and a 0.02 s step, x shifts 0.05 * 4.5 * 0.02 = 0.0045 per step
					// toward the pin, so it swings about the target rather than settling.
					if (aiUnDownBottleCount < 10) {
						// Steers toward the x of the standing pin picked in InitBowl;
						// unDownBottleNumber must be 0 to 9 to index bottlePositionX.
						if (ballTrans.position.x < bottlePositionX [unDownBottleNumber]) {
							tempx = 0.05f;
						} else if (ballTrans.position.x > bottlePositionX [unDownBottleNumber]) {
							tempx = -0.05f;
						} else {
							tempx = 0;
						}
						ballRigidbody.MovePosition (transform.position + new Vector3 (tempx, 0, 1) * speed * Time.deltaTime);
					} else {
						if (ballTrans.position.x < -0.1f) {
							tempx = 0.1f;
						} else if (ballTrans.position.x > 0.1f) {
							tempx = -0.1f;
						} else {
							tempx = 0;
						}
						ballRigidbody.MovePosition (transform.position + new Vector3 (tempx, 0, 1) * speed * Time.deltaTime);
					}
					ballRigidbody.MoveRotation(ballRigidbody.rotation * rotation);//旋转
					ballShadow.position = new Vector3(ballTrans.position.x, 0.0302f, transform.position.z + 0.12f);

					// Past z 7 the physics step drops to 0.005 and the camera snaps to the battle
					// view.
					if (ballTrans.position.z >= 7) {
						Time.fixedDeltaTime = 0.005f;
						mainCamera.position = GlobalVariable.cameraBattlePosition;
						mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
					} else {
						// Both Lerp ends are the same point, so the camera z simply tracks 1.3
						// behind the ball.
						mainCamera.position = Vector3.Lerp(new Vector3(mainCamera.position.x, mainCamera.position.y, ballTrans.position.z - 1.3f),
							new Vector3(mainCamera.position.x, mainCamera.position.y, ballTrans.position.z - 1.3f), Time.deltaTime * 30);
					}
					// Pins speed at 10, overriding the acceleration.
					if (ballTrans.position.z >= 6.5) {
						speed = 10;
					}
					if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance) {//保龄球离开倒计区
						isOutArea = true;
					}
				}
			} else {
				// Runs on the step after the ball leaves the area. Clearing the flag lets the
				// pooled object start fresh.
				GlobalVariable.gamePool.Despawn(transform);
				GlobalVariable.gamePool.Despawn(ballShadow);
				EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
				isOutArea = false;
			}
			return;
		}
		if (!isOutArea && !GlobalVariable.isGameOver) {
			if (!pushed) {
				// Presses in the bottom tenth of the screen are ignored; on a 1920-pixel-high
				// screen that is anything below 192.
				if (Input.mousePosition.y < Screen.height / 10f) {
					return;
				}
				// Two or more touches skip aiming.
				if (Input.touchCount < 2) {
					GetTouchInput();
				}

			} else {
				// The Horizontal axis wins, and accelerometer x is used only when the axis reads
				// exactly 0.
				float h = Input.GetAxis("Horizontal");
				float acceleratedSpeedX = 0.0f;
				acceleratedSpeedX = Input.acceleration.x;
				if (h == 0 && acceleratedSpeedX != 0) {
					h = acceleratedSpeedX;
				}
				speed += acceleration * Time.deltaTime;//加速度
				Quaternion rotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
				// With h = 1, speed 4.5 and a 0.02 s step, x moves 0.12 * 4.5 * 0.02 = 0.0108.
				ballRigidbody.MovePosition(transform.position + new Vector3(h * 0.12f, 0, 1) * speed * Time.deltaTime);
				ballRigidbody.MoveRotation(ballRigidbody.rotation * rotation);

				// Leads the ball by the same lateral step it is about to take.
				ballShadow.position = new Vector3(transform.position.x +  h * 0.12f * speed * Time.deltaTime, 0.0302f,transform.position.z + 0.12f);
				if (ballTrans.position.z >= 7) {
					GameHelp.instance.StopPhoneArmature ();
					mainCamera.position = GlobalVariable.cameraBattlePosition;
					mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
				} else {
					mainCamera.position = ballTrans.position + GlobalVariable.cameraFollowPosition;
				}
				if (ballTrans.position.z >= 6.5) {
					speed = 10;
				}
			}
			// Checked before the throw as well, so a ball already past the line is despawned.
			if (ballTrans.position.z >= GlobalVariable.bowlOutAreaDistance) {
				isOutArea = true;
			}
		} else {
			GlobalVariable.gamePool.Despawn(transform);
			GlobalVariable.gamePool.Despawn(ballShadow);
			EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
			isOutArea = false;
		}
	}

	void GetTouchInput() {
		if (Input.GetMouseButtonDown(0)) {//按下记录按下保龄球的位置
			startVector = Input.mousePosition;
			VSPlayerManage.Instance.ShowAndHideScore (false);
		} 
		if (Input.GetMouseButton(0)) {//按住判断并扔出保龄球
			// A throw needs an upward drag longer than minDragDistance scaled by scaleX.
			if(Input.mousePosition.y - startVector.y> GlobalVariable.minDragDistance * GlobalVariable.scaleX){
				pushed = true;
				ballRigidbody.isKinematic = false;
				SoundManage.Instance.RollBall ();
				GameHelp.instance.StopHelpArmature ();
				GameHelp.instance.PlayPhoneArmature ();
				EventsManage.GetInstance ().TriggerEvent (EventsKey.ShopAnim, "0");
				ballShadow.GetComponent<MeshRenderer>().enabled = true;
				// Projects the pointer pushed on by the drag vector at depth 1.4. Beyond ±0.3 it
				// clamps to ±0.3; inside that band it becomes 0.
				float aimX = Camera.main.ScreenToWorldPoint(Input.mousePosition + (Input.mousePosition - startVector)
					+ new Vector3(0, 0, 1.4f)).x;
				ballVelocity = aimX;
				VSPlayerManage.Instance.ShowAndHideScore (false);
				if (aimX > 0.3f) {
					ballVelocity = 0.3f;
				} else 	if (aimX < -0.3f) {
					ballVelocity = -0.3f;
				} else {
					ballVelocity = 0;
				}
			}
			// A downward drag lifts the ball and pulls it back by 0.0001 per pixel each step while
			// y stays at or below 0.45. For example, 100 pixels gives 0.01 per step.
			if(Input.mousePosition.y - startVector.y < 0){
				ballShadow.GetComponent<MeshRenderer>().enabled = false;
				if (ballTrans.position.y <= 0.45f) {
                    ballTrans.position = new Vector3(ballTrans.position.x, ballTrans.position.y + Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f,
                        ballTrans.position.z - Mathf.Abs(Input.mousePosition.y - startVector.y) * 0.0001f);
                }
			}
			// Below 650 * scaleY pixels, the ball's x follows the pointer mapped at depth 1.4.
			if (Input.mousePosition.y < 650 * GlobalVariable.scaleY) {
				ballTrans.position = new Vector3( Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,1.4f)).x,
					ballTrans.position.y, ballTrans.position.z);
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			startVector = Vector3.zero;
		}
	}

	void RollBall(){
		SoundManage.Instance.RollBall ();
	}

	/// <summary>
	/// Only the first pin contact of a throw plays a hit sound. Index 5 or lower picks the true
	/// variant, and InitBowl clears the flag.
	/// </summary>
	private void OnCollisionEnter(Collision col) {
		if(col.gameObject.tag == "Bowl" && !isPlaySound){//碰撞球瓶 并且没有播放声音播放
			int pinIndex = col.gameObject.GetComponent<VSPlayerBowl>().index;
			if(pinIndex <= 5){
				SoundManage.Instance.BowlHit(true);
			} else {
				SoundManage.Instance.BowlHit(false);
			}
			isPlaySound = true;
		}
	}
}
