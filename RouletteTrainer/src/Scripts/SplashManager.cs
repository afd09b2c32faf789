/*
 * Runs the splash scene. The overlay starts opaque and fades out while the splash music fades in
 * from silence. After a hold, the overlay fades back in while the music fades out. When the
 * sequence completes, the music stops and the main menu opens. A ball pivot spins in a loop
 * throughout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SplashManager : BaseManager
{

	[SerializeField]
	[Header("Screen Transition")]
	private Image _imgScreenTransition = null;
	[Header("Animation")]
	[SerializeField]
	private RectTransform _rtBallPivot = null;
	[SerializeField]
	private float _screenTransitionDuration = 3.0f;
	[SerializeField]
	private float _screenTransitionStayDuration = 1.0f;
	[SerializeField]
	private float _ballSpinSpeed = 10.0f;

	protected override void Awake()
	{
		base.Awake();
		// Set opaque in Awake so the scene stays hidden until the fade-out in InitializeViews
		// begins.
		SetScreenTransitionAlpha(1);
	}

	/// <summary>
	/// Does not call base, so the background-music check there is skipped and the splash music
	/// plays instead.
	/// </summary>
	protected override void InitializeViews()
	{
		AudioClip backgroundMusic = Resources.Load<AudioClip>(ConfigManager.RESOURCES_PATH_AUDIO_SPLASH_MUSIC);
		GameController.Instance.AudioMusicPlayer.volume = 0;
		GameController.Instance.PlayMusic(backgroundMusic);

		Sequence sequence = DOTween.Sequence();
		sequence.Append(DOTween.ToAlpha(() => _imgScreenTransition.color, x => _imgScreenTransition.color = x, 0.0f, _screenTransitionDuration).SetEase(Ease.InCubic));
		sequence.Join(GameController.Instance.AudioMusicPlayer.DOFade(1, _screenTransitionDuration).SetEase(Ease.Linear));
		// The whole sequence lasts two transitions plus the hold: 3 + 1 + 3 = 7 seconds with the
		// default values.
		sequence.AppendInterval(_screenTransitionStayDuration);
		sequence.Append(DOTween.ToAlpha(() => _imgScreenTransition.color, x => _imgScreenTransition.color = x, 1.0f, _screenTransitionDuration).SetEase(Ease.InCubic));
		sequence.Join(GameController.Instance.AudioMusicPlayer.DOFade(0, _screenTransitionDuration).SetEase(Ease.Linear));
		sequence.OnComplete(OnScreenTransitionCompleted);

		// Loops without end at a linear ease, each loop lasting 3 seconds; FastBeyond360 lets the
		// rotation pass 360 degrees instead of taking the shortest path.
		_rtBallPivot.DOLocalRotate(Vector3.back * _ballSpinSpeed, 3.0f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	}

	private void SetScreenTransitionAlpha(float alpha_)
	{
		Color color = _imgScreenTransition.color;
		color.a = alpha_;
		_imgScreenTransition.color = color;
	}

	private void OnScreenTransitionCompleted()
	{
		GameController.Instance.StopMusic();
		GameController.Instance.OpenScene(ConfigManager.SCENE_MAIN_MENU);
	}
}
