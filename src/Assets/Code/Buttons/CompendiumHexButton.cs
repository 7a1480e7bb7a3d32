/*
 * Shows one hex in a paged compendium grid and raises OnClicked with its slot index. SetTalent
 * fills it, tinting the backing and icon with Hex.GetColorForHex when the hex is unlocked and
 * greying them out when it is locked.
 */
using UnityEngine;
using UnityEngine.Events;

public class CompendiumHexButton : ButtonStub
{
	public CanvasGroup CanvasGroup;
	public TMPro.TMP_Text EnemyPackName;
	public UnityEngine.UI.Image EnemyPackImage;
	public UnityEngine.UI.Image EnemyPackBacking;

	public Hex Hex;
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

	public void SetTalent(bool locked, Hex hex, int index)
	{
		this.Locked = locked;
		this.Hex = hex;
		this.ButtonIndex = index;
		
		Color talent_colour = global::Hex.GetColorForHex(hex);

		// Assigned before the locked check, so a locked hex still shows its shape as a
		// half-transparent black silhouette.
		EnemyPackImage.sprite = hex.HexIcon;

		EnemyPackBacking.color = locked ? Color.gray : talent_colour;

		if (locked)
		{
			EnemyPackName.text = "???";
			EnemyPackImage.color = new Color(0f, 0f, 0f, 0.5f);
			return;
		}

		EnemyPackName.text = hex.Name.ToString();
		EnemyPackImage.color = talent_colour;
	}
}
