/*
 * Shows a floating dialog with a title, a description and two buttons, grows its frame to fit the
 * description, and reports which button was pressed through a callback before closing itself.
 * Initialize must run first: it finds the frame and buttons by child name and stores the callback
 * and the ids that are passed back. Both button handlers go through ButtonClicked, which calls the
 * callback and then removes and destroys the panel.
 */
using UnityEngine;

public class TwoButtonDialog : FloatingPanel
{
    public delegate void ResultCallback(ulong instanceId, string itemId, int batchNo);

    public UILabel TitleLabel;
    public UILabel DescLabel;
    public UILabel Button1Label;
    public UILabel Button2Label;

    Transform pnlFrame;
    public Transform button1;
    public Transform button2;

    ulong instanceId;
    string itemId;
    ResultCallback buttonClicked = null;

    public void Start()
    {
    }

    public void Initialize(ResultCallback cb, ulong instance, string item, string titleStr, string descStr, string b1Str, string b2Str)
    {
        pnlFrame = transform.Find("FrameSprite");
        button1 = transform.Find("Button1");
        button2 = transform.Find("Button2");

        if (TitleLabel != null)
        {
            TitleLabel.Text = titleStr;
        }
        if (DescLabel != null)
        {
            DescLabel.Text = descStr;
            // The description's height in parent units is its printed text height times the
            // label's vertical scale.
            float DescHeight = DescLabel.PrintedSize.y * DescLabel.transform.localScale.y;
            // The frame only grows, never shrinks. For example, a 200-unit description gives a
            // frame height of 320 and places the buttons at y = -280, 40 units above the frame's
            // bottom edge.
            if (pnlFrame != null && pnlFrame.localScale.y < DescHeight + 120)
            {
                pnlFrame.localScale = new Vector3(pnlFrame.localScale.x, DescHeight + 120, 1);
                button1.localPosition = new Vector3(button1.localPosition.x, -(DescHeight + 80), button1.localPosition.z);
                button2.localPosition = new Vector3(button2.localPosition.x, -(DescHeight + 80), button2.localPosition.z);
            }
        }
        if (Button1Label != null)
        {
            Button1Label.Text = b1Str;
        }
        if (Button2Label != null)
        {
            Button2Label.Text = b2Str;
        }
        buttonClicked = cb;
        instanceId = instance;
        itemId = item;
    }

    public void ButtonClicked(int batchNo)
    {
        if (buttonClicked != null)
            buttonClicked(instanceId, itemId, batchNo);

        // The callback runs before the panel is removed and destroyed.
        CloseWindow();
    }

    public void OnButton1(GameObject go)
    {
        // Button 1 reports batchNo 0, and Button 2 reports 1.
        ButtonClicked(0);
    }

    public void OnButton2(GameObject go)
    {
        ButtonClicked(1);
    }

    public override bool IsMouseOverPanel(Vector3 vMouse)
    {
        Vector3 posWindow = GetPosInWindow(vMouse);
        // This tests the hit in window-local coordinates, treating the frame's scale as its width
        // and height measured from the origin.
        if (posWindow.x >= 0 && posWindow.x < pnlFrame.localScale.x && posWindow.y >= 0 && posWindow.y < pnlFrame.localScale.y)
        {
            return true;
        }
        return false;
    }

    public override void CloseWindow()
    {
        FloatingPanelManager.Instance.RemovePanel(this);
        Destroy(gameObject);
    }
}
