/*
 * Shows one talent package slot: two showcase icons, a name and an optional bonus label, or a
 * locked icon when no package is set. SetTalentPackage stores the package and its bonus flag. The
 * choose, reroll and pointer enter/exit handlers then pass that stored state out through
 * UnityEvents for a parent to handle. The bonus tints are worked out once in Awake from the name
 * text's starting colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TalentPackageStub : Stub, IPointerEnterHandler, IPointerExitHandler
{

    [Header("Talent Package Icon")]
    public Image TalentPackageIcon0;

    public Image TalentPackageIcon1;

    public Image TalentPackageBacking;

    public Image LockedIcons;

    [Header("Texts")]
    public TMP_Text PackageName;

    public TMP_Text BonusPackageText;

    [Space(10)]
    public TalentPackage CurrentTalentPackage;

    public bool IsBonusPackage;

    private ColourManager colourManager;

    private Color basePackageNameColor;

    private Color bonusNamePackageColor;

    private Color bonusPackageColor;

    public UnityEvent<TalentPackage, bool> OnHovered = new UnityEvent<TalentPackage, bool>();

    public UnityEvent<TalentPackage> OnDehovered = new UnityEvent<TalentPackage>();
    public UnityEvent<TalentPackage, bool> OnClicked = new UnityEvent<TalentPackage, bool>();

    public UnityEvent<TalentPackage> OnReroll = new UnityEvent<TalentPackage>();

    protected override void Awake()
    {
        base.Awake();

        colourManager = Manager.Get<ColourManager>();

        if (PackageName != null)
        {
            basePackageNameColor = PackageName.color;
        }

        // The name tint is the plain average of the base name colour and the general ability
        // colour, and the backing tint is weighted two thirds toward the ability colour. For
        // example, base white (1,1,1,1) and ability red (1,0,0,1) give (1,0.5,0.5,1) and
        // (1,0.33,0.33,1). Without PackageName the base stays the default colour (0,0,0,0), so
        // both tints are mixed from that.
        bonusNamePackageColor = (basePackageNameColor + colourManager.GetGeneralAbilityColour()) / 2f;
        bonusPackageColor = (basePackageNameColor + 2f * colourManager.GetGeneralAbilityColour()) / 3f;

    }


    public void SetTalentPackage(TalentPackage talent_package, bool is_bonus_package)
    {
        CurrentTalentPackage = talent_package;
        IsBonusPackage = is_bonus_package;

        // Both icons and LockedIcons are used without a null check, so they must be assigned,
        // unlike the name, backing and bonus text.
        TalentPackageIcon0.gameObject.SetActive(CurrentTalentPackage != null);
        TalentPackageIcon1.gameObject.SetActive(CurrentTalentPackage != null);
        LockedIcons.gameObject.SetActive(CurrentTalentPackage == null);

        if (PackageName != null)
        {
            PackageName.text = CurrentTalentPackage != null ? CurrentTalentPackage.DisplayName : string.Empty;
            PackageName.color = is_bonus_package ? bonusNamePackageColor : basePackageNameColor;
        }

        if (TalentPackageBacking != null)
        {
            TalentPackageBacking.color = is_bonus_package ? bonusPackageColor : Color.white;
        }

        if (BonusPackageText != null)
        {
            BonusPackageText.color = is_bonus_package ? bonusNamePackageColor : Color.white;

            BonusPackageText.gameObject.SetActive(is_bonus_package);
        }
        // Sprites and icon tints change only when a package exists. For a locked slot the icons
        // are just hidden, so their old sprites stay.
        if (CurrentTalentPackage != null)
        {
            TalentPackageIcon0.sprite = talent_package.ShowcaseTalentAIcon;
            TalentPackageIcon1.sprite = talent_package.ShowcaseTalentBIcon;

            TalentPackageIcon0.color = is_bonus_package ? bonusPackageColor : Color.white;
            TalentPackageIcon1.color = is_bonus_package ? bonusPackageColor : Color.white;
        }
    }

    public void OnChooseClicked()
    {
        // Passes whatever SetTalentPackage last stored, which is null for a locked slot.
        OnClicked.Invoke(CurrentTalentPackage, IsBonusPackage);
    }

    public void OnRerollClicked()
    {
        OnReroll.Invoke(CurrentTalentPackage);
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        OnHovered.Invoke(CurrentTalentPackage, IsBonusPackage);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        OnDehovered.Invoke(CurrentTalentPackage);
    }
}
