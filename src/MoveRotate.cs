using UnityEngine;

/// <summary>
/// 琚瘟鍜屾棆杞殑鑴氭湰
/// </summary>
public class MoveRotate : MonoBehaviour {

    //鐢ㄦ潵鎺у埗鏃嬭浆鐨刲ua鏃嬭浆閫熷害
    public Vector3 RotationSpeed = new Vector3(0, 20, 0);
    //鐢ㄦ潵鎺у埗鏈濊繖鍓嶆柟绉诲姩鐨勯€熷害
    public float MoveForwardSpeed;
    //鐢ㄦ潵鎺у埗鏈濊繖鍙虫柟绉诲姩鐨勯€熷害
    public float MoveRightSpeed;
   
    /// <summary>
    /// Rotation is per second because it is scaled by Time.deltaTime, but both move speeds are
    /// added whole each frame, so distance travelled depends on frame rate.
    /// </summary>
    void Update () {
        //Rotation
        transform.localRotation *= Quaternion.Euler(RotationSpeed * Time.deltaTime);
        //move forward
        transform.localPosition += transform.forward * MoveForwardSpeed;
        //move right
        transform.localPosition += transform.right * MoveRightSpeed;
	}    
}
