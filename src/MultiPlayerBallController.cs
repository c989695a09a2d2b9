using UnityEngine;

/// <summary>
/// 局域网对战的球: the roller aims it with the touch rules of VSPlayerBallController and sends its
/// position, its side speed and the shot; from then on MultiPlayerManage drives it on both sides.
/// The other side's ball follows the position received. Past the lane's end it is despawned and
/// BowlOutArea raised.
/// </summary>
public class MultiPlayerBallController : MonoBehaviour
{
	private Vector3 startVector;
	private Vector3 lastPosition;
	private float acex = 0f;
	private bool isController = false;

	public void InitBowl(bool isController)
	{
		this.isController = isController;
		// MultiPlayerManage turns physics on at the first step of the shot.
		GetComponent<Rigidbody> ().isKinematic = true;
		lastPosition = transform.position;
		if (isController) {
			GameMgr.instance.SendBallPosition (lastPosition);
		}
	}

	// The press is taken here too, as a frame can pass without a fixed step to see it.
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			startVector = Input.mousePosition;
		}
	}

	void FixedUpdate()
	{
		if (transform.position.z >= GlobalVariable.bowlOutAreaDistance || GlobalVariable.isGameOver) {
			GlobalVariable.gamePool.Despawn(transform);
			EventsManage.GetInstance().TriggerEvent(EventsKey.BowlOutArea, null);
			return;
		}
		if (!isController) {
			if (!MultiPlayerManage.Instance.isShoot) {
				transform.position = MultiPlayerManage.Instance.ballPostion;
			}
			return;
		}
		if (MultiPlayerManage.Instance.isShoot) {
			// 投出后左右倾斜手机控制球
			if (SideSpeed () != acex) {
				acex = SideSpeed ();
				GameMgr.instance.SendBallAcex (acex);
			}
			if (transform.position.z >= 7) {
				GameHelp.instance.StopPhoneArmature ();
			}
			return;
		}
		if (Input.mousePosition.y >= Screen.height / 10f && Input.touchCount < 2) {
			GetTouchInput();
		}
		if (transform.position != lastPosition) {
			lastPosition = transform.position;
			GameMgr.instance.SendBallPosition (lastPosition);
		}
	}

	float SideSpeed()
	{
		float h = Input.GetAxis("Horizontal");
		if (h == 0 && Input.acceleration.x != 0) {
			h = Input.acceleration.x;
		}
		return h * 0.12f;
	}

	void GetTouchInput() {
		if (Input.GetMouseButtonDown(0)) {
			startVector = Input.mousePosition;
			MultiPlayerManage.Instance.ShowAndHideScore (false);
		}
		if (Input.GetMouseButton(0)) {
			//向上滑动超过100像素投出
			if (Input.mousePosition.y - startVector.y > GlobalVariable.minDragDistance * GlobalVariable.scaleX) {
				GameHelp.instance.StopHelpArmature ();
				GameHelp.instance.PlayPhoneArmature ();
				acex = SideSpeed ();
				GameMgr.instance.SendBallAcex (acex);
				GameMgr.instance.SendShootInfo ();
				return;
			}
			BallController.Aim(transform, startVector);
		}
		if (Input.GetMouseButtonUp(0)) {
			startVector = Vector3.zero;
		}
	}
}
