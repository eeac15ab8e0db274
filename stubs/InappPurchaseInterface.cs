// Stand-in for the in-app billing plug-in: it answers unpaid. Only a test's own call to
// SetPurchasesSucceed makes a purchase go through; restore finds only what was bought that way.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ePurchaseState
{
	Successfull,
	Failure
}

public enum eProductType
{
	NonConsumable
}

public class InappPurchaseInterface
{
	public static InappPurchaseInterface s_instance;
	bool m_purchasesSucceed;
	List<string> m_owned = new List<string>();

	public static InappPurchaseInterface SharedInstance()
	{
		return s_instance ?? (s_instance = new InappPurchaseInterface());
	}

	public void SetPurchasesSucceed(bool succeed) { m_purchasesSucceed = succeed; }

	public void purchaseProduct(string productID, bool consumable, eProductType type, Action<ePurchaseState, string> callback)
	{
		Debug.Log("Billing: purchase " + productID);
		if (m_purchasesSucceed)
			m_owned.Add(productID);
		callback(m_purchasesSucceed ? ePurchaseState.Successfull : ePurchaseState.Failure, productID);
	}

	public void restorePurchases(Action success, Action<string> failed)
	{
		Debug.Log("Billing: restore purchases");
		if (m_owned.Count > 0)
			success();
		else
			failed("Billing: nothing to restore");
	}
}
