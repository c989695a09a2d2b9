/*
 * Holds one lane's saved status; an unsaved lane reads as 0.
 */
using UnityEngine;

public class LaneModel  {

    public LaneModel()
    {
        
    }

    public LaneModel(int status)
    {
        this.status = status;
    }

    public int status { get; set; }

}
