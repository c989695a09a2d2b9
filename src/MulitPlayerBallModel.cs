/*
 * Holds one ball position as a string, set either through the constructor or through the property.
 */
using UnityEngine;

/// <summary>
/// json实体对象
/// </summary>
public class MulitPlayerBallModel{
    //构造
    public MulitPlayerBallModel(){ }

    public MulitPlayerBallModel(string ballPostion){
        this.ballPostion = ballPostion;
    }

    public string ballPostion { get; set; }
}
