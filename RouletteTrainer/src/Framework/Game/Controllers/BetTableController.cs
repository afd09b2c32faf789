/*
 * Tracks which child bet slots hold chips, logs each placed chip on an undo stack and summarises
 * the table. Setup clears this state and hands every slot the bet callback and chip holder.
 * PlaceBet, RemoveBet, UndoBet and RemoveAllBets keep the betted list in step with the slots'
 * chips, and both summary methods read only that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BetTableController : MonoBehaviour
{
    [SerializeField]
    private bool _isDebugMode;

    [SerializeField]
    private Transform _chipsHolder;

    private List<BetSlotController> _betSlotCtrlList;
    /// <summary>
    /// Slots that currently hold chips, each listed once.
    /// </summary>
    private List<BetSlotController> _currentBettedList = new List<BetSlotController>();
    /// <summary>
    /// Undo history with one entry per PlaceBet call, popped newest first.
    /// </summary>
    private Stack<BetAction> _betTracks;

    void Awake()
    {
        _betSlotCtrlList = new List<BetSlotController>(GetComponentsInChildren<BetSlotController>());
        _betTracks = new Stack<BetAction>();
    }

    void Start()
    {
        foreach (BetSlotController iter in _betSlotCtrlList)
        {
            iter.IsDebug = _isDebugMode;
        }
    }

    public void Setup(BetSlotController.OnBetDelegate onBetCallback_)
    {
        // Clears only the bookkeeping; chips already on slots stay where they are.
        Reset();

        SetupBetSlotControllers(onBetCallback_);     
    }

    private void SetupBetSlotControllers(BetSlotController.OnBetDelegate onBetCallback_)
    {
        if (_betSlotCtrlList == null)
        {
            return;
        }

        foreach (BetSlotController iter in _betSlotCtrlList)
        {
            iter.Setup(onBetCallback_, _chipsHolder);
        }
    }

    public void Reset()
    {
        _currentBettedList.Clear();
        _betTracks.Clear();
    }

    public void PlaceBet(BetSlotController betSlotCtrl_, float value_)
    {
        // Keeps each slot listed once, however many chips it receives.
        if (!_currentBettedList.Contains(betSlotCtrl_))
        {
            _currentBettedList.Add(betSlotCtrl_);
        }

        betSlotCtrl_.AddChip(value_);
        _betTracks.Push(new BetAction() { 
                            betSlotCtrl = betSlotCtrl_, 
                            value = value_ 
                        });
    }

    public void RemoveBet(BetSlotController betSlotCtrl_, float value_)
    {
        // Slots not in the list are ignored, so removing from an empty slot does nothing.
        if (!_currentBettedList.Contains(betSlotCtrl_))
        {
            return;
        }

        betSlotCtrl_.RemoveChip(value_);
        // After 5 is placed and 5 removed, TotalBet is 0 and the slot leaves the list.
        if (betSlotCtrl_.TotalBet <= 0f)
        {
            _currentBettedList.Remove(betSlotCtrl_);
        }
    }

    public void UndoBet()
    {
        // Undoes the most recent PlaceBet; direct RemoveBet calls leave the stack untouched.
        if (_betTracks.Count > 0)
        {
            BetAction betAction = _betTracks.Pop();
            RemoveBet(betAction.betSlotCtrl, betAction.value);
        }
    }

    public void RemoveAllBets()
    {
        foreach (BetSlotController iter in _currentBettedList)
        {
            // The list is cleared after the loop, because changing a list inside foreach throws.
            iter.RemoveChip(iter.TotalBet);
        }
        _currentBettedList.Clear();
        _betTracks.Clear();
    }

    /// <summary>
    /// Sums every betted slot covering each number. Example: a slot on {1,2} with Payout 10 and a
    /// slot on {2} with Payout 36 give number 2 an occurance of 2 and a payout of 46.
    /// </summary>
    public Dictionary<int, BetResult> GetBetResultDict()
    {
        Dictionary<int, BetResult> betResultDict = new Dictionary<int, BetResult>();

        foreach (BetSlotController iter in _currentBettedList)
        {
            foreach (int iter2 in iter.numberList)
            {
                BetResult betResult;
                if (!betResultDict.ContainsKey(iter2))
                {
                    betResult = new BetResult()
                    {
                        number = iter2,
                        occurance = 1,
                        payout = iter.Payout,
                        netPayout = iter.NetPayout
                    };
                    betResultDict.Add(iter2, betResult);
                }
                else
                {
                    betResult = betResultDict[iter2];
                    ++betResult.occurance;
                    betResult.payout += iter.Payout;
                    betResult.netPayout += iter.NetPayout;
                    // BetResult is a class, so this stores the same object that was already
                    // updated.
                    betResultDict[iter2] = betResult;
                }               
            }
        }

        return betResultDict;
    }

    public float GetTotalBets()
    {
        float totalBet = 0f;
        foreach (BetSlotController iter in _currentBettedList)
        {
            totalBet += iter.TotalBet;
        }

        return totalBet;
    }

    /// <summary>
    /// One undo entry: the slot and the chip value to remove from it.
    /// </summary>
    private struct BetAction
    {
        public BetSlotController betSlotCtrl;
        public float value;
    }
}
