using UnityEngine;

/// <summary>
/// Holds one pin's saved status, set from PinStatus values.
/// </summary>
public class PinModel  {

    public PinModel()
    {
        
    }

    public PinModel(int status)
    {
        this.status = status;
    }

    public int status { get; set; }

}
