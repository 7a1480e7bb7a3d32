/*
 * Concludes two seconds after StartSequence has been called.
 */
using UnityEngine;

public class VictorySequence : GameSequence
{
    protected override float duration => 2f;
}
