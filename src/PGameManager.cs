/*
 * Keeps the state of a round and the level number stored in PlayerPrefs. Every state change goes
 * through the PGameState setter, which tells GameStateChanged listeners; pausing also sets the
 * time scale to 0 and unpausing back to 1. Start hands the level to PUIManager.Instance, so that
 * manager must have woken first. LoadScene raises the static IsRestart flag, so the next
 * instance's Start goes straight into Playing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points to this object.
    /// </summary>
    public static PGameManager Instance { get; private set; }

    public static event Action<PGameState> GameStateChanged;

    /// <summary>
    /// Set by LoadScene, so the reloaded scene goes straight into playing; Start clears it.
    /// </summary>
    public static bool IsRestart;

    public float ReviveWaitTime = 5f;
    public Material CurrentRingMaterial;

    private const string CurrentLevelKey = "CurrentLevel";

    private PGameState pGameState = PGameState.Prepare;

    public PGameState PGameState
    {
        get { return pGameState; }
        set
        {
            pGameState = value;
            // The event is null with no subscribers; it fires on every set, even when the value is
            // unchanged.
            if (GameStateChanged != null)
            {
                GameStateChanged(value);
            }
        }
    }

    private int CurrentLevel
    {
        // A level never stored reads as 1.
        get { return PlayerPrefs.GetInt(CurrentLevelKey, 1); }
        set { PlayerPrefs.SetInt(CurrentLevelKey, value); }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Start()
    {
        PUIManager.Instance.UpdateLevel(CurrentLevel);
        if (IsRestart)
        {
            IsRestart = false;
            PlayingGame();
        }
    }

    public void PlayingGame()
    {
        PGameState = PGameState.Playing;
    }

    public void GameOver()
    {
        PGameState = PGameState.GameOver;
    }

    /// <summary>
    /// Play goes on after the revive video.
    /// </summary>
    public void SetContinueGame()
    {
        PGameState = PGameState.Playing;
    }

    public void PauseGame()
    {
        PGameState = PGameState.Pause;
        // Scale 0 also holds scaled waits, such as the WaitForSeconds in LoadSceneAfter.
        Time.timeScale = 0;
    }

    public void UnPauseGame()
    {
        PGameState = PGameState.Playing;
        Time.timeScale = 1;
    }

    public void IncreaseCurrentLevel()
    {
        CurrentLevel++;
    }

    public void DecreaseCurrentLevel()
    {
        // Keeps the level at least 1: at level 1 a decrease changes nothing.
        if (CurrentLevel > 1)
        {
            CurrentLevel--;
        }
    }

    public void LoadScene(string sceneName, float delay)
    {
        IsRestart = true;
        StartCoroutine(LoadSceneAfter(sceneName, delay));
    }

    private IEnumerator LoadSceneAfter(string sceneName, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}
