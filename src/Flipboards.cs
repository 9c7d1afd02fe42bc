using UnityEngine;

/// <summary>
/// The board shown after each ball: children 0 to 5 for 1 to 6 runs, child 6 for a wicket. It shows
/// for a moment, then the innings goes on.
/// </summary>
public class Flipboards : MonoBehaviour
{
    public float showTime = 1f;

    float remainingTime;
    bool isShowing;

    void Update()
    {
        if (!isShowing)
        {
            return;
        }
        remainingTime -= Time.deltaTime;
        if (remainingTime <= 0)
        {
            hideAllFlipboards();
            GameManager.getInstance().updateInningStatus();
        }
    }

    /// <summary>
    /// runs is 1 to 6, or 7 for a wicket.
    /// </summary>
    public void showFlipBoard(int runs)
    {
        hideAllFlipboards();
        transform.GetChild(runs - 1).gameObject.SetActive(true);
        remainingTime = showTime;
        isShowing = true;
    }

    public void hideAllFlipboards()
    {
        isShowing = false;
        foreach (Transform board in transform)
        {
            board.gameObject.SetActive(false);
        }
    }
}
