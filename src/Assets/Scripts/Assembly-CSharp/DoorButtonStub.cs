/*
 * Button stub whose Reference is always "Door", whatever the talent flags are set to.
 */
using UnityEngine;

public class DoorButtonStub : ButtonStub
{
    public override string Reference
    {
        get
        {
            return "Door";
        }
    }
}
