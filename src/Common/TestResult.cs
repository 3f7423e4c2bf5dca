using System;
using System.Collections.Generic;

namespace VocabActivity.Common
{
	/// <summary>
	/// A student's answers to one test; it travels between student and teacher through the host.
	/// </summary>
	[Serializable]
	public class TestResult
	{
		public int Id;
		public List<TestEntry> Words;
		public string StudentName;

		public TestResult(int id)
		{
			Id = id;
		}
	}
}
