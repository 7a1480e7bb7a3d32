/*
 * A compendium tile for one elite trait that previews the trait on a WorldObject and reports its
 * index when clicked. SetElite stores the state the elites panel reads back, and styles both the
 * tile and the preview. The CanvasGroup added in Awake is what the panel dims for unselected
 * tiles.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CompendiumEliteButton : ButtonStub
{
    public CanvasGroup CanvasGroup;
    public Image EliteBacking;
    public TMP_Text EliteName;
    public Image EliteImage;

    public WorldObject EliteWorldObject;

    public EliteTraitType EliteTrait;
    public int ButtonIndex;

    public bool Locked;

    public UnityEvent<int> OnClicked = new();

    protected override void Awake()
    {
        base.Awake();

        CanvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        OnClicked.Invoke(ButtonIndex);
    }

    public void SetElite(bool locked, EliteTraitType elite, int index)
    {
        Locked = locked;
        EliteTrait = elite;
        ButtonIndex = index;

        if (locked)
        {
            EliteBacking.color = Color.gray;

            EliteName.text = "???";
            EliteImage.color = new Color(0, 0, 0, 0.5f);

            // A locked preview is painted black with all three effects off, so it shows nothing of
            // the trait.
            EliteWorldObject.SetColor(Color.black);
            EliteWorldObject.SetHologramEffectEnabledState(false);
            EliteWorldObject.SetShineEffectEnabledState(false);
            EliteWorldObject.SetGhostEffectEnabledState(false);
        }
        else
        {
            EliteBacking.color = Color.white;

            // The name comes from a key built from the trait, such as EliteTrait-Metallic-Name for
            // Metallic.
            EliteName.text = localizationManager.GetLocalizedValue("EliteTrait-" + elite.ToString() + "-Name");
            EliteImage.color = Color.white;

            EliteWorldObject.ApplyRecolour(EnemyUnit.EliteTraitColours[EliteTrait]);
            // At most one effect turns on: hologram for Chromatic, shine for Metallic, ghost for
            // Spectral. Any other trait gets only its colour.
            EliteWorldObject.SetHologramEffectEnabledState(EliteTrait == EliteTraitType.Chromatic);
            EliteWorldObject.SetShineEffectEnabledState(EliteTrait == EliteTraitType.Metallic);
            EliteWorldObject.SetGhostEffectEnabledState(EliteTrait == EliteTraitType.Spectral);
        }
    }
}
