/*
 * Fades a persistent overlay in, loads the requested scene (optionally going through a loading
 * scene first), and fades the overlay out once a non-loading scene arrives. OpenScene records the
 * target and fades the CanvasGroup from 0 to 1, then loads either the loading scene or the target.
 * OnLevelWasLoaded continues the chain: arriving at the loading scene loads the target straight
 * away, and any other scene starts the fade from 1 to 0.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionController : MonoBehaviour
{
    private string _loadingScene;

    [SerializeField] private CanvasGroup _canvasGroup;

    private string _sceneName;
    private bool _hasLoadingScene;
    private bool _isLoadingScene;
    public string LoadingScene { get { return _loadingScene; } }

    void Awake()
    {
        // Keeps this object and its overlay alive across scene loads so the fade can finish in the
        // next scene.
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int scene_)
    {
        if (_isLoadingScene)
        {
            if (SceneManager.GetActiveScene().name == _loadingScene)
            {
                OnLoadScene();
            }
            else
            {
                ScreenOnTween();
            }
        }
    }

    public void SetLoadingScene(string sceneName_)
    {
        _loadingScene = sceneName_;
        // A null or empty name turns the loading-scene step off.
        _hasLoadingScene = !string.IsNullOrEmpty(_loadingScene);
    }

    public void OpenScene(string sceneName_)
    {
        _isLoadingScene = true;
        _sceneName = sceneName_;

        if (_hasLoadingScene)
        {
            ScreenOffTween(OnLoadLoadingScene);
        }
        else
        {
            ScreenOffTween(OnLoadScene);
        }
    }

    private void ScreenOffTween(Action onCompleted_)
    {
        _canvasGroup.alpha = 0;
        var tween = DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 1, ConfigManager.SCENE_TRANSITION_DURATION).SetEase(Ease.OutExpo);
        if (onCompleted_ != null)
        {
            tween.OnComplete(() => { onCompleted_(); });
        }
        tween.Play();
    }

    private void ScreenOnTween(Action onCompleted_ = null)
    {
        _canvasGroup.alpha = 1;
        var tween = DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 0, ConfigManager.SCENE_TRANSITION_DURATION).SetEase(Ease.OutExpo);
        if (onCompleted_ != null)
        {
            tween.OnComplete(() => { onCompleted_(); });
        }
        tween.Play();
    }

    private void OnLoadLoadingScene()
    {
        SceneManager.LoadScene(_loadingScene);
    }

    private void OnLoadScene()
    {
        SceneManager.LoadScene(_sceneName);
    }
}
