/*
 * Shows one enemy pack in a paged compendium grid and raises OnClicked with its slot index.
 * SetTalent fills it, and an unlocked pack is tinted with the colour that
 * EnemyPack.GetColorForEnemyPack returns for it.
 */
using UnityEngine;
using UnityEngine.Events;

public class CompendiumEnemyPackButton : ButtonStub
{
	public CanvasGroup CanvasGroup;
	public TMPro.TMP_Text EnemyPackName;
	public UnityEngine.UI.Image EnemyPackImage;
	public UnityEngine.UI.Image EnemyPackBacking;

	public EnemyPack EnemyPack;
	public int ButtonIndex;
	public bool Locked;

	public UnityEvent<int> OnClicked = new UnityEvent<int>();

	private ResourcesManager resourcesManager;

	protected override void Awake()
	{
		base.Awake();

		resourcesManager = Manager.Get<ResourcesManager>();
		CanvasGroup = gameObject.AddComponent<CanvasGroup>();
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnPointerClick(eventData);

		OnClicked.Invoke(ButtonIndex);
	}

	public void SetTalent(bool locked, EnemyPack enemy_pack, int index)
	{
		this.Locked = locked;
		this.EnemyPack = enemy_pack;
		this.ButtonIndex = index;
		
		Color talent_colour = global::EnemyPack.GetColorForEnemyPack(enemy_pack);

		// The real icon is set even for a locked pack. The locked branch below turns it into a
		// half-transparent black silhouette and hides the name behind "???".
		EnemyPackImage.sprite = enemy_pack.EnemyPackIcon;

		EnemyPackBacking.color = locked ? Color.gray : talent_colour;

		if (locked)
		{
			EnemyPackName.text = "???";
			EnemyPackImage.color = new Color(0f, 0f, 0f, 0.5f);
			return;
		}

		EnemyPackName.text = enemy_pack.Name.ToString();
		EnemyPackImage.color = talent_colour;
	}
}
