/*
 * Drives a two-state roulette analysis screen: in Betting the player places one-unit chips on a
 * bet table, and in Analysis those bets become a wheel overlay and a board of outcome rows.
 * Entering Analysis reads the bet results and total stake from the bet table. A coroutine then
 * runs three steps in order: it marks unbet runs of the wheel with pooled cutoff images, groups
 * numbers by equal net payout into result data, and spawns one pooled item per result. Spawned
 * objects are tracked in two lists so that leaving Analysis or the menu can return them to their
 * pools, and the sort toggles reorder the spawned items in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnalysisManager : BaseManager
{
	#region Data Type

	/// <summary>
	/// Values double as page ids for the base navigation: they are cast to int for GoToNextPage and
	/// cast back in BackToPreviousPageHandler.
	/// </summary>
	public enum AnalysisState
	{
		Betting,
		Analysis
	}

	/// <summary>
	/// Selects the comparer that SortAnalysisBoard applies to the spawned items.
	/// </summary>
	public enum AnalysisBoardSortType
	{
		ByNumbers,
		ByPayout,
		ByChances,
		ByNetPayout
	}

	#endregion
	#region Variable

	/// <summary>
	/// Current screen state; Betting is the first enum member and so its default, which makes Start
	/// show the betting view unless ChangeState ran earlier.
	/// </summary>
	private AnalysisState state;
	/// <summary>
	/// Cutoff objects drawn from the ROULETTE_CUTOFF pool, kept so ClearRouletteCutoffs can return
	/// each one.
	/// </summary>
	private List<GameObject> _rouletteCutoffGameObjectList = new List<GameObject>();
	/// <summary>
	/// Controllers of the spawned result items; SortAnalysisBoard reorders this list and
	/// ClearAnalysisItems returns its objects to the pool.
	/// </summary>
	private List<AnalysisItemController> _analysisItemControllerList = new List<AnalysisItemController>();
	/// <summary>
	/// Created on the first analysis and cleared, not replaced, on later ones.
	/// </summary>
	private List<AnalysisResultData> _analysisResultDataList;
	/// <summary>
	/// Total stake read from the bet table when Analysis is entered; every net payout and the
	/// no-win row subtract it.
	/// </summary>
	private float _totalBets;

	[Header("Betting")]
	[SerializeField] private GameObject _bettingHolder;
	[SerializeField] private BetTableController _betTableController;
	[SerializeField] private Button _btnAnalysis;
	[SerializeField] private Button _btnUndoBet;
	[SerializeField] private Button _btnClearBets;

	[Header("Analysis")]
	[SerializeField] private GameObject _analysisHolder;
	[SerializeField] private GameObject _rouletteWheelCutoffHolder;
	[SerializeField] private GameObject _analysisItemsHolder;
	[SerializeField] private GameObject _analysisRouletteWheel;
	[SerializeField] private GameObject _analysisProfitChances;
	[SerializeField] private GameObject _analysisBoardHeader;
	[SerializeField] private Text _txtProfitChances;
	[SerializeField] private Text _txtNoDataToAnalysis;
	[SerializeField] private Toggle _toggleSortAnalysisByNumbers;
	[SerializeField] private Toggle _toggleSortAnalysisByPayout;
	[SerializeField] private Toggle _toggleSortAnalysisByChances;
	[SerializeField] private Toggle _toggleSortAnalysisByNetPayout;
	[SerializeField] private Image _imgSortAnalysisByNumbers;
	[SerializeField] private Image _imgSortAnalysisByPayout;
	[SerializeField] private Image _imgSortAnalysisByChances;
	[SerializeField] private Image _imgSortAnalysisByNetPayout;
	/// <summary>
	/// Row colors chosen by the sign of a result's net payout: above zero, below zero, or exactly
	/// zero.
	/// </summary>
	[SerializeField] private Color _colorWin;
	[SerializeField] private Color _colorLoss;
	[SerializeField] private Color _colorFair;

	#endregion

	#region Base Method

	protected override void Start()
	{
		base.Start();
		// Shows the view of whatever state is current at this point.
		StateHandler();
	}

	protected override void BackToPreviousPageHandler(int pageID_)
	{
		base.BackToPreviousPageHandler(pageID_);
		// When the requested page is the state already shown, the base navigation performs the
		// back step; otherwise the id is cast back to a state and shown without recording history.
		if (pageID_ == (int)state)
			BackToPreviousPage();
		else
			ChangeState((AnalysisState)pageID_);
	}

	public override void BackToMenu()
	{
		// Pooled objects are handed back to their pools before those pools are removed below.
		ClearRouletteCutoffs();
		ClearAnalysisItems();
		ClearPoolObjects();
		base.BackToMenu();
	}

	protected override void SetupEventListeners()
	{
		// Each listener added here has a matching RemoveAllListeners in CleanEventListeners.
		base.SetupEventListeners();
		_btnAnalysis.onClick.AddListener(OnAnalysis);
		_btnUndoBet.onClick.AddListener(OnUndoBet);
		_btnClearBets.onClick.AddListener(OnClearBets);
		_toggleSortAnalysisByNumbers.onValueChanged.AddListener(OnSortAnalysisByNumbers);
		_toggleSortAnalysisByPayout.onValueChanged.AddListener(OnSortAnalysisByPayout);
		_toggleSortAnalysisByChances.onValueChanged.AddListener(OnSortAnalysisByChances);
		_toggleSortAnalysisByNetPayout.onValueChanged.AddListener(OnSortAnalysisByNetPayout);
	}

	protected override void CleanEventListeners()
	{
		base.CleanEventListeners();
		_btnAnalysis.onClick.RemoveAllListeners();
		_btnUndoBet.onClick.RemoveAllListeners();
		_btnClearBets.onClick.RemoveAllListeners();
		_toggleSortAnalysisByNumbers.onValueChanged.RemoveAllListeners();
		_toggleSortAnalysisByPayout.onValueChanged.RemoveAllListeners();
		_toggleSortAnalysisByChances.onValueChanged.RemoveAllListeners();
		_toggleSortAnalysisByNetPayout.onValueChanged.RemoveAllListeners();
	}

	protected override void InitializeViews()
	{
		base.InitializeViews();
		_totalBets = 0;
		// The profit text stays empty until an analysis fills it.
		_txtProfitChances.text = string.Empty;
		// The chip pool registered here is the one BetSlotController.CreateChip draws from when a
		// bet is placed.
		SetupPoolObjects();
		SetVisibleBettingHolder(false);
		SetVisibleAnalysisHolder(false);
		// Arrow images start out matching each toggle's current value, which is the same mapping
		// the sort handlers apply when a toggle changes.
		SetFlipSortAnalysisByNumbers(_toggleSortAnalysisByNumbers.isOn);
		SetFlipSortAnalysisByPayout(_toggleSortAnalysisByPayout.isOn);
		SetFlipSortAnalysisByChances(_toggleSortAnalysisByChances.isOn);
		SetFlipSortAnalysisByNetPayout(_toggleSortAnalysisByNetPayout.isOn);
		// Every bet slot click reaches OnBet through this callback.
		_betTableController.Setup(OnBet);
	}

	private void SetupPoolObjects()
	{
		// Each pool is registered and set up under its prefab key cast to int, the same id later
		// passed to GetObjectByID and DestroyObjectByID.
		var prefabKey = PrefabKey.CHIP;
		var objectPoolData = GameController.Instance.DataManager.GetObjectPoolDataByPrefabKey(prefabKey, 30, true);
		GameController.Instance.ObjectPoolManager.InsertObjectPoolData((int)prefabKey, objectPoolData);
		GameController.Instance.ObjectPoolManager.SetupObjectPoolDataByID((int)prefabKey);

		prefabKey = PrefabKey.ROULETTE_CUTOFF;
		objectPoolData = GameController.Instance.DataManager.GetObjectPoolDataByPrefabKey(prefabKey, 19, false);
		GameController.Instance.ObjectPoolManager.InsertObjectPoolData((int)prefabKey, objectPoolData);
		GameController.Instance.ObjectPoolManager.SetupObjectPoolDataByID((int)prefabKey);

		prefabKey = PrefabKey.ANALYSIS_ITEM;
		objectPoolData = GameController.Instance.DataManager.GetObjectPoolDataByPrefabKey(prefabKey, 5, true);
		GameController.Instance.ObjectPoolManager.InsertObjectPoolData((int)prefabKey, objectPoolData);
		GameController.Instance.ObjectPoolManager.SetupObjectPoolDataByID((int)prefabKey);
	}

	private void ClearPoolObjects()
	{
		GameController.Instance.ObjectPoolManager.RemovePooledObjectsByID((int)PrefabKey.CHIP);
		GameController.Instance.ObjectPoolManager.RemovePooledObjectsByID((int)PrefabKey.ROULETTE_CUTOFF);
		GameController.Instance.ObjectPoolManager.RemovePooledObjectsByID((int)PrefabKey.ANALYSIS_ITEM);
	}

	#endregion

	#region State

	public void ChangeState(AnalysisState newState_, bool keepNavigationHistory_ = false)
	{
		// Switching to the state already shown only logs a warning, so the hide and show handlers
		// never run twice for one state.
		if (state != newState_) {
			OldStateHandler();
			// The outgoing state is recorded as a page before the switch, so a later back step can
			// return to it.
			if (keepNavigationHistory_)
				GoToNextPage((int)state);
			state = newState_;
			StateHandler();
		}
		else
			GameController.Instance.LogWarning("Change NumberTrainingState failed, changing to same state.");
	}

	/// <summary>
	/// Hides the view of the state being left; leaving Analysis also returns its cutoffs and items
	/// to the pools, so the next analysis starts from empty lists.
	/// </summary>
	private void OldStateHandler()
	{
		switch (state) {
		case AnalysisState.Betting:  SetVisibleBettingHolder(false); break;
		case AnalysisState.Analysis: SetVisibleAnalysisHolder(false); ClearRouletteCutoffs(); ClearAnalysisItems(); break;
		}
	}

	private void StateHandler()
	{
		switch (state) {
		case AnalysisState.Betting:  SetVisibleBettingHolder(true); BettingHandler(); break;
		case AnalysisState.Analysis: SetVisibleAnalysisHolder(true); AnalysisHandler(); break;
		}
	}

	#endregion
	#region Betting

	private void BettingHandler()
	{
	}

	#endregion
	#region Analysis

	private void AnalysisHandler()
	{
		// Keys of this dictionary are treated as the wheel numbers that carry a bet.
		var betResultDict = _betTableController.GetBetResultDict();
		_totalBets = _betTableController.GetTotalBets();

		// With no bets, the wheel, profit chances and board header are hidden, the no-data text is
		// shown, and nothing is built.
		var hasData = betResultDict.Count > 0;

		SetVisibleAnalysisRouletteWheel(hasData);
		SetVisibleAnalysisProfitChances(hasData);
		SetVisibleAnalysisBoardHeader(hasData);
		SetVisibleNoDataToAnalysisText(!hasData);

		if (!hasData)
			return;

		// Runs the wheel, data and board steps in sequence; the board step reads the list that the
		// data step fills.
		StartCoroutine(SetupAnalysisViewsCoroutine(betResultDict));
	}

	private IEnumerator SetupAnalysisViewsCoroutine(Dictionary<int, BetResult> betResultDict_)
	{
		yield return UpdateRouletteWheelView(betResultDict_);
		yield return GenerateAnalysisResultDataList(betResultDict_);
		yield return UpdateAnalysisResult();
	}

	/// <summary>
	/// Walks the wheel order and collects the unbet numbers, plus the length of each unbroken run
	/// of them. For a wheel order a, b, c, d, e with bets on b and e: a opens a run, b ends it, and
	/// c and d form a second run. The result is numberList a, c, d and numberOfSegmentList 1, 2.
	/// Runs are not joined across the end and start of the list.
	/// </summary>
	private IEnumerator UpdateRouletteWheelView(Dictionary<int, BetResult> betResultDict_)
	{
		var numberList = new List<int>();
		var numberOfSegmentList = new List<int>();
		var isLinked = false;

		foreach (var number in ROULETTE_WHEEL_NUMBER_LIST) {
			if (!betResultDict_.ContainsKey(number)) {
				// isLinked is true while the previous number was also unbet, so this number
				// extends the current run instead of opening a new one.
				if (!isLinked) {
					numberOfSegmentList.Add(1);
					isLinked = true;
				}
				else
					numberOfSegmentList[numberOfSegmentList.Count - 1]++;

				numberList.Add(number);
			}
			else
				isLinked = false;
		}

		yield return SetupRouletteCutoffs(numberList, numberOfSegmentList);
	}

	/// <summary>
	/// Places one cutoff image per run of unbet numbers, rotated to the run's last number and
	/// filled to cover the run's share of the wheel.
	/// </summary>
	private IEnumerator SetupRouletteCutoffs(List<int> numberList_, List<int> numberOfSegmentList_)
	{
		if (numberList_.Count == 0 || numberOfSegmentList_.Count == 0)
			yield return 0;

		var count = 0;

		for (var i = 0; i < numberOfSegmentList_.Count; ++i) {
			// The running total of run lengths indexes the last number of each run: with runs 1
			// and 2 over a, c, d, count reaches 1 and then 3, picking a and then d.
			count += numberOfSegmentList_[i];
			var rouletteNumber = numberList_[count - 1];
			var index = ROULETTE_WHEEL_NUMBER_LIST.IndexOf(rouletteNumber);
			// The angle is the wheel position of that last number times the section angle, plus a
			// fixed offset.
			var angle = index * ConfigManager.ROULETTE_SECTION_ANGLE + 4.864865f;
			var newRouletteCutoffGO = GameController.Instance.ObjectPoolManager.GetObjectByID((int)PrefabKey.ROULETTE_CUTOFF);
			newRouletteCutoffGO.transform.SetParent(_rouletteWheelCutoffHolder.transform, false);
			newRouletteCutoffGO.transform.localEulerAngles = Vector3.forward * angle;
			var imgRouletteCutoff = newRouletteCutoffGO.GetComponent<Image>();
			// Each number covers one wheel-list-count share of the full fill, so a run of 2
			// numbers fills twice that share.
			imgRouletteCutoff.fillAmount = (1.0f / ROULETTE_WHEEL_NUMBER_LIST.Count) * numberOfSegmentList_[i];
			_rouletteCutoffGameObjectList.Add(newRouletteCutoffGO);
		}

		yield return 0;
	}

	/// <summary>
	/// Hands every tracked cutoff back to its pool and empties the list, so a later clear does not
	/// return them a second time.
	/// </summary>
	private void ClearRouletteCutoffs()
	{
		foreach (var item in _rouletteCutoffGameObjectList)
			GameController.Instance.ObjectPoolManager.DestroyObjectByID((int)PrefabKey.ROULETTE_CUTOFF, item);

		_rouletteCutoffGameObjectList.Clear();
	}

	/// <summary>
	/// Builds one result row per distinct net payout, then a final row for the numbers that win
	/// nothing.
	/// </summary>
	private IEnumerator GenerateAnalysisResultDataList(Dictionary<int, BetResult> betResultDict_)
	{
		// start aggregate the analysis result by net payout
		var sortedBetResultList = new List<BetResult>(betResultDict_.Values);
		// The grouping below merges only neighbouring entries with equal net payout, so it relies
		// on this sort placing equal values next to each other.
		sortedBetResultList.Sort(new SortBetResultByNetPayout());

		foreach (var betResult in sortedBetResultList)
			Debug.Log(betResult.number + ": occurance-" + betResult.occurance + ", net payout-" + betResult.netPayout);

		if (_analysisResultDataList != null)
			_analysisResultDataList.Clear();
		else
			_analysisResultDataList = new List<AnalysisResultData>();

		// tempBetResult holds the previous entry of the current group and tempNumbers holds the
		// group's numbers; a null tempBetResult marks the start of the first group.
		BetResult tempBetResult = null;
		List<int> tempNumbers = null;

		foreach (var betResult in sortedBetResultList) {
			if (tempBetResult == null) {
				tempNumbers = new List<int>();
				tempBetResult = betResult;
			}

			// A change in net payout closes the current group as a row: its numbers in ascending
			// order, the payout of its last entry, and chances equal to how many numbers it holds.
			// For entries in the order 5, 2, 9 with net payouts 70, 70, 10, the rows are {2, 5}
			// with 2 chances and {9} with 1 chance.
			if (tempBetResult.netPayout != betResult.netPayout) {
				tempNumbers.Sort(new SortIntByAscendingOrder());
				var newAnalysisResultData = new AnalysisResultData() {
					numbers = tempNumbers.ToArray(),
					payout = tempBetResult.payout,
					chances = tempNumbers.Count,
					netPayout = tempBetResult.netPayout
				};
				_analysisResultDataList.Add(newAnalysisResultData);
				tempBetResult = null;
				tempNumbers.Clear();
				tempNumbers = new List<int>();
			}

			// The current entry always joins the group, whether it continues the old group or
			// opens a new one.
			tempNumbers.Add(betResult.number);
			tempBetResult = betResult;
		}

		// The last group never meets a differing entry inside the loop, so it is closed here.
		if (tempNumbers.Count > 0) {
			tempNumbers.Sort(new SortIntByAscendingOrder());
			var newAnalysisResultData = new AnalysisResultData() {
				numbers = tempNumbers.ToArray(),
				payout = tempBetResult.payout,
				chances = tempNumbers.Count,
				netPayout = tempBetResult.netPayout
			};
			_analysisResultDataList.Add(newAnalysisResultData);
		}

		// update net payout
		yield return UpdateAnalysisResultDataListNetPayout();

		// add no win record of each analysis
		var totalNumbers = betResultDict_.Count;
		// This row is added after the net payouts were recalculated, so its net payout is set
		// directly to the loss of the whole stake. Its chances are the wheel numbers that have no
		// entry in the result dictionary.
		var newNonWinAnalysisResultData = new AnalysisResultData() {
			numbers = new int[0],
			payout = -_totalBets,
			chances = (ROULETTE_WHEEL_NUMBER_LIST.Count - totalNumbers),
			netPayout = -_totalBets
		};
		_analysisResultDataList.Add(newNonWinAnalysisResultData);

		yield return 0;
	}

	/// <summary>
	/// Recomputes every row's net payout as payout minus the total stake, replacing the value
	/// copied from the bet results; a row paying 72 on a stake of 5 gets 67.
	/// </summary>
	private IEnumerator UpdateAnalysisResultDataListNetPayout()
	{
		for (var i = 0; i < _analysisResultDataList.Count; ++i)
			_analysisResultDataList[i].netPayout = _analysisResultDataList[i].payout - _totalBets;

		yield return 0;
	}

	/// <summary>
	/// Spawns one pooled item per result row in list order, fills and colors it, and then shows the
	/// summed chance of a net profit.
	/// </summary>
	private IEnumerator UpdateAnalysisResult()
	{
		var totalProfitChances = 0.0f;

		foreach (var analysisResult in _analysisResultDataList) {
			var newAnalysisItemGO = GameController.Instance.ObjectPoolManager.GetObjectByID((int)PrefabKey.ANALYSIS_ITEM);
			newAnalysisItemGO.transform.SetParent(_analysisItemsHolder.transform, false);
			var analysisItemCtrl = newAnalysisItemGO.GetComponent<AnalysisItemController>();
			analysisItemCtrl.SetAnalysisResultData(analysisResult);
			analysisItemCtrl.SetNumbers(analysisResult.numbers);
			analysisItemCtrl.SetPayout(analysisResult.payout);
			// Chances are shown as the row's number count divided by the wheel list count,
			// formatted as a percentage.
			analysisItemCtrl.SetChances(string.Format("{0:P}", ((float)analysisResult.chances / ROULETTE_WHEEL_NUMBER_LIST.Count)));
			analysisItemCtrl.SetNetWinLoss(analysisResult.netPayout);

			Color itemColor;
			if (analysisResult.netPayout > 0) {
				itemColor = _colorWin;
				// Only rows with a positive net payout count toward the profit chance; break-even
				// rows do not.
				totalProfitChances += analysisResult.chances;
			}
			else if (analysisResult.netPayout < 0)
				itemColor = _colorLoss;
			else
				itemColor = _colorFair;

			analysisItemCtrl.SetColor(itemColor);
			_analysisItemControllerList.Add(analysisItemCtrl);
		}

		SetProfitChancesTextView(totalProfitChances / ROULETTE_WHEEL_NUMBER_LIST.Count);
		// Item sizes are updated only after the end of the frame in which all the items were
		// parented and filled.
		yield return new WaitForEndOfFrame();

		foreach (var item in _analysisItemControllerList)
			item.UpdateSize();
	}

	/// <summary>
	/// Sorts the controller list, then sets each item's sibling index to its list position so the
	/// holder's child order follows the sort; the toggle state passed in decides ascending or
	/// descending order.
	/// </summary>
	private IEnumerator SortAnalysisBoard(AnalysisBoardSortType sortType_, bool ascendingOrder_)
	{
		switch (sortType_) {
		case AnalysisBoardSortType.ByNumbers:   _analysisItemControllerList.Sort(new SortAnalysisItemControllerByNumbers(ascendingOrder_)); break;
		case AnalysisBoardSortType.ByPayout:    _analysisItemControllerList.Sort(new SortAnalysisItemControllerByPayout(ascendingOrder_)); break;
		case AnalysisBoardSortType.ByChances:   _analysisItemControllerList.Sort(new SortAnalysisItemControllerByChances(ascendingOrder_)); break;
		case AnalysisBoardSortType.ByNetPayout: _analysisItemControllerList.Sort(new SortAnalysisItemControllerByNetPayout(ascendingOrder_)); break;
		}

		for (var i = 0; i < _analysisItemControllerList.Count; ++i)
			_analysisItemControllerList[i].transform.SetSiblingIndex(i);

		yield return 0;
	}

	/// <summary>
	/// Returns each item's game object to the analysis item pool and empties the list.
	/// </summary>
	private void ClearAnalysisItems()
	{
		foreach (var item in _analysisItemControllerList)
			GameController.Instance.ObjectPoolManager.DestroyObjectByID((int)PrefabKey.ANALYSIS_ITEM, item.gameObject);
			
		_analysisItemControllerList.Clear();
	}

	#endregion
	#region Button

	private void OnBet(BetSlotController betSlotCtrl_)
	{
		// Every click stakes one unit on the clicked slot.
		_betTableController.PlaceBet(betSlotCtrl_, 1.0f);
		GameController.Instance.PlaySFX(SoundName.SFS_PLACE_CHIP);
	}

	private void OnAnalysis()
	{
		// Keeps navigation history, so backing out of Analysis returns to Betting.
		ChangeState(AnalysisState.Analysis, true);
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	private void OnUndoBet()
	{
		_betTableController.UndoBet();
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	private void OnClearBets()
	{
		_betTableController.RemoveAllBets();
		// Also zeroes the cached stake; it is read from the bet table again when Analysis is next
		// entered.
		_totalBets = 0;
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	/// <summary>
	/// Each sort handler flips its arrow and reorders the board, with an on toggle meaning
	/// ascending order.
	/// </summary>
	private void OnSortAnalysisByNumbers(bool isOn_)
	{
		SetFlipSortAnalysisByNumbers(isOn_);
		StartCoroutine(SortAnalysisBoard(AnalysisBoardSortType.ByNumbers, isOn_));
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	private void OnSortAnalysisByPayout(bool isOn_)
	{
		SetFlipSortAnalysisByPayout(isOn_);
		StartCoroutine(SortAnalysisBoard(AnalysisBoardSortType.ByPayout, isOn_));
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	private void OnSortAnalysisByChances(bool isOn_)
	{
		SetFlipSortAnalysisByChances(isOn_);
		StartCoroutine(SortAnalysisBoard(AnalysisBoardSortType.ByChances, isOn_));
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	private void OnSortAnalysisByNetPayout(bool isOn_)
	{
		SetFlipSortAnalysisByNetPayout(isOn_);
		StartCoroutine(SortAnalysisBoard(AnalysisBoardSortType.ByNetPayout, isOn_));
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
	}

	#endregion
	#region Tweak

	private void SetVisibleBettingHolder(bool isVisible_)
	{
		_bettingHolder.SetActive(isVisible_);
	}

	private void SetVisibleAnalysisHolder(bool isVisible_)
	{
		_analysisHolder.SetActive(isVisible_);
	}

	private void SetVisibleAnalysisRouletteWheel(bool isVisible_)
	{
		_analysisRouletteWheel.SetActive(isVisible_);
	}

	private void SetVisibleAnalysisProfitChances(bool isVisible_)
	{
		_analysisProfitChances.SetActive(isVisible_);
	}

	private void SetVisibleAnalysisBoardHeader(bool isVisible_)
	{
		_analysisBoardHeader.SetActive(isVisible_);
	}

	private void SetVisibleNoDataToAnalysisText(bool isVisible_)
	{
		_txtNoDataToAnalysis.gameObject.SetActive(isVisible_);
	}

	private void SetProfitChancesTextView(float profitChances_)
	{
		var numberFormat = string.Empty;
		// The fractional part of the percentage decides the format. For example, 0.25 becomes 25
		// with remainder 0, so P0 prints it without decimals, while a fractional percentage keeps
		// the plain P format and its default decimals.
		var remainderOfDecimalNumber = profitChances_ * 100 % 1;

		if (remainderOfDecimalNumber == 0.0f)
			numberFormat = "0";

		_txtProfitChances.text = profitChances_.ToString("P" + numberFormat);
	}

	/// <summary>
	/// An on toggle leaves the arrow upright (y scale 1); off mirrors it vertically (y scale -1).
	/// </summary>
	private void SetFlipSortAnalysisByNumbers(bool isFlip_)
	{
		_imgSortAnalysisByNumbers.transform.localScale = new Vector3(1.0f, isFlip_ ? 1.0f : -1.0f, 1.0f);
	}

	private void SetFlipSortAnalysisByPayout(bool isFlip_)
	{
		_imgSortAnalysisByPayout.transform.localScale = new Vector3(1.0f, isFlip_ ? 1.0f : -1.0f, 1.0f);
	}

	private void SetFlipSortAnalysisByChances(bool isFlip_)
	{
		_imgSortAnalysisByChances.transform.localScale = new Vector3(1.0f, isFlip_ ? 1.0f : -1.0f, 1.0f);
	}

	private void SetFlipSortAnalysisByNetPayout(bool isFlip_)
	{
		_imgSortAnalysisByNetPayout.transform.localScale = new Vector3(1.0f, isFlip_ ? 1.0f : -1.0f, 1.0f);
	}

	#endregion
}

/// <summary>
/// One board row: the winning numbers, what they pay, how many wheel numbers share that result, and
/// the payout minus the total stake.
/// </summary>
public class AnalysisResultData
{
	public int[] numbers;
	public float payout;
	public int chances;
	public float netPayout;
}

/// <summary>
/// Orders rows from highest to lowest net payout.
/// </summary>
public class SortAnalysisResultDataByNetPayout : IComparer<AnalysisResultData>
{
	public int Compare(AnalysisResultData a, AnalysisResultData b)
	{
		if (a.netPayout > b.netPayout)
			return -1;
		if (a.netPayout < b.netPayout)
			return 1;
		return 0;
	}
}

/// <summary>
/// Ascending integer order, taken from the sign of a minus b.
/// </summary>
public class SortIntByAscendingOrder : IComparer<int>
{
	public int Compare(int a, int b)
	{
		return Mathf.RoundToInt(a - b);
	}
}

/// <summary>
/// Compares rows by how many numbers they hold, not by the numbers' values; descending order
/// negates the difference.
/// </summary>
public class SortAnalysisItemControllerByNumbers : IComparer<AnalysisItemController>
{
	private bool _ascendingOrder;

	public SortAnalysisItemControllerByNumbers(bool ascendingOrder_)
	{
		this._ascendingOrder = ascendingOrder_;
	}

	public int Compare(AnalysisItemController a, AnalysisItemController b)
	{
		return (Mathf.RoundToInt((_ascendingOrder ? 1 : -1) * (a.AnalysisResultData.numbers.Length - b.AnalysisResultData.numbers.Length)));
	}
}

/// <summary>
/// Uses explicit comparisons because payout is a float; equal payouts return 0.
/// </summary>
public class SortAnalysisItemControllerByPayout : IComparer<AnalysisItemController>
{
	private bool _ascendingOrder;

	public SortAnalysisItemControllerByPayout(bool ascendingOrder_)
	{
		this._ascendingOrder = ascendingOrder_;
	}

	public int Compare(AnalysisItemController a, AnalysisItemController b)
	{
		if (a.AnalysisResultData.payout > b.AnalysisResultData.payout)
			return _ascendingOrder ? 1 : -1;
		if (a.AnalysisResultData.payout < b.AnalysisResultData.payout)
			return _ascendingOrder ? -1 : 1;
		return 0;
	}
}

/// <summary>
/// Compares rows by chance count, with the difference negated for descending order.
/// </summary>
public class SortAnalysisItemControllerByChances : IComparer<AnalysisItemController>
{
	private bool _ascendingOrder;

	public SortAnalysisItemControllerByChances(bool ascendingOrder_)
	{
		this._ascendingOrder = ascendingOrder_;
	}

	public int Compare(AnalysisItemController a, AnalysisItemController b)
	{
		return (Mathf.RoundToInt((_ascendingOrder ? 1 : -1) * (a.AnalysisResultData.chances - b.AnalysisResultData.chances)));
	}
}

/// <summary>
/// Same pattern as the payout comparer, applied to net payout.
/// </summary>
public class SortAnalysisItemControllerByNetPayout : IComparer<AnalysisItemController>
{
	private bool _ascendingOrder;

	public SortAnalysisItemControllerByNetPayout(bool ascendingOrder_)
	{
		this._ascendingOrder = ascendingOrder_;
	}

	public int Compare(AnalysisItemController a, AnalysisItemController b)
	{
		if (a.AnalysisResultData.netPayout > b.AnalysisResultData.netPayout)
			return _ascendingOrder ? 1 : -1;
		if (a.AnalysisResultData.netPayout < b.AnalysisResultData.netPayout)
			return _ascendingOrder ? -1 : 1;
		return 0;
	}
}
