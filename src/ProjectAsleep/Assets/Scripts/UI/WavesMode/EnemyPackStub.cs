/*
 * A list entry for one EnemyPack. Refresh stores the pack and tints the background, icon and name
 * with the pack's colour. Pointer enter and select raise OnEnemyPackHovered; pointer exit and
 * deselect raise OnEnemyPackDehovered. Both pass the stored pack, so mouse and gamepad navigation
 * drive the same listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class EnemyPackStub : Stub, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public Image Background;
    public Image EnemyPackImage;

    public TMP_Text EnemyPackName;

    public UnityEvent<EnemyPack> OnEnemyPackHovered = new UnityEvent<EnemyPack>();
    public UnityEvent<EnemyPack> OnEnemyPackDehovered = new UnityEvent<EnemyPack>();

    private EnemyPack currentEnemyPack;

    /// <summary>
    /// Call before any hover or selection event fires; until then the events pass a null pack.
    /// </summary>
    public void Refresh(EnemyPack enemy_pack)
    {
        currentEnemyPack = enemy_pack;
        EnemyPackImage.sprite = enemy_pack.EnemyPackIcon;
        EnemyPackName.text = enemy_pack.Name;

        Color tint_color = EnemyPack.GetColorForEnemyPack(enemy_pack);

        Background.color = tint_color;
        EnemyPackImage.color = tint_color;
        EnemyPackName.color = tint_color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnemyPackHovered.Invoke(currentEnemyPack);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnEnemyPackDehovered.Invoke(currentEnemyPack);
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnEnemyPackHovered.Invoke(currentEnemyPack);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        OnEnemyPackDehovered.Invoke(currentEnemyPack);
    }
}
