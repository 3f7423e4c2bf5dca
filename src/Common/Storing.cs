using System;
using System.IO;
using System.Text;

namespace VocabActivity.Common
{
	/// <summary>
	/// Reads and writes exercises as tab-separated text, one word a line:
	/// "word&lt;TAB&gt;translation[, translation...]", as a spreadsheet or a text file gives it.
	/// </summary>
	public static class Storing
	{
		/// <summary>
		/// Blank lines and lines without a tab are skipped. Name and Instructions stay null and
		/// Time is MinValue, so that the creator keeps what it shows for them.
		/// </summary>
		public static TestInfo LoadFromTabString(string text)
		{
			TestInfo info	= new TestInfo(0);
			info.Time		= TimeSpan.MinValue;

			foreach(string line in text.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
			{
				int nTab	= line.IndexOf('\t');
				if(nTab < 0)
					continue;

				TestEntry entry	= new TestEntry();
				entry.id		= info.Words.Count + 1;
				entry.Vocab		= line.Substring(0, nTab).Trim();
				entry.Answers	= line.Substring(nTab + 1).Split(',');
				for(int i = 0; i < entry.Answers.Length; i++)
					entry.Answers[i] = entry.Answers[i].Trim();
				info.Words.Add(entry);
			}
			return info;
		}

		public static void Save(string fileName, TestInfo test)
		{
			StringBuilder text = new StringBuilder();
			foreach(TestEntry entry in test.Words)
				text.Append(entry.Vocab + "\t" + string.Join(",", entry.Answers) + Environment.NewLine);
			File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
		}

		public static string GetStoreFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		}
	}
}
