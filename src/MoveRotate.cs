/*
 * Spins and slides its object every frame.
 */
using UnityEngine;

/// <summary>
/// 移动和旋转的脚本
/// </summary>
public class MoveRotate : MonoBehaviour {

    //用来控制旋转的lua旋转速度
    public Vector3 RotationSpeed = new Vector3(0, 20, 0);
    //用来控制朝这前方移动的速度
    public float MoveForwardSpeed;
    //用来控制朝这右方移动的速度
    public float MoveRightSpeed;
   
    void Update () {
        //Rotation
        transform.localRotation *= Quaternion.Euler(RotationSpeed * Time.deltaTime);
        //move forward
        transform.localPosition += transform.forward * MoveForwardSpeed;
        //move right
        transform.localPosition += transform.right * MoveRightSpeed;
	}    
}
