using System;

namespace VocabActivity.Common
{
	/// <summary>
	/// One word of a test: the word, its accepted translations and, in a result, what the student
	/// typed and whether the teacher turned the verdict over.
	/// </summary>
	[Serializable]
	public class TestEntry
	{
		public int id;
		public string Vocab;
		public string[] Answers;
		public string Answer;
		public bool TeacherMarked;
	}
}
