/*
 * Holds the English texts in one dictionary keyed by enum member name. GetString(STRID) indexes it
 * directly, so an id without a text throws KeyNotFoundException. The TextIds overload uses
 * TryGetValue instead.
 */
using System.Collections.Generic;

namespace VocabActivity.Common.Texts
{
	/// <summary>
	/// The activity's texts, English only. A text not held here is given by its caller's default.
	/// </summary>
	public static class Localization
	{
		private static readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>
		{
			{ STRID.strTest_Countdown.ToString(), "{0} minutes and {1} seconds left" },
			{ STRID.strArAreYouSureYouWantToSubmitAnswer.ToString(), "Are you sure you want to submit your answers?" },
			{ STRID.strTt_AnswerHeader.ToString(), "Answer" },
			{ STRID.strVocabAnswerColumnName.ToString(), "Word" },
			{ STRID.strHelpInstructions.ToString(), "Instructions" },
			{ STRID.strOK.ToString(), "OK" },
			{ STRID.strVocabTest_WindowTitle.ToString(), "Vocabulary test" }
		};

		public static string GetString(STRID id)
		{
			return m_Texts[id.ToString()];
		}

		public static string GetString(TextIds id, string defaultText)
		{
			string text;
			// A TextIds member finds a text here only when its name equals one of the STRID names
			// used as keys above.
			return m_Texts.TryGetValue(id.ToString(), out text) ? text : defaultText;
		}
	}
}
