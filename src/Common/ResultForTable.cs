using STM.Objects;

namespace VocabActivity.Common
{
	/// <summary>
	/// One student's result as the results window scores it.
	/// </summary>
	public class ResultForTable
	{
		public TestResult res;
		public int score;
		public int score_total;
		public IUser from;
	}
}
