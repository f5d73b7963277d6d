/*
 * Popup whose subscribe button asks Purchaser for a subscription and then hides, while the close
 * button only hides it.
 */
using UnityEngine;
using biscuit.Utils;

[Prefab("GUI/PopupSubscription")]
public class SubIAPManager : PrefabSingleton<SubIAPManager> {
    [SerializeField] GUIButton btSubMonthly;
	[SerializeField] GUIButton btClose;
	
	private void Start() {
        btSubMonthly.onClick = BuySubMonth;
		btClose.onClick = () => {
			Hide();
		};
    }
    public override SubIAPManager Show()
	{
		gameObject.SetActive(true);
		return this;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void BuySubMonth() 
	{
		Purchaser.Instance.BuySubscription();
		// Hides as soon as the request is made, without waiting for a purchase result.
		Hide();
	}
}
