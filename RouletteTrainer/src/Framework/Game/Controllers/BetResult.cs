/*
 * Holds per-number bet totals and a comparer that orders them by descending net payout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BetResult
{
    public int number;
    public int occurance;
    public float payout;
    public float netPayout;
}

public class SortBetResultByNetPayout : IComparer<BetResult> {

	/// <summary>
	/// Returns -1 when a nets more, so sorting puts the larger net payouts first.
	/// </summary>
	public int Compare(BetResult a, BetResult b) {
		if (a.netPayout > b.netPayout) {
            return -1;
        }
        if (a.netPayout < b.netPayout) {
            return 1;
        }
        return 0;
	}
}
