/*
 * Switches the game's UI panels in response to game-state events and forwards button presses to
 * the game manager and the sound manager. State changes raised by PGameManager arrive through
 * GameManager_GameStateChanged, which either toggles panels at once (Playing) or starts a
 * coroutine that waits half a second before showing the end, win, lose or revive screens. The
 * revive screen runs a countdown that ends the game unless the revive panel is hidden first.
 * Gameplay code pushes HUD values in through the Update* methods and the timebar start and stop
 * pair, which share the timebarCoroutine handle. A single static Instance is kept, with the newest
 * object winning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PUIManager : MonoBehaviour
{
    public static PUIManager Instance { get; private set; }

    [SerializeField] private GameObject gameplayUI;
    [SerializeField] private Text currentLevelTxt;
    [SerializeField] private Text ringCountTxt;
    [SerializeField] private GameObject pauseBtn;
    [SerializeField] private GameObject unPauseBtn;
    [SerializeField] private Image timeBarImg;
    [SerializeField] private GameObject paintedBallUI;
    [SerializeField] private GameObject reviveUI;
    [SerializeField] private Image reviveCoverImg;
    [SerializeField] private GameObject endGameUI;

    

    [SerializeField] private RawImage shareImage;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private GameObject BackBtnIn;
    [SerializeField] private GameObject playBtn;
    [SerializeField] private GameObject RotatorObj;

    [SerializeField] private AnimationClip servicesBtns_Show;
    [SerializeField] private AnimationClip servicesBtns_Hide;
    [SerializeField] private AnimationClip settingBtns_Hide;
    [SerializeField] private AnimationClip settingBtns_Show;
    [SerializeField] private Animator settingAnim;
    [SerializeField] private Animator servicesAnim;
    

    /// <summary>
    /// Handle of the running timebar coroutine, kept so StopCountTimebar can stop that same
    /// coroutine.
    /// </summary>
    private Coroutine timebarCoroutine;

    public GameObject startButton;
    public Service service;
    public GameObject BackMainBtn;


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling into a
    /// disabled or destroyed manager after a scene reload.
    /// </summary>
    private void OnEnable()
    {
        PGameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    private void OnDisable()
    {
        PGameManager.GameStateChanged -= GameManager_GameStateChanged;
    }

    /// <summary>
    /// GameOver and PassLevel both call the interstitial hook at once, but their panels appear only
    /// after the 0.5 second delay. States not listed here leave the UI unchanged.
    /// </summary>
    private void GameManager_GameStateChanged(PGameState state)
    {
        if (state == PGameState.GameOver)
        {
            CallShowAds();
            StartCoroutine(ShowGameOverUI(0.5f));
        }
        else if (state == PGameState.PassLevel)
        {
            CallShowAds();
            StartCoroutine(ShowPassLevelUI(0.5f));
        }
        else if (state == PGameState.Playing)
        {
            gameplayUI.SetActive(true);
            unPauseBtn.SetActive(false);
            endGameUI.SetActive(false);
            reviveUI.SetActive(false);
            RotatorObj.SetActive(false);
        }
        else if (state == PGameState.Revive)
        {
            StartCoroutine(ShowReviveUI(0.5f));
        }
    }

    /// <summary>
    /// When a second manager wakes, the older one's whole GameObject is destroyed immediately and
    /// the new one becomes Instance, so the last loaded manager wins.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    /// <summary>
    /// The check stops a destroyed older instance from clearing the reference that a newer one has
    /// already set.
    /// </summary>
    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// On a fresh start this shows the menu layout with the rotator and end-game container. On a
    /// restart the panels keep their state in the scene.
    /// </summary>
    private void Start()
    {
        if (!PGameManager.IsRestart)
        {
            gameplayUI.SetActive(false);
            reviveUI.SetActive(false);
            endGameUI.SetActive(true);
            winPanel.SetActive(false);
            losePanel.SetActive(false);
            BackBtnIn.SetActive(false);
            RotatorObj.SetActive(true);
        }
    }

    /// <summary>
    /// Every frame, BackMainBtn's active state is set to match whether startButton is active in the
    /// hierarchy.
    /// </summary>
    void Update()
    {
        if (startButton.activeInHierarchy)
        {
            BackMainBtn.SetActive(true);
        }
        else
        {
            BackMainBtn.SetActive(false);
        }
    }

    public void PlayButtonSound()
    {
        BeltezaGames.PSoundManager.Instance.PlaySound(BeltezaGames.PSoundManager.Instance.button, true, 1f);
    }

    public void PauseBtn()
    {
        PGameManager.Instance.PauseGame();
        pauseBtn.SetActive(false);
        unPauseBtn.SetActive(true);
    }

    public void UnPauseBtn()
    {
        PGameManager.Instance.UnPauseGame();
        unPauseBtn.SetActive(false);
        pauseBtn.SetActive(true);
    }

    /// <summary>
    /// Hiding reviveUI makes the running ReviveCountDown exit on its next frame, so the countdown
    /// does not call GameOver.
    /// </summary>
    public void ReviveBtn()
    {
        service.CallVideo(6, 1);
        reviveUI.SetActive(false);
    }

    /// <summary>
    /// The panel is hidden before GameOver, so the countdown stops instead of ending the game a
    /// second time.
    /// </summary>
    public void SkipBtn()
    {
        reviveUI.SetActive(false);
        PGameManager.Instance.GameOver();
    }

    public void PlayBtn()
    {
        RotatorObj.SetActive(false);
        PGameManager.Instance.PlayingGame();
    }

    public void OnBackBtn()
    {
        SceneManager.LoadScene("tuse");
    }

    public void RestartBtn()
    {
        PGameManager.Instance.LoadScene(SceneManager.GetActiveScene().name, 0.5f);
    }
    

    /// <summary>
    /// The level is changed before the active scene is reloaded with a 0.5 second delay, so the
    /// reload happens after the level change. PreLvlBtn follows the same order.
    /// </summary>
    public void NextLevelBtn()
    {
        PGameManager.Instance.IncreaseCurrentLevel();
        PGameManager.Instance.LoadScene(SceneManager.GetActiveScene().name, 0.5f);
    }

    public void PreLvlBtn()
    {
        PGameManager.Instance.DecreaseCurrentLevel();
        PGameManager.Instance.LoadScene(SceneManager.GetActiveScene().name, 0.5f);
    }

    

    public void NativeShareBtn()
    {
    }

    public void RateAppBtn()
    {
    }

    public void FacebookShareBtn()
    {
    }

    /// <summary>
    /// Plays the hide clip on the services animator and the show clip on the settings animator.
    /// BackBtn reverses the pair. The clips are played by name, so each animator needs states with
    /// those names.
    /// </summary>
    public void SettingBtn()
    {
        servicesAnim.Play(servicesBtns_Hide.name);
        settingAnim.Play(settingBtns_Show.name);
    }

    public void ToggleSound()
    {
        BeltezaGames.PSoundManager.Instance.ToggleMute();
    }

    public void ToggleMusic()
    {
        BeltezaGames.PSoundManager.Instance.ToggleMusic();
    }

    public void TwitterShareBtn()
    {
    }

    public void BackBtn()
    {
        settingAnim.Play(settingBtns_Hide.name);
        servicesAnim.Play(servicesBtns_Show.name);
    }

    private void UpdateMuteButtons()
    {
        if (BeltezaGames.PSoundManager.Instance.IsMuted())
        {

        }
        else
        {

        }
    }

    private void UpdateMusicButtons()
    {
        if (BeltezaGames.PSoundManager.Instance.IsMusicOff())
        {

        }
        else
        {

        }
    }

    private IEnumerator ShowGameOverUI(float delay)
    {
        yield return new WaitForSeconds(delay);

        gameplayUI.SetActive(false);
        endGameUI.SetActive(true);
        playBtn.SetActive(false);
        RotatorObj.SetActive(false);
        winPanel.SetActive(false);
        losePanel.SetActive(true);
        BackBtnIn.SetActive(true);
    }

    private IEnumerator ShowPassLevelUI(float delay)
    {
        yield return new WaitForSeconds(delay);

        gameplayUI.SetActive(false);
        endGameUI.SetActive(true);
        playBtn.SetActive(false);
        RotatorObj.SetActive(false);
        losePanel.SetActive(false);
        winPanel.SetActive(true);
        BackBtnIn.SetActive(true);
    }

    private IEnumerator ShowReviveUI(float delay)
    {
        yield return new WaitForSeconds(delay);
        reviveUI.SetActive(true);
        StartCoroutine(ReviveCountDown());
    }

    /// <summary>
    /// Runs one frame at a time, filling the cover from 1 down to 0. For example, with
    /// ReviveWaitTime 3 and t at 1.5, the factor is 0.5 and fillAmount becomes 0.5. If the revive
    /// panel is hidden early, the coroutine ends without calling GameOver.
    /// </summary>
    private IEnumerator ReviveCountDown()
    {
        float t = 0;
        while (t < PGameManager.Instance.ReviveWaitTime)
        {
            if (!reviveUI.activeInHierarchy) yield break;

            t += Time.deltaTime;
            var factor = t / PGameManager.Instance.ReviveWaitTime;
            reviveCoverImg.fillAmount = Mathf.Lerp(1, 0, factor);
            yield return null;
        }

        reviveUI.SetActive(false);
        PGameManager.Instance.GameOver();
    }

    /// <summary>
    /// The bar drains from 1 to 0 over the given time. After each frame it waits while the state is
    /// not Playing. Because t does not grow during that wait, pauses and other non-playing states
    /// do not use up the bar's time.
    /// </summary>
    IEnumerator RunningTimebar(float time)
    {
        timeBarImg.fillAmount = 1;
        var t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            var factor = t / time;
            timeBarImg.fillAmount = Mathf.Lerp(1, 0, factor);
            yield return null;
            while (PGameManager.Instance.PGameState != PGameState.Playing)
            {
                yield return null;
            }
        }
    }

    public void UpdateLevel(int currentLevel)
    {
        currentLevelTxt.text = currentLevel.ToString();
    }

    public void UpdateRingCount(int currentCount, int maxCount)
    {
        ringCountTxt.text = currentCount.ToString() + " / " + maxCount.ToString();
    }

    /// <summary>
    /// The first childCount minus currentPaintedBall children take disableColor and the rest take
    /// the current ring colour. For example, with 5 children and 2 painted, children 0 to 2 are
    /// greyed and children 3 and 4 are coloured. If the painted count is equal to or greater than
    /// the child count, every child is coloured. Each child needs an Image component.
    /// </summary>
    public void UpdatePaintedBallUI(int currentPaintedBall, Color disableColor)
    {
        int numberOfDisable = paintedBallUI.transform.childCount - currentPaintedBall;
        for (int i = 0; i < paintedBallUI.transform.childCount; i++)
        {
            if (numberOfDisable > 0)
            {
                paintedBallUI.transform.GetChild(i).GetComponent<Image>().color = disableColor;
                numberOfDisable--;
            }
            else
            {
                paintedBallUI.transform.GetChild(i).GetComponent<Image>().color = PGameManager.Instance.CurrentRingMaterial.color;
            }
        }
    }

    /// <summary>
    /// A new call replaces the stored handle, so only the most recent timebar can be stopped
    /// through StopCountTimebar.
    /// </summary>
    public void StartRunTimebar(float time)
    {
        timebarCoroutine = StartCoroutine(RunningTimebar(time));
    }

    public void StopCountTimebar()
    {
        StopCoroutine(timebarCoroutine);
        timebarCoroutine = null;
    }

    /// <summary>
    /// Uses Unity's Java bridge to get UnityPlayer.currentActivity and calls its Java method
    /// show_Inter_Ad. This works only where that Android activity and method exist.
    /// </summary>
    private void CallShowAds()
    {
        AndroidJavaClass cla = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = cla.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("show_Inter_Ad");
    }

    /// <summary>
    /// The object named SoundManager is destroyed before the Main scene loads.
    /// </summary>
    public void OnBackMainBtnClick()
    {
        Destroy(GameObject.Find("SoundManager"));
        SceneManager.LoadScene("Main");
    }
}
