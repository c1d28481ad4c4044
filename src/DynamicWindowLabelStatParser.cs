/*
 * Turns a label holding a [STAT:...] token into a live readout: Start keeps the text as a template
 * and splits the token's codes, then UpdateStatLabel re-sums them from the player's stats every
 * 0.3 seconds.
 */
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using System;

class DynamicWindowLabelStatParser : MonoBehaviour
{
    private UILabel label;

    private string data;
    private string[] statCodes;

    public void Start()
    {
        label = GetComponentInChildren<UILabel>();

        // Kept unchanged so each refresh substitutes into the original token, not into the last
        // number shown.
        data = label.text;

        Match match = Regex.Match(data, @"\[STAT:([a-zA-Z0-9+]+)\]");

        if (!match.Success)
        {
            // Without a token there is nothing to refresh, so the component removes itself.
            Destroy(this);
            return;
        }

        string[] codes = match.Groups[1].Value.Split(new char[] { '+' });

        statCodes = codes;

        UpdateStatLabel();

        InvokeRepeating(@"UpdateStatLabel", 0.3F, 0.3F);
    }

    public double LimitPrecision(double value)
    {
        float factor = 8F;

        return (float)Mathf.Floor((float)value * factor + (float)0.5) / factor;
    }

    public void UpdateStatLabel()
    {
        LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;

        if (player == null)
        {
            return;
        }

        // Codes starting with a digit are constants; others are stat values rounded to two places,
        // e.g. str+2 with str at 10.456 gives 10.46 + 2 = 12.46.
        decimal total =
            statCodes.Sum(code => char.IsDigit(code[0])
                ? decimal.Parse(code)
                : decimal.Round(new decimal(player.GetStatByName(code)), 2, System.MidpointRounding.AwayFromZero));


        label.text = Regex.Replace(data, @"\[STAT:([a-zA-Z0-9+]+)\]", total.ToString("0.##"));
    }
}
