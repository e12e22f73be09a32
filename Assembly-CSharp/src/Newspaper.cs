/*
 * Drives the newspaper screen: it shows the English or German version, plays the menu's Enter
 * animation after two seconds, and offers button handlers for returning to the main menu or
 * changing location to the bonus content.
 */
using System.Collections;
using UnityEngine;

public class Newspaper : MonoBehaviour
{
    [SerializeField]
    private Animation m_NewspaperMenu;
    [SerializeField]
    private GameObject m_NewspaperGerman;
    [SerializeField]
    private GameObject m_NewspaperEnglish;
    
    private MONController m_Controller;

    private void Awake()
    {
        m_Controller = MONController.Instance;
        // The coroutine starts before the language choice, but its two-second wait means the
        // language object is already set when Enter plays.
        StartCoroutine(LazyAwake());
        // Only a stored value of exactly "English" selects English; any other stored value, or
        // none, shows the German object.
        if (PlayerPrefs.GetString("Language") == "English")
        {
            m_NewspaperGerman.SetActive(false);
            m_NewspaperEnglish.SetActive(true);
        }
        else
        {
            m_NewspaperGerman.SetActive(true);
            m_NewspaperEnglish.SetActive(false);
        }
    }
    
    private IEnumerator LazyAwake()
    {
        yield return new WaitForSeconds(2f);
        m_NewspaperMenu.Play("Enter");
    }

    private void Update()
    {
    }

    public void GoToMainMenu ()
    {
        m_Controller.GoBackToMainMenu();
    }

    public void StartBonusContent() {
        m_Controller.ChangeLocation(Location.C6a_L10e_MarienBridge, true);
    }
}
