/*
 * Derives reply details from three stored strings. The title's leading digit picks the category,
 * and digits 1–3 mark it enabled. Otherwise, Version joins the author's lines, minus any
 * three-digit-hyphen prefix, with the location.
 */
using System;
using System.Text.RegularExpressions;

public struct ResponseState : IPackageInfo
{
    private string title;
    private string location;
    private string author;

    public string Location { get { return this.location; } set { this.location = value; } }

    public bool IsEnabled { get { if (this.Title != null && this.Title.Length > 0) { int code; if (Int32.TryParse(this.Title[0].ToString(), out code) && (code >= 1 && code <= 3)) { return true; } } return false; } }

    public string Title  { get { return this.title; }  set { this.title = value; } }

    public string Author  { get { return this.author; }  set { this.author = value; } }

    /// <summary>
    /// Any leading digit is cast, so "4xx" gives (ReplyCategory)4; a non-digit or empty title gives
    /// None.
    /// </summary>
    public ReplyCategory Status  { get { if (this.Title != null && this.Title.Length > 0) { int num; if (Int32.TryParse(this.Title[0].ToString(), out num)) { return (ReplyCategory)(num); } } return ReplyCategory.None; } }

    /// <summary>
    /// Example: Author "250-a\n250 b" and Location "L" give "a; 250 b; L".
    /// </summary>
    public string Version { get { string str = ""; if (this.IsEnabled) { return str; } if (this.Author != null && this.Author.Length > 0) { foreach (string line in this.Author.Split(new char[] { '\n' })) { string input = Regex.Replace(line, "^[0-9]{3}-", ""); str += string.Format("{0}; ", input.Trim()); } } str = str + this.Location; return str; } }
}
