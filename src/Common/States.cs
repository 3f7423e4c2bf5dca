namespace VocabActivity.Common
{
	/// <summary>
	/// Names of the host's state properties.
	/// </summary>
	public static class States
	{
		/// <summary>The state that carries the published test.</summary>
		public const string TestInfo = "TestInfo";
		/// <summary>The key of a user's name in the host's user state list.</summary>
		public const string Name = "Name";
	}
}
