namespace STMCommon
{
	/// <summary>
	/// The results window's English texts.
	/// </summary>
	public static class Texts
	{
		public const string EndActivity = "End activity";
		/// <summary>{0} students finished of {1}.</summary>
		public const string OutOfStudents = "{0} of {1} students finished";
		/// <summary>{0} students finished of {1}, {2} minutes and {3} seconds left.</summary>
		public const string OutOfStudentsTimer = "{0} of {1} students finished, {2} minutes and {3} seconds left";
		public const string Results = "Results";
		public const string EndTest = "End test";
		public const string Pupil = "Student";
		public const string Text = "Word";
		public const string Incorrect = "Incorrect";
		public const string Corrects = "Correct answers";
		public const string ExportResults = "Export results";
		public const string ShowToStudents = "Show to students";
		public const string PrintResults = "Print results";
		public const string Correct = "Correct";
		public const string ExportTestResults = "Export test results";
		public const string TextFilter = "Text files (*.txt)|*.txt";
		public const string ResultsHeader = "Vocabulary test results";
		public const string ExportedButNotSent = "Exported by the teacher, not sent to the students";
		public const string Date = "Date:";
		public const string TeacherMarkedAs = "Teacher marked as";
		public const string CantCreateResultsFile = "The results file can't be created.";
		public const string File_Error = "File error";

		/// <summary>Stands between a score and its total: "7 out of 10".</summary>
		public const string OutOf = " out of ";

		/// <summary>
		/// The accepted answers of a word, shown in one cell.
		/// </summary>
		public static string StitchAnswers(string[] answers)
		{
			return string.Join(", ", answers);
		}

		public static class Localization
		{
			/// <summary>
			/// The text held in Texts under the id's name, else the default.
			/// </summary>
			public static string GetString(STMStrings id, string defaultText)
			{
				System.Reflection.FieldInfo field = typeof(Texts).GetField(id.ToString());
				return field != null ? (string)field.GetValue(null) : defaultText;
			}
		}
	}
}
