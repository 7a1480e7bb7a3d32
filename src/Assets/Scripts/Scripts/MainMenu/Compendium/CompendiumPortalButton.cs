/*
 * One portal cell in the compendium grid. It stores the portal, its index and whether it is
 * locked, draws itself in the matching style and reports its index through OnClicked when clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class CompendiumPortalButton : ButtonStub
{
    public CanvasGroup CanvasGroup;
    public TMP_Text PortalName;
    public Image PortalImage;
    public Image PortalBacking;
    public UnityEvent<int> OnClicked = new UnityEvent<int>();

    public PortalTalent Portal;
    public int ButtonIndex;
    public bool Locked;

    protected override void Awake()
    {
        base.Awake();

        // A fresh CanvasGroup is added here and overwrites the field; the portals panel fades
        // unselected cells through its alpha.
        CanvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        OnClicked.Invoke(ButtonIndex);
    }

    public void SetCurse(bool locked, PortalTalent portal, int index)
    {
        Locked = locked;
        Portal = portal;
        ButtonIndex = index;

        PortalBacking.color = (locked ? Color.gray : Color.white);

        if (locked)
        {
            PortalName.text = "???";
            PortalImage.color = new Color(0f, 0f, 0f, 0.5f);
            return;
        }

        // Removes the text " Portal", so "Fire Portal" becomes "Fire".
        PortalName.text = portal.DisplayName.Replace(" Portal", "");

        PortalImage.color = Color.white;
    }
}
