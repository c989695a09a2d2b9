/*
 * Carries a pin's index, position and rotation, all kept as strings; the three-argument
 * constructor fills them in one call.
 */
using UnityEngine;

/// <summary>
/// 实体
/// </summary>
public class MulitPlayerPinModel{

    //构造
    public MulitPlayerPinModel() { }
    //构造
    public MulitPlayerPinModel(string index, string pinPostion, string pinRotation) {
        this.index = index;
        this.pinPostion = pinPostion;
        this.pinRotation=pinRotation;
    }

    public string index { set; get; }
    public string pinPostion { set; get; }
    public string pinRotation { set; get; }
}
