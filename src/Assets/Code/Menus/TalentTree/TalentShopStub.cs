/*
 * One shop slot: holds the talent on offer, shows its cost, name, lock state and talent stub, and
 * raises buy and lock events carrying that talent for the shop panel to handle. EmptyStub clears
 * the talent, which hides every element of the slot and makes StubIsEmpty true.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TalentShopStub : Stub
{
	public TalentEvent OnBuyPressed = new TalentEvent();

	public TalentEvent OnToggleLockPressed = new TalentEvent();

	public TreeTalentStub TalentStub;

	public TMP_Text CostText;

	public TMP_Text NameText;

	public Button BuyButton;

	public Button LockButton;

	public Image LockImage;

	public Sprite LockedSprite;

	public Sprite UnlockedSprite;

	private Talent talentForPurchase;

	public bool StubIsEmpty => talentForPurchase == null;

	public void RefreshStub(Talent talent, int cost, bool locked)
	{
		talentForPurchase = talent;
		CostText.text = "×" + cost;
		NameText.text = talent.GetDisplayName();
		LockImage.sprite = (locked ? LockedSprite : UnlockedSprite);
		TalentStub.SetTalent(talent);
		RefreshElements();
	}

	public void EmptyStub()
	{
		talentForPurchase = null;
		RefreshElements();
	}

	private void RefreshElements()
	{
		// Stub, hidden circle, name and both buttons are all visible exactly when a talent is
		// held.
		TalentStub.gameObject.SetActive(talentForPurchase != null);
		TalentStub.TalentHiddenCircle.gameObject.SetActive(talentForPurchase != null);
		NameText.gameObject.SetActive(talentForPurchase != null);
		BuyButton.gameObject.SetActive(talentForPurchase != null);
		LockButton.gameObject.SetActive(talentForPurchase != null);
	}

	/// <summary>
	/// Passes the current talent, which is null after EmptyStub, then plays click feedback for the
	/// inner talent stub.
	/// </summary>
	public void OnBuyButtonPressed()
	{
		OnBuyPressed.Invoke(talentForPurchase);
		uiManager.OnButtonClicked.Invoke(TalentStub);
	}

	public void OnToggleLockButtonPressed()
	{
		OnToggleLockPressed.Invoke(talentForPurchase);
		uiManager.OnButtonClicked.Invoke(TalentStub);
	}
}
