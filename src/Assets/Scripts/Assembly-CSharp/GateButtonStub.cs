/*
 * Button stub that adds a PitchLevel setting, High by default.
 */
using UnityEngine;

public class GateButtonStub : ButtonStub
{
    public PitchLevel PitchLevel = PitchLevel.High;
}
