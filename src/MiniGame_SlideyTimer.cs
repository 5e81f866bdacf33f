using UnityEngine;
using TMPro;
using RenveDor.Localization;

public class MiniGame_SlideyTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI winText;

    public TextMeshProUGUI loseText;
    private float elapsedTime;
    private bool timerRunning;

    void Start()
    {
        // Initialize the timer text and elapsed time
        elapsedTime = 0f;
        winText.text = "";
        loseText.text = "";
    }

    void Update()
    {
        // If the timer is running, update the elapsed time and display
        if (timerRunning)
        {
            elapsedTime += Time.deltaTime;
            UpdateTimerDisplay();
        }
    }

    void UpdateTimerDisplay()
    {
        // Format the time as hh:mm:ss
        int hours = Mathf.FloorToInt(elapsedTime / 3600f);
        // Minutes come from the remainder after whole hours. For example, 3725 seconds gives
        // 01:02:05.
        int minutes = Mathf.FloorToInt((elapsedTime % 3600f) / 60f);
        int seconds = Mathf.FloorToInt(elapsedTime % 60f);

        timerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    // Public method to start the timer
    public void StartTimer()
    {
        timerRunning = true;
    }

    // Public method to stop the timer
    public void StopTimer()
    {
        timerRunning = false;
    }

    /// <summary>
    /// Formats the elapsed time as hours, minutes and seconds. Only a win submits the elapsed
    /// seconds as a high score; otherwise the text goes to the lose label.
    /// </summary>
    public void StopTimer(bool won)
    {
        timerRunning = false;

        int hours = Mathf.FloorToInt(elapsedTime / 3600f);
        int minutes = Mathf.FloorToInt((elapsedTime % 3600f) / 60f);
        int seconds = Mathf.FloorToInt(elapsedTime % 60f);
        string _res = string.Format(LocalizationManager.Get("Time Accomplished:") + " {0:00}:{1:00}:{2:00}", hours, minutes, seconds);

        if(won)
        {
            ArcadeHighscore.Instance?.TrySetHighScore(elapsedTime);
            winText.text = _res;
            loseText.text = "";
        } else
        {
            loseText.text = _res;
            winText.text = "";
        }
    }

    // Public method to reset the timer
    public void ResetTimer()
    {
        elapsedTime = 0f;
        UpdateTimerDisplay();
        winText.text = "";
        loseText.text = "";
    }

}
