/*
 * A compendium entry for one player class. When its class is set, it shows that class's icon and
 * progress and passes the class on when clicked. When the class is null, it shows the locked icon,
 * hides progress and ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CompendiumClassButton : CompendiumObjectButtonStub
{
    public Image PlayerClassIcon;
    public PlayerClass PlayerClass;

    public UnityEvent<PlayerClass> OnButtonClicked = new();

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (PlayerClass == null) return;
        OnButtonClicked.Invoke(PlayerClass);
    }

    public override void SetObjectDetails(string name, int current_progress, int max_progress)
    {
        base.SetObjectDetails(name, current_progress, max_progress);
        // Progress is visible only when a class is set, so callers must assign PlayerClass before
        // calling this.
        ObjectProgress.gameObject.SetActive(PlayerClass != null);

        if (PlayerClass != null)
        {
            PlayerClassIcon.sprite = Manager.Get<ResourcesManager>().GetClassIcon(PlayerClass.ReferenceName);
        }
        else
        {
            PlayerClassIcon.sprite = Manager.Get<ResourcesManager>().GetClassIcon("Locked");
        }
    }
}
