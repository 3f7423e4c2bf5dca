namespace VocabActivity.Common.Texts
{
	/// <summary>
	/// Ids of the creator's texts; the creator gives the English text of each as its default.
	/// </summary>
	public enum TextIds
	{
		ClipboardPaste,
		SaveFileAs,
		ExerciseFiles,
		Name,
		ExerciseInfo,
		Word,
		Translation,
		Instructions,
		Options,
		ForEveryWord,
		Seconds,
		RandomlyPickUpWords,
		InSpecifiedOrder,
		NoTimeLimit,
		TimeLimit,
		Save,
		Ok,
		OkAndStart,
		SwapWordTranslation,
		Clear,
		Creator
	}
}
