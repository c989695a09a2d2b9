/*
 * Stores a shoot flag as text; the bool constructor stores "True" or "False".
 */
using UnityEngine;

public class MulitPlayerStatus
{
    public MulitPlayerStatus() { }

    public MulitPlayerStatus(bool isShoot) {
        this.isShoot = isShoot.ToString();
    }

    public string isShoot { set; get; }
}
