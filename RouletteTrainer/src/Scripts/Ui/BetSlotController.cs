/*
 * Represents one clickable bet area: it holds a bet type and its numbers, tracks the amount staked
 * on it, shows that stake as one pooled chip, and passes clicks to the callback given in Setup.
 * Its payout rate comes from the bet data looked up by bet type in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BetSlotController : MonoBehaviour
{
	public BetType betType;
	public List<int> numberList;

	public bool IsDebug {
		set {
			var color = _img.color;
			color.a = (value ? 0.6f : 0);
			_img.color = color;
		}
	}

	public float TotalBet { get; private set; }
	/// <summary>
	/// With a payout rate of 35 and a stake of 2, NetPayout is 70 and Payout, which adds the stake
	/// back, is 72.
	/// </summary>
	public float Payout { get { return NetPayout + TotalBet; } }
	public float NetPayout { get { return _betData.payoutRate * TotalBet; } }

	public delegate void OnBetDelegate(BetSlotController betSlotButton_);

	private OnBetDelegate _onBetCallback;
	private Image _img;
	private Button _btn;
	private Transform _trChipHolder;
	private ChipController _chipCtrl;
	private BetData _betData;

	private void Awake()
	{
		_img = GetComponent<Image>();
		if (_img == null)
			_img = GetComponentInChildren<Image>();

		_btn = GetComponent<Button>();
	}

	private void Start()
	{
		// An unknown bet type disables the slot, which through OnDisable also removes its click
		// listener.
		if (!GameController.Instance.DataManager.BetDataDict.ContainsKey(betType)) {
			this.enabled = false;
			GameController.Instance.LogError("{0} not found in betDataDict", betType);
			return;
		}

		_betData = GameController.Instance.DataManager.BetDataDict[betType];
	}

	public void Setup(OnBetDelegate onBetCallback_, Transform chipHolder_)
	{
		_onBetCallback = onBetCallback_;
		_trChipHolder = chipHolder_;

		// reset total bet
		TotalBet = 0;
	}

	/// <summary>
	/// A stake pushed below zero is clamped to zero and draws no chip; the first positive stake
	/// creates the chip, and later stakes update its quantity.
	/// </summary>
	public void AddChip(float value_)
	{
		TotalBet += value_;
		if (TotalBet < 0)
			TotalBet = 0;

		if (TotalBet == 0)
			return;

		if (_chipCtrl == null)
			_chipCtrl = CreateChip(TotalBet);
		else
			_chipCtrl.Quantity = (int)TotalBet;
	}

	/// <summary>
	/// Once the stake reaches zero or below, the chip's Remove is called, the reference is dropped,
	/// and the stake is reset to zero.
	/// </summary>
	public void RemoveChip(float value_)
	{
		TotalBet -= value_;
		if (_chipCtrl != null)
			_chipCtrl.Setup((int)TotalBet);

		if (TotalBet > 0)
			return;

		if (_chipCtrl != null) {
			_chipCtrl.Remove();
			_chipCtrl = null;
		}

		TotalBet = 0;
	}

	private ChipController CreateChip(float value_)
	{
		var goChip = GameController.Instance.ObjectPoolManager.GetObjectByID((int)PrefabKey.CHIP);
		goChip.transform.SetParent(_trChipHolder, false);
		goChip.transform.position = transform.position;
		var chipCtrl = goChip.GetComponent<ChipController>();
		chipCtrl.Setup((int)value_);
		return chipCtrl;
	}

	private void OnEnable()
	{
		_btn.onClick.AddListener(OnBet);
	}

	private void OnDisable()
	{
		_btn.onClick.RemoveListener(OnBet);
	}

	private void OnBet()
	{
		if (_onBetCallback == null)
			return;

		_onBetCallback(this);
	}
}
