/*
 * Runs one pooled bowling ball from aiming to despawn, and InitBowl must be called after each
 * spawn. InitBowl takes a shadow from the pool, caches the camera and rigidbody, and keeps the
 * ball kinematic until the throw. Before the throw, FixedUpdate passes single-finger presses in
 * the upper nine tenths of the screen to GetTouchInput, which aims the ball and launches it on an
 * upward drag. After the throw, it rolls the ball forward with growing speed, steers by axis or
 * tilt, and moves the shadow and camera along. Once z reaches bowlOutAreaDistance, or the game
 * ends, the next fixed step despawns ball and shadow and raises BowlOutArea.
 */
using UnityEngine;

/// <summary>
/// 单人练习的保龄球: aimed and thrown with the touch rules of VSPlayerBallController; past the
/// lane's end it is despawned and BowlOutArea raised.
/// </summary>
public class BallController : MonoBehaviour {

	private float speed = 4.5f;//球体初始化速度
	private float acceleration = 0.5f;//加速度
	/// <summary>
	/// Degrees per second about x; FixedUpdate scales it by speed × 2.8, so the spin grows with the
	/// roll speed.
	/// </summary>
	private Vector3 eulerAngleVelocity = new Vector3(100,0,0);
	private Vector3 startVector;
	private Rigidbody ballRigidbody;
	private Transform ballShadow;
	private Transform mainCamera;
	private bool pushed = false;//判断是否已投球
	private bool isOutArea = false;

	public void InitBowl(){
		ballShadow = GlobalVariable.gamePool.Spawn ("BallShadow",new Vector3 (0f, 0.1f, transform.position.z),Quaternion.identity);
		mainCamera = Camera.main.transform;
		ballRigidbody = GetComponent<Rigidbody> ();
		// Kinematic until the push, so Aim can set the transform directly without gravity or
		// collisions moving it.
		ballRigidbody.isKinematic = true;
		speed = 4.5f;
		Time.fixedDeltaTime = 0.02f;
		isOutArea = false;
		pushed = false;
		GameHelp.instance.PlayHelpArmature ();
	}

	// The press is taken here too, as a frame can pass without a fixed step to see it.
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			startVector = Input.mousePosition;
		}
	}

	void FixedUpdate() {
		if (isOutArea || GlobalVariable.isGameOver) {
			GlobalVariable.gamePool.Despawn(transform);
			GlobalVariable.gamePool.Despawn(ballShadow);
			EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
			isOutArea = false;
			return;
		}
		if (!pushed) {
			// The bottom tenth of the screen is ignored, and so are multi-touch gestures; e.g. on
			// a 1920-pixel-tall screen, presses below y 192 do nothing.
			if (Input.mousePosition.y >= Screen.height / 10f && Input.touchCount < 2) {
				GetTouchInput();
			}
			return;
		}
		float h = Input.GetAxis("Horizontal");
		// The keyboard axis comes first; phone tilt steers only when the axis reads exactly 0.
		if (h == 0 && Input.acceleration.x != 0) {
			h = Input.acceleration.x;
		}
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, 0.02 s here, so speed gains
		// 0.01 per step.
		speed += acceleration * Time.deltaTime;//加速度
		Quaternion rotation = Quaternion.Euler(eulerAngleVelocity * Time.deltaTime * speed * 2.8f);
		// With speed 4.5 and h 1, one step moves the ball 0.09 forward and about 0.011 sideways.
		ballRigidbody.MovePosition(transform.position + new Vector3(h * 0.12f, 0, 1) * speed * Time.deltaTime);
		ballRigidbody.MoveRotation(ballRigidbody.rotation * rotation);
		ballShadow.position = new Vector3(transform.position.x, 0.0302f, transform.position.z + 0.12f);
		if (transform.position.z >= 7) {
			GameHelp.instance.StopPhoneArmature ();
			mainCamera.position = GlobalVariable.cameraBattlePosition;
			mainCamera.rotation = Quaternion.Euler(GlobalVariable.cameraBattleRotation);
		} else {
			mainCamera.position = transform.position + GlobalVariable.cameraFollowPosition;
		}
		// From z 6.5 the speed is pinned: each step adds 0.01, moves at 10.01, then is set back to
		// 10.
		if (transform.position.z >= 6.5f) {
			speed = 10;
		}
		// This only flags the ball; the despawn and the event happen at the top of the next fixed
		// step.
		if (transform.position.z >= GlobalVariable.bowlOutAreaDistance) {
			isOutArea = true;
		}
	}

	void GetTouchInput() {
		if (Input.GetMouseButtonDown(0)) {
			startVector = Input.mousePosition;
		}
		if (Input.GetMouseButton(0)) {
			//向上滑动超过100像素投出
			if (Input.mousePosition.y - startVector.y > GlobalVariable.minDragDistance * GlobalVariable.scaleX) {
				// The throw fires while the finger is still down, as soon as the drag passes the
				// threshold; once pushed is set, FixedUpdate stops calling this method.
				pushed = true;
				ballRigidbody.isKinematic = false;
				SoundManage.Instance.RollBall ();
				GameHelp.instance.StopHelpArmature ();
				GameHelp.instance.PlayPhoneArmature ();
				ballShadow.GetComponent<MeshRenderer>().enabled = true;
			}
			// Dragging below the press point hides the shadow; the push turns it back on.
			if (Input.mousePosition.y - startVector.y < 0) {
				ballShadow.GetComponent<MeshRenderer>().enabled = false;
			}
			Aim(transform, startVector);
		}
		if (Input.GetMouseButtonUp(0)) {
			startVector = Vector3.zero;
		}
	}

	/// <summary>
	/// 瞄准: dragging below the press point pulls the ball back, and below 650 × scaleY it follows
	/// the finger sideways.
	/// </summary>
	public static void Aim(Transform ball, Vector3 startVector) {
		float drag = Mathf.Abs(Input.mousePosition.y - startVector.y);
		if (Input.mousePosition.y - startVector.y < 0 && ball.position.y <= 0.45f) {
			// Each call while the finger is below the press point lifts the ball and moves it back
			// by drag × 0.0001, e.g. 0.02 for a 200-pixel drag. This repeats every fixed step, so
			// the pull adds up until y passes 0.45.
			ball.position = new Vector3(ball.position.x, ball.position.y + drag * 0.0001f, ball.position.z - drag * 0.0001f);
		}
		// The x comes from the finger's screen point, taken 1.4 units in front of the camera.
		if (Input.mousePosition.y < 650 * GlobalVariable.scaleY) {
			ball.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,1.4f)).x,
				ball.position.y, ball.position.z);
		}
	}
}
