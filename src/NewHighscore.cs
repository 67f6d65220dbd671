/*
 * Plays a "new highscore" banner once per run: when the score passes the stored best and 1000
 * points, the GUI texture flies in from the left while fading in, holds for 1.5 seconds, then
 * flies out to the right while fading. The banner stays hidden whenever the person is stopped or
 * the game is paused. After it plays it is not shown again until the score drops back below 1000.
 */
using UnityEngine;

public class NewHighscore : MonoBehaviour
{
    public static NewHighscore Instance;
    private const float showTime = 1.5f;
    private const float flyTime = 1f;
    private const int minHighscore = 1000;
    private const float startX = -1.0f;
    private const float finishX = 1.7f;

    public AudioClip highscoreSound;

    /// <summary>
    /// Re-armed whenever the score is below 1000 and cleared when the banner finishes, so a run
    /// shows it at most once.
    /// </summary>
    public bool showHighscore = true;

    private bool started;
    private float currentX;
    private float currentAlpha;
    private float startTime;

    private float screenMultiplier;
    /// <summary>
    /// Resting x of the banner, scaled by screen height over 910: a 1820-pixel screen doubles 0.25
    /// to 0.5.
    /// </summary>
    private float messageX = 0.25f;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        highscoreSound = SoundsProperties.Instance.highscoreSound;

        screenMultiplier = Screen.height / 910.0f;
        messageX *= screenMultiplier;

        started = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (StatsController.Instance.Score < minHighscore)
        {
            showHighscore = true;
        }

        if (PersonController.stopped)
        {
            // Hidden while the person is stopped; the animation branch below is also skipped then.
            gameObject.GetComponent<GUITexture>().color = new Color(gameObject.GetComponent<GUITexture>().color.r, gameObject.GetComponent<GUITexture>().color.g, gameObject.GetComponent<GUITexture>().color.b, 0f);
        }

        if (!PersonController.stopped && !GameController.IsPaused)
        {
            if (StatsController.Instance.Score > StatsController.Instance.HighestScore && showHighscore && !started && StatsController.Instance.Score > minHighscore)
            {
                started = true;

                transform.position = new Vector3(startX, transform.position.y, transform.position.z);
                currentX = transform.position.x;
                currentAlpha = 0f;
                startTime = Time.time;

                AudioController.PlaySound(highscoreSound);
            }

            if (started)
            {
                if (Time.time <= startTime + flyTime)
                {
                    currentX = Mathf.Lerp(startX, messageX, (Time.time - startTime) / flyTime);
                    // Alpha runs from -2 to 1 and crosses 0 only two thirds into the flight: at
                    // 0.5 s it is -0.5.
                    currentAlpha = Mathf.Lerp(-2, 1, (Time.time - startTime) / flyTime);
                }

                if (Time.time > startTime + flyTime + showTime)
                {
                    // Leaving starts after fly plus show time (2.5 s) and takes another second to
                    // reach x 1.7.
                    currentX = Mathf.Lerp(messageX, finishX, (Time.time - startTime - flyTime - showTime) / flyTime);
                    currentAlpha = Mathf.Lerp(1, -2, (Time.time - startTime - flyTime - showTime) / flyTime);
                }

                transform.position = new Vector3(currentX, transform.position.y, transform.position.z);
                gameObject.GetComponent<GUITexture>().color = new Color(gameObject.GetComponent<GUITexture>().color.r, gameObject.GetComponent<GUITexture>().color.g, gameObject.GetComponent<GUITexture>().color.b, currentAlpha);

                // After 3.5 s the banner stops and stays disarmed until the score falls below 1000
                // again.
                if (Time.time > startTime + flyTime + showTime + flyTime)
                {
                    started = false;
                    showHighscore = false;
                }
            }
        }
        else
        {
            gameObject.GetComponent<GUITexture>().color = new Color(gameObject.GetComponent<GUITexture>().color.r, gameObject.GetComponent<GUITexture>().color.g, gameObject.GetComponent<GUITexture>().color.b, 0f);
        }
    }
}
