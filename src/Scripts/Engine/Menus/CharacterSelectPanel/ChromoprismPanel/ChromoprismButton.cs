/*
 * A selectable chromoprism entry. SetChromoprism stores the chromoprism and sets the prism and
 * class icons from its unlock state, and SetSelectedState dims entries that are not selected.
 * Clicks run the base handler and then raise OnChromoprismClicked with the stored chromoprism.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChromoprismButton : ButtonStub
{
    [SerializeField]
    public Image Backing;

    [SerializeField]
    public Image Prism;

    [SerializeField]
    public Image ClassIcon;

    public Chromoprism Chromoprism;

    public UnityEvent<Chromoprism> OnChromoprismClicked = new UnityEvent<Chromoprism>();

    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();

        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetChromoprism(Chromoprism chromoprism)
    {
        Chromoprism = chromoprism;

        // The class icon appears only for an unlocked chromoprism with a class reference. Its
        // sprite key is that reference with every "Class" substring removed.
        bool showClassIcon = !string.IsNullOrEmpty(chromoprism.ClassReference) && chromoprism.Unlocked;
        ClassIcon.gameObject.SetActive(showClassIcon);

        if (!chromoprism.Unlocked)
        {
            // A locked chromoprism shows the Locked class icon in place of its prism.
            Prism.sprite = Manager.Get<ResourcesManager>().GetClassIcon("Locked");
        }

        if (showClassIcon)
        {
            ClassIcon.sprite = Manager.Get<ResourcesManager>().GetClassIcon(chromoprism.ClassReference.Replace("Class", ""));
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        OnChromoprismClicked.Invoke(Chromoprism);
    }

    public void SetSelectedState(bool selected)
    {
        // Selected entries are fully opaque and unselected ones drop to 0.5, using the canvas
        // group fetched in Awake.
        canvasGroup.alpha = selected ? 1f : 0.5f;
    }
}
