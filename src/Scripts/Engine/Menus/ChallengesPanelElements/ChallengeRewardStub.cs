using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the talent a challenge rewards, hidden when the reward is a skin
/// </summary>
public class ChallengeRewardStub : Stub
{
    [SerializeField]
    public Image RewardIcon;

    public void SetRewardTalent(Talent talent)
    {
        gameObject.SetActive(talent != null);

        if (talent != null)
        {
            RewardIcon.sprite = talent.DisplayIcon;
        }
    }
}
