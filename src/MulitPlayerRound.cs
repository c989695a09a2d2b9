/*
 * Holds a round's roundScore and downBottle values as two string properties on a MonoBehaviour
 * subclass.
 */
using UnityEngine;

public class MulitPlayerRound : MonoBehaviour
{
    public MulitPlayerRound() { }
    public MulitPlayerRound(string roundScore,string downBottle) {
        this.roundScore = roundScore;
        this.downBottle = downBottle;
    }
    public string roundScore { set; get; }
    public string downBottle { set; get; }
}
