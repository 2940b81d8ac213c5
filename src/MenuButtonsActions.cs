/*
 * Handlers for menu buttons, each playing the same click clip through AudioUtility and handing it
 * a callback that loads a scene or quits the application. The navigation itself lives in the
 * callback, so when it happens depends on AudioUtility.PlayClip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class MenuButtonsActions : MonoBehaviour {

    [field: SerializeField]
    private AudioSource m_audioSource;

    [field: SerializeField]
    private AudioClip m_onClickAudioClip;

	public void OnPlayButtonClicked()
	{
        AudioUtility.Instance.PlayClip(m_audioSource, m_onClickAudioClip, () => 
        {
            SceneManager.LoadScene(Scenes.MainScene);
        }, 1f);
	}

	public void OnQuitButtonClicked()
	{
        AudioUtility.Instance.PlayClip(m_audioSource, m_onClickAudioClip, () =>
        {
            Application.Quit();
        }, -1f);
	}

	public void OnMenuButtonClicked()
	{
        AudioUtility.Instance.PlayClip(m_audioSource, m_onClickAudioClip, () => 
        {
            SceneManager.LoadScene(Scenes.MainMenu);
        }, 1f);
    }

    public void OnControlsButtonClicked()
    {
        AudioUtility.Instance.PlayClip(m_audioSource, m_onClickAudioClip, () =>
        {
            SceneManager.LoadScene(Scenes.ControlsMenu);
        }, 1f);
    }

}
