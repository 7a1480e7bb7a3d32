/*
 * A challenge entry in a list: SetChallenge stores the challenge and shows its name, and each
 * pointer click raises OnChallengeButtonPressed with this button, so a listener can read its
 * ChallengeData.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ChallengeButton : Stub, IPointerClickHandler
{
    [SerializeField]
    public TMP_Text ChallengeName;

    public ChallengeData ChallengeData;

    public UnityEvent<ChallengeButton> OnChallengeButtonPressed = new UnityEvent<ChallengeButton>();

    public void SetChallenge(ChallengeData challenge_data)
    {
        ChallengeData = challenge_data;

        ChallengeName.text = challenge_data.ChallengeName;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnChallengeButtonPressed.Invoke(this);
    }
}
