/*
 * Holds an FTP reply's text and classifies it by its first character: '4' as transient failure,
 * '5' as permanent failure, anything else as None.
 */
using UnityEngine;

public class FtpReply : FtpReplyBase
{
	public string ReplyText { get; private set; }

	public ReplyCategory ReplyCode
	{
		get
		{
			if (ReplyText != null)
			{
				switch (ReplyText[0])
				{
				case '4':
					return ReplyCategory.TransientNegativeCompletion;
				case '5':
					return ReplyCategory.PermanentNegativeCompletion;
				}
			}
			// A null text and replies starting with any other character, such as '2', give None.
			return ReplyCategory.None;
		}
	}

	public FtpReply(ResponseState state)
		: this(state.Title, state.Version)
	{
	}

	public FtpReply(string text, string version)
		: base(version)
	{
		ReplyText = text;
	}
}
