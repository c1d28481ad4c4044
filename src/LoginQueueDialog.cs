/*
 * Shows the player's login queue position while it is positive and hides itself otherwise. Leaving
 * the queue is handed to the login screen's back action.
 */
using UnityEngine;

public class LoginQueueDialog : MonoBehaviour {
    public UILabel PositionLabel;

    public void OnLeaveQueueClicked(GameObject g)
    {
        Object.FindObjectOfType<LoginUI>().OnBackClicked(g);
    }

    public void OnLoginQueueUpdate(int position, int positionTotal)
    {
        // A position of zero or below means the player is no longer queued.
        if (position > 0)
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            PositionLabel.text = "Position: " + position + " / " + positionTotal;
        }
        else
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
