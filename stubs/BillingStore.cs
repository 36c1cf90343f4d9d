// Stands in for the in-app billing store: records each purchase request and answers unpaid, unless a test says otherwise.
using System.Collections.Generic;

public static class BillingStore {

	// Host-readable: the product ids asked for, in order.
	public static readonly List<string> requests = new List<string>();
	static bool answerPaid;

	// True when the product was paid for.
	public static bool Purchase(string productId) {
		requests.Add(productId);
		return answerPaid;
	}

	// Test-only: make the store answer paid (or unpaid again).
	public static void SetAnswerPaid(bool paid) {
		answerPaid = paid;
	}

	// Test-only: forget the requests and answer unpaid, as at start.
	public static void Reset() {
		requests.Clear();
		answerPaid = false;
	}
}
