namespace VocabActivity.Common.Texts
{
	/// <summary>
	/// Ids of the test window's texts.
	/// </summary>
	public enum STRID
	{
		strTest_Countdown,
		strArAreYouSureYouWantToSubmitAnswer,
		strTt_AnswerHeader,
		strVocabAnswerColumnName,
		strHelpInstructions,
		strOK,
		strVocabTest_WindowTitle
	}
}
