/*
 * Turns a title and body into an RTF document for display, using one of four templates chosen by
 * message type. Text is either set through Title and Body or taken from a resource string by
 * BuildFromResource, which formats it with arguments and splits it at the first line break.
 * GetRtfMessage then escapes both parts, puts them into the template and turns line breaks into
 * RTF line tags. Title and Body start empty, so a fresh builder renders the bare template.
 */
using System;

using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient
{
	internal class MessageBuilder
	{
		/// <summary>
		/// Placeholders that GetRtfMessage replaces with the escaped title and body.
		/// </summary>
		private const string TitleTag = "@Title";
		private const string BodyTag = "@Body";
		
		/// <summary>
		/// All templates share one layout: a bold, centered title line, an empty paragraph, then
		/// the body in regular weight. This plain template has no color table; the others color the
		/// title with entry 1 and switch back with \cf0.
		/// </summary>
		private const string RtfMessageTemplate =
            "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil Verdana;}{\\f1\\fnil\\fcharset0 Verdana;}}" +
            "\\viewkind4\\uc1\\pard\\b\\f0\\fs16\\par\\pard\\qc\\f1 " +
            TitleTag + "\\par\\pard\\f0\\par" +
			"\\b0\\f1 " + BodyTag + "\\fs26\\par}";
        

        private const string RtfWarningTemplate =
            "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil Verdana;}{\\f1\\fnil\\fcharset0 Verdana;}}" +
            "{\\colortbl ;\\red165\\green42\\blue42;}\\viewkind4\\uc1\\pard\\cf1\\b\\f0\\fs16\\par\\pard\\qc\\f1 " +
            TitleTag + "\\par\\pard\\cf0\\f0\\par" +
            "\\b0\\f1 " + BodyTag + "\\fs26\\par}";

        private const string RtfErrorTemplate =
            "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil Verdana;}{\\f1\\fnil\\fcharset0 Verdana;}}" +
            "{\\colortbl ;\\red255\\green0\\blue0;}\\viewkind4\\uc1\\pard\\cf1\\b\\f0\\fs16\\par\\pard\\qc\\f1 " +
            TitleTag + "\\cf0\\par\\pard\\f0\\par" +
            "\\b0\\f1 " + BodyTag + "\\fs26\\par}";

        private const string RtfInfoTemplate =
            "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil Verdana;}{\\f1\\fnil\\fcharset0 Verdana;}}" +
            "{\\colortbl ;\\red0\\green0\\blue139;}\\viewkind4\\uc1\\pard\\cf1\\b\\f0\\fs16\\par\\pard\\qc\\f1 " +
            TitleTag + "\\par\\pard\\cf0\\f0\\par" +
            "\\b0\\f1 " + BodyTag + "\\fs26\\par}";
		
		private string _title;
		private string _body;

		public MessageBuilder()
		{
			_title = string.Empty;
			_body = string.Empty;
		}

		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
			}
		}

		public string Body
		{
			get { return _body; }
			set
			{
				_body = value;
			}
		}

		private string GetRtfTemplate(MessageType msgType)
		{
            // Any type other than Info, Warning or Error, including Message, gets the uncolored
            // template.
            if (msgType == MessageType.Info)
                return RtfInfoTemplate;
            else if (msgType == MessageType.Warning)
                return RtfWarningTemplate;
            else if (msgType == MessageType.Error)
                return RtfErrorTemplate;
            else
                return RtfMessageTemplate;
		}

		public string GetRtfMessage(MessageType msgType)
		{
			// The newline replacement runs last, so line breaks inside the title or body become
			// RTF \line tags; the templates themselves contain none.
			return GetRtfTemplate(msgType)
				.Replace(TitleTag, Escape(Title))
				.Replace(BodyTag, Escape(Body))
				.Replace(Environment.NewLine, @"\line ");
		}

		private string Escape(string s)
		{
			// Backslashes are doubled before braces are escaped. In the reverse order the
			// backslash added for a brace would be doubled too, so "{" would end up as \\{ rather
			// than \{.
			s = s.Replace(@"\", @"\\");
			s = s.Replace(@"{", @"\{");
			s = s.Replace(@"}", @"\}");
			return s;
		}

		public string GetRtfMessage()
		{
            return GetRtfMessage(MessageType.Message);
		}

		public void BuildFromResource(string resName, params object[] args)
		{
			string s = Strings.Find(resName);
			// If formatting throws, the catch keeps the unformatted text and prefixes it with the
			// ExSubstParam resource and a line break, so a message is still shown.
			try
			{
				// A null args array skips formatting, so braces in the resource text stay as
				// written.
				if (args != null)
				{
					s = String.Format(s, args);
				}
			}
			catch 
			{
                s = Jaldeto.WipClient.Properties.StringResources.ExSubstParam + Environment.NewLine + s;
			}

			// Falls back to plain-text parsing when BuildFromXML reports that it did not build the
			// message.
			if (!BuildFromXML(s, args))
			{
				BuildFromText(s, args);
			}
		}

		public void BuildFromText(string text, params object[] args)
		{
			// Splits at the first line break. With Environment.NewLine as \r\n, "Saved\r\nAll rows
			// stored." gives Title "Saved" and Body "All rows stored.". Text that has no line
			// break, or starts with one, becomes the title whole, with an empty body.
			int index = text.IndexOf(Environment.NewLine);
			if (index > 0)
			{
				this.Title = text.Substring(0, index);

				int newLineIndex = index + Environment.NewLine.Length;
                if (newLineIndex < text.Length)
                {
                    // Only the body is trimmed of surrounding whitespace and extra line breaks;
                    // inner line breaks stay and later become \line.
                    this.Body = text.Substring(newLineIndex, text.Length - newLineIndex).Trim(
                        new char[] { '\r', '\n', '\t', ' ' });
                }
				else
				{
					this.Body = String.Empty;
				}
			}
			else
			{
				this.Title = text;
				this.Body = string.Empty;
			}
		}

		public bool BuildFromXML(string xml, params object[] args)
		{
            return false;
		}
	}
}
