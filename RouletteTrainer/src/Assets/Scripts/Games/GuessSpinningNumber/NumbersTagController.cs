/*
 * Fills a row of number tags in order and lets the player clear any filled tag by clicking it.
 * Awake collects every child NumberTag, and SetupNumberTag then activates the first N of them as
 * the current row. SetNumber writes into the tag at _currentIndex and advances the index. The
 * current list keeps filled tags before empty ones, so clearing a tag moves it to the end, steps
 * the index back and reports the cleared number through onNumberResetCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Numbers tag controller
/// <para> Description: Handles number tags actions </para>
/// </summary>
public class NumbersTagController : MonoBehaviour
{
	#region Field Properties

	/// <summary>
	/// Count of filled tags in _currentNumberTagList and the slot the next SetNumber writes to;
	/// reaching the list's count means the row is full.
	/// </summary>
	private int _currentIndex;

	#endregion

	#region Cache References

	/// <summary>
	/// Every child tag, active or not, in child order.
	/// </summary>
	private List<NumberTag> _fullNumberTagList = new List<NumberTag>();
	/// <summary>
	/// The active tags for the current round, ordered with filled tags first and empty tags after.
	/// </summary>
	private List<NumberTag> _currentNumberTagList = new List<NumberTag>();

	#endregion

	#region Delegates

	// On reselect delegate
	public delegate void NumberResetEvent(int number_);

	#endregion

	#region Events

	// On reselect fire
	public NumberResetEvent onNumberResetCallback;

	#endregion

	#region Accessors

	public bool IsInteractable
	{
		set
		{
			for (int i = 0; i < _fullNumberTagList.Count; i++)
			{
				_fullNumberTagList[i].IsInteractable = value;
			}
		}
	}

	#endregion

	#region Event Functions

	private void Awake()
	{
		SetupFullNumberTagList();
	}

	private void Start()
	{
		foreach (NumberTag numberTag in _fullNumberTagList)
		{
			AddListener(numberTag.Button, numberTag);
		}
	}

	private void OnDestroy()
	{
		foreach (NumberTag numberTag in _fullNumberTagList)
		{
			numberTag.Button.onClick.RemoveAllListeners();
		}
	}

	#endregion

	#region Method Functions

	private void AddListener(Button button_, NumberTag numberTag_)
	{
		button_.onClick.AddListener(() => OnNumberTagClicked(numberTag_));
	}

	/// <summary>
	/// Every child must carry a NumberTag, since the result is used without a null check; each tag
	/// is made active and clickable and given the configured empty text.
	/// </summary>
	public void SetupFullNumberTagList()
	{
		_fullNumberTagList.Clear();
		NumberTag numberTag;

		for (int i = 0; i < transform.childCount; i++)
		{
			numberTag = transform.GetChild(i).GetComponent<NumberTag>();
			numberTag.transform.SetSiblingIndex(i);

			numberTag.IsActive = true;
			numberTag.IsInteractable = true;
			numberTag.EmptyStringPrefix = ConfigManager.NUMBER_TAG_EMPTY_STRING_PREFIX;
			_fullNumberTagList.Add(numberTag);
		}
	}

	/// <summary>
	/// Clears every tag, then keeps the first numberOfNumberTags_ children active; with 6 tags and
	/// a value of 4, tags 0-3 form the current list and 4-5 are hidden. A value of zero or less
	/// hides them all and makes IsAllNumberTagSet true at once.
	/// </summary>
	public void SetupNumberTag(int numberOfNumberTags_)
	{
		_currentNumberTagList.Clear();
		NumberTag tag;

		for (int i = 0; i < _fullNumberTagList.Count; i++)
		{
			tag = _fullNumberTagList[i];
			tag.ResetNumber();

			tag.IsActive = i < numberOfNumberTags_;
			
			if (tag.IsActive)
			{
				_currentNumberTagList.Add(tag);
			}
		}

		_currentIndex = 0;
	}

	/// <summary>
	/// Whether every active number tag has been set
	/// </summary>
	public bool IsAllNumberTagSet()
	{
		return _currentIndex >= _currentNumberTagList.Count;
	}

	/// <summary>
	/// Only the current tags are searched; a negative number_ matches any empty tag, since empty
	/// tags hold -1.
	/// </summary>
	public bool IsNumberFound(int number_)
	{
		foreach (NumberTag numberTag in _currentNumberTagList)
		{
			if (numberTag.Number == number_)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Set the number to active number tag
	/// </summary>
	public bool SetNumber(int number_)
	{
		if (!IsAllNumberTagSet())
		{
			// Because filled tags sit first, _currentIndex points at the first empty active tag.
			_currentNumberTagList[_currentIndex].Number = number_;
			_currentIndex++;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Set the number and the color to active number tag
	/// </summary>
	public bool SetNumber(int number_, Color textColor_, Color backgroundColor_)
	{
		// Same slot rule as the plain overload, but it also overrides the tag's colors;
		// ResetNumber later restores the cached ones.
		if (!IsAllNumberTagSet())
		{
			var nt = _currentNumberTagList[_currentIndex];

			nt.Number = number_;
			nt.SetTextColor(textColor_);
			nt.SetBackgroundColor(backgroundColor_);

			_currentIndex++;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Get picked numbers list
	/// </summary>
	public List<int> GetPickedNumbers()
	{
		List<int> list = new List<int>();

		for (int i = 0; i < _currentNumberTagList.Count; i++)
		{
			var number = _currentNumberTagList[i].Number;
			// Skips empty tags, so the result has one entry per filled tag, in list order.
			if (number >= 0)
			{
				list.Add(number);
			}
		}

		return list;
	}

	/// <summary>
	/// Every current tag holding number_ blinks, and the rest are dimmed to 30% text alpha until
	/// ResetNumber restores it.
	/// </summary>
	public void HighlightNumberTagByNumber(int number_)
	{
		foreach (NumberTag numberTag in _currentNumberTagList)
		{
			if (numberTag.Number == number_)
			{
				numberTag.PlayBlinkEffect();
			}
			else
			{
				numberTag.SetTextAlpha(0.3f);
			}
		}
	}

	/// <summary>
	/// On number tag click
	/// </summary>
	private void OnNumberTagClicked(NumberTag numberTag_)
	{
		// Read before ResetNumber sets the tag to -1, so the callback receives the cleared value.
		int cacheNumber = numberTag_.Number;

		if (numberTag_.ResetNumber()) 
		{
			// Moving the cleared tag to the end keeps filled tags ahead of empty ones. For
			// example, with [A=5, B=7, C empty] and index 2, clicking A gives [B, C, A] and index
			// 1, so the next SetNumber fills C. The sibling move mirrors this order on screen.
			_currentNumberTagList.Remove(numberTag_);
			_currentNumberTagList.Insert(_currentNumberTagList.Count, numberTag_);

			numberTag_.transform.SetAsLastSibling();
			_currentIndex--;

			if (onNumberResetCallback != null)
			{
				onNumberResetCallback(cacheNumber);
			}
		}
	}
	#endregion
}
