/*
 * Concludes two seconds after StartSequence has been called.
 */
using UnityEngine;

public class PostDaySequence : GameSequence
{
    protected override float duration => 2f;
}
