/*
 * A button that, on click, makes the challenge named by ChallengeReference current, shows
 * FadePanel, and loads the InGame scene from the callback passed to Show.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TrailerBuildButton : ButtonStub
{
    public Panel FadePanel;

    public string ChallengeReference;

    private ChallengeManager challengeManager;

    protected override void Awake()
    {
        base.Awake();

        challengeManager = Manager.Get<ChallengeManager>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        challengeManager.SetCurrentChallenge(ChallengeReference);

        // The scene loads only when FadePanel invokes the callback, so the fade plays before the
        // switch.
        FadePanel.Show(() => 
        {
            SceneManager.LoadScene("InGame");
        });
    }
}
