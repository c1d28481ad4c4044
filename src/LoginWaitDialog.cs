/*
 * Shows login wait messages, activating its hidden object first, and sends leaving the queue
 * through LoginUI's back handler.
 */
using System;
using UnityEngine;

public class LoginWaitDialog : MonoBehaviour
{
        public UILabel WaitLabel;

        public void OnLoginWaitUpdate(string message)
        {
            if (!base.gameObject.activeInHierarchy)
            {
                base.gameObject.SetActive(true);
            }
            WaitLabel.text = message;
        }

        public void OnLeaveQueueClicked(GameObject sender)
        {
            // Looks up the first active LoginUI in the scene on each click.
            UnityEngine.Object.FindObjectOfType<LoginUI>().OnBackClicked(sender);
        }
}
