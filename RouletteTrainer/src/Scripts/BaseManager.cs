/*
 * Shared lifecycle for the scene managers. Awake deploys the game controller. Start records the
 * start time, wires the header's back and home buttons, then calls the SetupEventListeners and
 * InitializeViews hooks that subclasses override. OnDestroy reports the time spent and removes
 * listeners. A stack of page IDs records navigation: going back pops an ID and hands it to
 * BackToPreviousPageHandler, or opens the main menu scene when the stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseManager : MonoBehaviour
{
	public readonly List<int> ROULETTE_WHEEL_NUMBER_LIST = new List<int>(37)
	{
		0, 26, 3, 35, 12, 28, 7, 29, 18, 22, 9, 31, 14, 20, 1, 33, 16, 24, 5, 10, 23, 8, 30,
		11, 36, 13, 27, 6, 34, 17, 25, 2, 21, 4, 19, 15, 32
	};

	/// <summary>
	/// Holds 37 colors: green comes first, then black and red alternate, so index 0 is the only
	/// green entry.
	/// </summary>
	public readonly List<Color> ROULETTE_WHEEL_NUMBER_COLOR_LIST = new List<Color>(37) {
		Color.green, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red,
		Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black,
		Color.red, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red,
		Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black, Color.red, Color.black,
		Color.red
	};

	[Header("Header")]
	public HeaderController headerController;

	/// <summary>
	/// Page IDs pushed by GoToNextPage, with the most recent page on top; an ID equal to the
	/// current top is never pushed, so no two adjacent entries match.
	/// </summary>
	private Stack<int> _navigationTrackList;
	protected float _menuStartTime;

	public BaseManager()
	{
		_navigationTrackList = new Stack<int>();
	}

	protected virtual void Awake()
	{
		GameController.Instance.Deploy();
	}

	protected virtual void Start()
	{
		StartMenuTimeSpend();

		if (headerController != null)
		{
			headerController.onBackButtonClickEvent = BackToPreviousPage;
			headerController.onHomeButtonClickEvent = BackToMenu;
		}
		SetupEventListeners();
		InitializeViews();
	}

	protected virtual void Update()
	{
		// Escape counts as back only while the header shows its back button.
		if (headerController != null && headerController.GetVisibleBackButton() && Input.GetKeyUp(KeyCode.Escape))
		{
			BackToPreviousPage();
		}
	}

	protected virtual void OnDestroy()
	{
		EndMenuTimeSpend();
		CleanEventListeners();
	}

	protected virtual void SetupEventListeners()
	{
	}

	protected virtual void CleanEventListeners()
	{
	}

	protected virtual void InitializeViews()
	{
		if (!GameController.Instance.AudioMusicPlayer.isPlaying)
		{
			AudioClip backgroundMusic = Resources.Load(ConfigManager.RESOURCES_PATH_AUDIO_BACKGROUND_MUSIC) as AudioClip;
			GameController.Instance.AudioMusicPlayer.volume = 1;
			GameController.Instance.PlayMusic(backgroundMusic);
		}
	}

	public virtual void GoToNextPage(int pageID_)
	{
		// A repeat of the top is skipped, so calling GoToNextPage(1) twice leaves a single 1 on
		// the stack.
		if (_navigationTrackList.Count > 0)
		{
			if (_navigationTrackList.Peek() != pageID_)
			{
				_navigationTrackList.Push(pageID_);
			}
		}
		else
		{
			_navigationTrackList.Push(pageID_);
		}
	}

	public virtual void BackToPreviousPage()
	{
		if (_navigationTrackList.Count == 0)
		{
			BackToMenu();
		}
		else
		{
			BackToPreviousPageHandler(_navigationTrackList.Pop());
		}
	}

	public virtual void ClearAllNavigationPage()
	{
		_navigationTrackList.Clear();
	}

	public virtual void BackToMenu()
	{
		GameController.Instance.OpenScene(ConfigManager.SCENE_MAIN_MENU);
	}

	protected virtual void BackToPreviousPageHandler(int pageID_)
	{
	}

	protected virtual void StartMenuTimeSpend()
	{
		_menuStartTime = Time.realtimeSinceStartup;
	}

	protected virtual void EndMenuTimeSpend()
	{
		if (SceneManager.GetActiveScene().name == ConfigManager.SCENE_SPLASH)
		{
			return;
		}

		// Real time since startup ignores time scale, so paused time still counts; the seconds are
		// truncated when reported, so 12.9 becomes 12.
		float timespend = Time.realtimeSinceStartup - _menuStartTime;
		if (timespend <= 0)
		{
			return;
		}

		GameController.Instance.AnalyticMenuTimeSpent(SceneManager.GetActiveScene().name, (int)timespend);
	}

	protected void OnButtonSound()
	{
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK, 1);
	}
}
