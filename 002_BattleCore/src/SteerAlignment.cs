/*
 * Registers under the alignment name but always returns a zero force, so it adds nothing to a
 * Vehicle.
 */
using UnityEngine;

public class SteerAlignment : SteerBase {

    public override string CName
    {
        get
        {
            return SteerName.NameSteerAlignment;
        }
    }

    public override Vector3 CalculateForce()
    {
        return Vector3.zero;
    }
}
