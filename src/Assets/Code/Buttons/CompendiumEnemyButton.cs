/*
 * Shows one enemy in the compendium grid and reports clicks as its grid index. A panel calls
 * SetEnemy to fill it and listens to OnClicked to learn which slot was chosen.
 */
using UnityEngine;
using UnityEngine.Events;

public class CompendiumEnemyButton : ButtonStub
{
	public CanvasGroup CanvasGroup;
	public TMPro.TMP_Text EnemyName;
	public UnityEngine.UI.Image EnemyImage;
	public UnityEngine.UI.Image EnemyBacking;

	public EnemyUnit EnemyUnit;
	public int ButtonIndex;
	public bool Locked;

	public UnityEvent<int> OnClicked = new UnityEvent<int>();

	protected override void Awake()
	{
		base.Awake();
		
		// Added at runtime so that the owning panel can dim this button by setting the group's
		// alpha, for example to 0.5 for buttons that are not selected.
		CanvasGroup = gameObject.AddComponent<CanvasGroup>();
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnPointerClick(eventData);

		OnClicked.Invoke(ButtonIndex);
	}

	public void SetEnemy(bool locked, EnemyUnit enemy, int index)
	{
		this.Locked = locked;
		this.EnemyUnit = enemy;
		this.ButtonIndex = index;

		EnemyBacking.color = locked ? Color.gray : Color.white;
		EnemyImage.sprite = enemy.GetComponent<SpriteRenderer>().sprite;

		if (locked)
		{
			EnemyName.text = "???";
			EnemyImage.color = new Color(0f, 0f, 0f, 0.5f);
			return;
		}

		EnemyName.text = enemy.Name;
		EnemyImage.color = Color.white;
	}
}
