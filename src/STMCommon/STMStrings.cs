namespace STMCommon
{
	/// <summary>
	/// Ids of the results window's texts; each has its English text in Texts under the same name.
	/// </summary>
	public enum STMStrings
	{
		EndActivity,
		OutOfStudents,
		OutOfStudentsTimer,
		Results,
		EndTest,
		Pupil,
		Text,
		Incorrect,
		Corrects,
		ExportResults,
		ShowToStudents,
		PrintResults,
		Correct,
		ExportTestResults,
		TextFilter,
		ResultsHeader,
		ExportedButNotSent,
		Date,
		TeacherMarkedAs,
		CantCreateResultsFile,
		File_Error
	}
}
