namespace STMCommon
{
	/// <summary>
	/// Pieces of the printed and exported results.
	/// </summary>
	public static class Results_StatusStrings
	{
		/// <summary>Header and Header2 stand around the test name in the printed title.</summary>
		public const string Header = "Results of the test \"";
		public const string Header2 = "\"";
		public const string Date = "Date: ";
		/// <summary>Stands between "7 out of 10" and the student's name.</summary>
		public const string StudentCorrectness = " correct: ";
		public const string Test = "Test: ";
	}
}
