// Stand-in for the app-store billing service: no store is reached and every purchase answers UNPAID. Only a test may
// set TestPays to make purchases go through.
using System.Collections.Generic;

public static class BillingStore
{
	/// <summary>Test-only switch: when true, purchases go through.</summary>
	public static bool TestPays = false;

	/// <summary>Charge ids asked for, in order.</summary>
	public static List<int> Requests = new List<int>();

	/// <summary>Asks to buy chargeId for priceInCents; returns whether the purchase went through (false unless a test set TestPays).</summary>
	public static bool Pay(int chargeId, int priceInCents)
	{
		Requests.Add(chargeId);
		return TestPays;
	}
}
