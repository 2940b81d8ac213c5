using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// The Timer on the same object is used as the in-game clock whose value is saved on a win.
/// </summary>
[RequireComponent(typeof(Timer))]
public class GameManager : MonoBehaviour
{
    #region Private variables

    /// <summary>
    /// The game manager instance.
    /// </summary>
    private static GameManager m_instance;

    /// <summary>
    /// The audio clip to play on game over.
    /// </summary>
    [SerializeField]
    [Tooltip("The audio clip to play on game over")]
    private AudioClip m_gameOverAudioClip;

    /// <summary>
    /// The audio clip to play on victory.
    /// </summary>
    [SerializeField]
    [Tooltip("The audio clip to play on victory")]
    private AudioClip m_victoryAudioClip;

    /// <summary>
    /// The audio source.
    /// </summary>
    [SerializeField]
    private AudioSource m_audioSource;

    /// <summary>
    /// The main ambient lights.
    /// </summary>
    [SerializeField]
    private Light[] m_mainLights;

    /// <summary>
    /// The intro level.
    /// </summary>
    [SerializeField]
    private GameObject m_intro;

    /// <summary>
    /// The main level.
    /// </summary>
    [SerializeField]
    private GameObject m_level;

    /// <summary>
    /// The intro duration.
    /// </summary>
    [SerializeField]
    private float m_introDuration;

    /// <summary>
    /// The transitions duration.
    /// </summary>
    [SerializeField]
    private float m_transitionsDuration;

    /// <summary>
    /// The in-game timer.
    /// </summary>
    private Timer m_inGameTimer;

    #endregion


    #region Public getters

    /// <summary>
    /// Gets the game manager instance.
    /// </summary>
    /// <value>The game manager instance.</value>
    public static GameManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Gets the in-game timer.
    /// </summary>
    /// <value>The in-game timer.</value>
    public Timer InGameTimer
    {
        get { return m_inGameTimer; }
    }

    #endregion


    #region Unity callbacks

    /// <summary>
    /// Prepares and start the intro.
    /// </summary>
    private void Awake()
    {
        // Prepare a singleton and an InGame timer
        m_instance = this;
        m_inGameTimer = GetComponent<Timer>();
        // The clock starts at Awake, so the saved time includes the intro duration.
        m_inGameTimer.Reset();

        // Register listening for losing
        EventManager.StartListening(Event.PlayerIsCowardEvent, delegate
        {
            // Leaving the playable area ends the game through this listener.
            OnLose();
        });

        // Start the game with an intro
        StartCoroutine(IntroCoroutine());
    }


    #endregion


    #region Private functions

    /// <summary>
    /// Prepares animation for the intro.
    /// </summary>
    private void PrepareIntro()
    {
        // Turn down the lights
        foreach (Light light in m_mainLights)
            light.intensity = 0.0f;

        // Hide the level and show the intro
        m_intro.SetActive(true);
        // The level stays inactive during the intro and is only shown after m_introDuration
        // seconds.
        m_level.SetActive(false);
    }

    /// <summary>
    /// Plays the intro animation.
    /// </summary>
    /// <returns>The intro animation coroutine.</returns>
    private IEnumerator IntroCoroutine()
    {
        // Prepare parameters for the intro
        PrepareIntro();

        // Wait for the intro to end
        yield return new WaitForSeconds(m_introDuration);

        // Hide the intro and show the level
        m_intro.SetActive(false);
        m_level.SetActive(true);

        // Let the lights come when the scene begins
        StartCoroutine(StartTransitionCoroutine(m_transitionsDuration));

        // Wait for the player to complete the level to end the game
        yield return StartCoroutine(LevelCoroutine());
    }

    /// <summary>
    /// Plays the level game loop.
    /// </summary>
    /// <returns>The level game loop coroutine.</returns>
    private IEnumerator LevelCoroutine()
    {
        while (true)
        {
            // Win is checked before lose each frame, so if both hold on the same frame OnWin runs
            // first.
            yield return new WaitForEndOfFrame();

            CheckForWinCondition();
            CheckForLoseCondition();
        }
    }

    /// <summary>
    /// Transitions from dark to enlighten.
    /// </summary>
    /// <param name="duration">Duration of the transition.</param>
    private IEnumerator StartTransitionCoroutine(float duration)
    {
        // If there is a light in the scene...
        if (m_mainLights.Length > 0)
        {
            // ...compute the variables used for the transition...
            Light firstLight = m_mainLights[0];
            // The fade uses 30 steps per second; for a 2 second duration that is 60 steps of 1/60
            // intensity each, 1/30 second apart. A duration under 1/30 second gives zero steps and
            // a division by zero.
            int nbCalculations = (int)(duration * 30); // Number of calculations must not be lower than the fps
            float currentIntensity = firstLight.intensity;
            float finalIntensity = 1.0f;
            float variation = (finalIntensity - currentIntensity) / nbCalculations;
            float tickDelay = duration / nbCalculations;

            // ...and finally do the transition of the first light of the scene
            while (firstLight.intensity < finalIntensity)
            {
                foreach (Light light in m_mainLights)
                    light.intensity += variation;

                yield return new WaitForSeconds(tickDelay);
            }
        }
    }

    /// <summary>
    /// Transitions from enlighten to dark.
    /// </summary>
    /// <param name="duration">Duration of the transition.</param>
    private IEnumerator EndTransitionCoroutine(float duration)
    {
        // If there is a light in the scene...
        if (m_mainLights.Length > 0)
        {
            // ...compute the variables used for the transition...
            Light firstLight = m_mainLights[0];
            // Mirrors the fade-in: the step size is the first light's current intensity divided
            // over duration times 30 ticks.
            int nbCalculations = (int)(duration * 30); // Number of calculations must be 30 per second
            float currentIntensity = firstLight.intensity;
            float finalIntensity = 0.0f;
            float variation = (currentIntensity - finalIntensity) / nbCalculations;
            float tickDelay = duration / nbCalculations;

            // ...and finally do the transition of the first light of the scene
            while (firstLight.intensity > finalIntensity)
            {
                foreach (Light light in m_mainLights)
                    light.intensity -= variation;

                yield return new WaitForSeconds(tickDelay);
            }
        }
    }

    /// <summary>
    /// Event call when the player loses.
    /// </summary>
    private void OnLose()
    {
        // The same duration drives both the end fade and the delay given to PlayClip before the
        // lose scene loads.
        float duration = m_transitionsDuration;

        // Lose game callback
        AudioUtility.Instance.PlayClip(m_audioSource, m_gameOverAudioClip, delegate
		{
			// The static instance lists are emptied before loading the next scene.
			Player.Instances.Clear ();
			Dreamer.Instances.Clear ();

			SceneManager.LoadScene (Scenes.LoseMenu);
		}, duration);

        // Stopping all coroutines ends the level loop so the win and lose checks stop repeating;
        // it also stops any running fade-in before the fade-out starts.
        StopAllCoroutines();

        StartCoroutine(EndTransitionCoroutine(duration));

        // Force the player to stop actions and begin the game over animation
        foreach (Player player in Player.Instances)
        {
            player.GetComponent<PlayerCrossbowInteractions>().PutBackCrossbowEvent();
            player.GetComponent<PlayerMovementController>().PlayFootstepSoundEffect(false);
            player.GetComponent<Animator>().SetTrigger("Lose");
            player.GetComponent<Animator>().SetBool("IsBusy", true);
        }
    }

    /// <summary>
    /// Event call when the player wins.
    /// </summary>
    private void OnWin()
    {
        float duration = m_transitionsDuration;

        // Persist data customized for the next scene
        SavePersistentData();

        // Win game callback
        AudioUtility.Instance.PlayClip(m_audioSource, m_victoryAudioClip, delegate
		{
			Player.Instances.Clear ();
			Dreamer.Instances.Clear ();

            SceneManager.LoadScene(Scenes.WinMenu);
        }, duration);

        StopAllCoroutines();

        StartCoroutine(EndTransitionCoroutine(duration));

        // Force the player to stop actions and begin the game over animation
        foreach (Player player in Player.Instances)
        {
            player.GetComponent<PlayerCrossbowInteractions>().PutBackCrossbowEvent();
            player.GetComponent<PlayerMovementController>().PlayFootstepSoundEffect(false);
            player.GetComponent<Animator>().SetTrigger("Win");
            player.GetComponent<Animator>().SetBool("IsBusy", true);
        }
    }

    /// <summary>
    /// Persists time and the scores data.
    /// </summary>
    private void SavePersistentData()
    {
        // Set the realtime second when the game has been completed
        PersistentData.InGameTime = InGameTimer.Time;

        // Keep the scores of players
        PersistentData.ScoresPoints = Player.Instances.ConvertAll(player => player.GetComponent<Score>().ScorePoints);
    }


    #endregion


    #region Utilities

    /// <summary>
    /// Check for the game lose conditions.
    /// </summary>
    private void CheckForLoseCondition()
    {
        // The game is lost when no player is alive or the lantern's health is gone; with no
        // players at all the list holds no true, so that also counts as a loss.
        if (!Player.Instances.ConvertAll(player => player.GetComponent<PlayerHealth>().IsAlive).Contains(true)
            || !Lantern.Instance.GetComponent<Health>().IsAlive)
            OnLose();
    }

    /// <summary>
    /// Check for game win conditions.
    /// </summary>
    private void CheckForWinCondition()
    {
        // The win comes when no Dreamer instance remains.
        if (!Dreamer.Instances.Any())
            OnWin();
    }


    #endregion
}
