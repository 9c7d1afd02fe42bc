/*
 * Handles the two answers of the exit prompt; each first hides the prompt, then either leaves the
 * match for home or resumes play.
 */
using UnityEngine;

public class ExitConfirmation : MonoBehaviour
{
    public void onYes()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().exitFromIngame();
        GameManager.getInstance().GetComponent<UIController>().gotoHome();
    }
    public void onNo()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().onResume();
    }
}
