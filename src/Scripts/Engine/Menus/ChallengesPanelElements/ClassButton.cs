/*
 * A clickable class tab. SetPlayerClass stores the class and shows its display name, and a pointer
 * click raises OnClassButtonClicked with the stored class.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ClassButton : Stub, IPointerClickHandler
{
    [SerializeField]
    public TMP_Text ClassName;

    public PlayerClass PlayerClass;

    public UnityEvent<PlayerClass> OnClassButtonClicked = new UnityEvent<PlayerClass>();

    public void SetPlayerClass(PlayerClass player_class)
    {
        PlayerClass = player_class;

        ClassName.text = PlayerClass.DisplayName;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClassButtonClicked.Invoke(PlayerClass);
    }
}
