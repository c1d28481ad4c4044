/*
 * Counts down a time parsed from a child label's text and rewrites that label each frame. Start
 * parses the text once into prefix, postfix, duration and a clock flag, then UpdateTimer subtracts
 * frame time and reformats.
 */
using System;
using UnityEngine;

internal class DynamicWindowLabelTimerParser : MonoBehaviour
{
    public void Start()
    {
        this.UILabel = base.GetComponentInChildren<UILabel>();
        if (!PositionConverter.TryParseTimer(this.UILabel.text, out this.Prefix, out this.Postfix, out this.Time, out this.Clock))
        {
            // Removes only this component, so the label keeps its text.
            UnityEngine.Object.Destroy(this);
            return;
        }
        this.RemainingSeconds = this.Time.TotalSeconds;
        this.UpdateTimer();
    }

    public void Update()
    {
        this.UpdateTimer();
    }

    public void UpdateTimer()
    {
        // The countdown stays frozen while no player exists.
        if (GameObjectSingleton<ApplicationController>.Instance.Player == null)
        {
            return;
        }
        if (this.RemainingSeconds <= 0.0)
        {
            return;
        }
        // Clamping makes the final frame show zero; later calls stop above.
        this.RemainingSeconds = Math.Max(0.0, this.RemainingSeconds - (double)UnityEngine.Time.deltaTime);
        TimeSpan timeSpan = TimeSpan.FromSeconds(this.RemainingSeconds);
        // For example, 125 seconds gives "2m 5s" and 45 gives "45s".
        if (this.Clock && timeSpan.TotalMinutes < 60.0)
        {
            if (timeSpan.TotalSeconds < 60.0)
            {
                this.UILabel.text = this.Prefix + TimeSpan.FromSeconds(this.RemainingSeconds).ToString("s's'") + this.Postfix;
                return;
            }
            this.UILabel.text = this.Prefix + TimeSpan.FromSeconds(this.RemainingSeconds).ToString("m'm 's's'") + this.Postfix;
            return;
        }
        else
        {
            // Hours are floored, e.g. 3725 seconds gives "1h 2m 5s"; without the clock flag, 125
            // seconds gives "0h 2m 5s".
            this.UILabel.text = this.Prefix + Mathf.FloorToInt((float)timeSpan.TotalHours).ToString() + "h " + TimeSpan.FromSeconds(this.RemainingSeconds).ToString("m'm 's's'") + this.Postfix;
        }
    }

    private UILabel UILabel;

    private string Prefix;

    private string Postfix;

    private TimeSpan Time;

    private double RemainingSeconds;

    private bool Clock;
}
