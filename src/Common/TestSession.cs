using System.Collections.Generic;
using STM.Objects;

namespace VocabActivity.Common
{
	/// <summary>
	/// A test started by the teacher: where it runs, the answers received and its results window.
	/// Two sessions are equal when their test ids are equal.
	/// </summary>
	public class TestSession
	{
		public TestInfo info;
		public IClassRoom classRoom;
		public IItem item;
		public Dictionary<IUser, TestResult> testResult;
		public ResultsForm resultForm;

		private int m_nTestId;

		public TestSession()
		{
		}

		public TestSession(int id)
		{
			m_nTestId = id;
		}

		private int TestId
		{
			get { return info != null ? info.Id : m_nTestId; }
		}

		public override bool Equals(object obj)
		{
			TestSession other = obj as TestSession;
			return other != null && other.TestId == TestId;
		}

		public override int GetHashCode()
		{
			return TestId;
		}
	}
}
