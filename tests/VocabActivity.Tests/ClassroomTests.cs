/*
 * Drives a whole lesson through its forms. A teacher starts a vocabulary test, two students answer
 * in their test windows, and the teacher's results table scores, marks, shares, exports and prints
 * the answers. Every test works through Lesson and its statically imported helpers for finding
 * controls, reading grid rows as text, typing, submitting, answering dialogs and pumping messages.
 * xUnit makes a new class instance for each test, so each test gets a fresh Lesson, which Dispose
 * tears down.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using STM.Objects;
using VocabActivity.Common;
using Xunit;
using static VocabActivity.Tests.Lesson;

namespace VocabActivity.Tests
{
	public class ClassroomTests : IDisposable
	{
		Lesson m_Lesson = new Lesson();

		public void Dispose()
		{
			m_Lesson.Dispose();
		}

		/// <summary>Anna: one right (another accepted answer, other case), one wrong; Ben: both right.</summary>
		void StartAndAnswer()
		{
			m_Lesson.Start(0, 0, "house", "Haus, Heim", "dog", "Hund");
			Submit(m_Lesson.Testers[0], "heim", "Katze");
			// Testers[0] now gives Ben's window, because Anna's left the Testers list when she
			// submitted.
			Submit(m_Lesson.Testers[0], "Haus", "hund");
		}

		ResultsForm StudentResults(string name)
		{
			// Skip(1) passes over the teacher's results form, which opened before the students'
			// forms. Single then picks the student form whose first table cell holds the name, and
			// it throws if none or several match.
			return Application.OpenForms.OfType<ResultsForm>().Skip(1).Single(f => Row(Find<DataGridView>(f, "resultsTable"), 0)[0] == name);
		}

		[Fact]
		public void StartOpensATestWindowOnEachStudent()
		{
			// The two zeros give no time limit and all words to every student. The remaining
			// arguments are word and answer pairs.
			m_Lesson.Start(0, 0, "house", "Haus", "dog", "Hund");

			Assert.Equal(2, m_Lesson.Testers.Length);
			foreach (TesterForm tester in m_Lesson.Testers)
			{
				Assert.Equal("Animals", Find<GroupBox>(tester, "m_groupBox").Text);
				Assert.Equal("Translate the words.", Find<TextBox>(tester, "m_tbInstructions").Text);
				DataGridView grid = Find<DataGridView>(tester, "m_dg");
				// Each row reads as number, word and the answer, which is still empty.
				Assert.Equal(new[] { "1", "house", "" }, Row(grid, 0));
				Assert.Equal(new[] { "2", "dog", "" }, Row(grid, 1));
			}
			Assert.Equal("0 of 2 students finished", Find<Label>(m_Lesson.Results, "lblWaiter").Text);
		}

		[Fact]
		public void ClosedStudentSideOpensNoTestWindow()
		{
			// A student side closed before the start gets no test window, so only one window
			// opens.
			m_Lesson.Students[0].Close();

			m_Lesson.Start(0, 0, "house", "Haus");

			Assert.Single(m_Lesson.Testers);
		}

		[Fact]
		public void RandomStartGivesEachStudentDifferentWordsOfTheTest()
		{
			// The test keeps all three words, but each student's window gets two different words
			// drawn from them.
			TestInfo test = m_Lesson.Start(0, 2, "house", "Haus", "dog", "Hund", "cat", "Katze");

			Assert.Equal(3, test.Words.Count);
			foreach (TesterForm tester in m_Lesson.Testers)
			{
				string[] words = tester.Info.Words.Select(w => w.Vocab).ToArray();
				Assert.Equal(2, words.Distinct().Count());
				Assert.Subset(new[] { "house", "dog", "cat" }.ToHashSet(), words.ToHashSet());
			}
		}

		[Fact]
		public void SubmittedAnswersAreScoredOnceBothStudentsAnswered()
		{
			m_Lesson.Start(0, 0, "house", "Haus, Heim", "dog", "Hund");
			Submit(m_Lesson.Testers[0], "heim", "Katze");

			// With one of two answers in, the table stays hidden and only the waiting label counts
			// up.
			Assert.False(m_Lesson.Table.Visible);
			Assert.Equal("1 of 2 students finished", Find<Label>(m_Lesson.Results, "lblWaiter").Text);

			Submit(m_Lesson.Testers[0], "Haus", "hund");

			DataGridView table = m_Lesson.Table;
			Assert.True(table.Visible);
			// "heim" is scored right against "Haus, Heim" because any listed answer matches and
			// case is ignored, as Ben's "hund" for "Hund" also shows.
			Assert.Equal(new[] { "Anna", "house", "heim", "Haus, Heim" }, Row(table, 0));
			// The score sits in the first column of a student's second row. Six rows here and four
			// in the one-word test both fit one row per word plus one per student, so Ben starts
			// at row 3.
			Assert.Equal(new[] { "1 out of 2", "dog", "Katze", "Hund" }, Row(table, 1));
			Assert.Equal(new[] { "Ben", "house", "Haus", "Haus, Heim" }, Row(table, 3));
			Assert.Equal("2 out of 2", Row(table, 4)[0]);
			Assert.Equal(Colors.LightGreen, table.Rows[0].Cells[2].Style.BackColor);
			Assert.Equal(Colors.LightRed, table.Rows[1].Cells[2].Style.BackColor);

			// A second answer from Anna is dropped.
			IUser teacher = null;
			// The resend carries the started test's id. The row count staying at six shows that
			// the duplicate was dropped.
			m_Lesson.TeacherManager.WhoAmI(ref teacher);
			TestResult again = new TestResult(m_Lesson.Started.Id);
			again.Words = m_Lesson.Started.Words;
			m_Lesson.AnnaManager.CommonOperationsInterface.SendObject(m_Lesson.Room, teacher, again);
			Pump();
			Assert.Equal(6, table.Rows.Count);
		}

		[Fact]
		public void TimedTestClosesItselfAndSendsWhatWasTyped()
		{
			m_Lesson.Start(2, 0, "house", "Haus");
			TesterForm anna = m_Lesson.Testers[0];
			// The countdown timer is private, so reflection reads it to check later that it was
			// stopped.
			Timer countdown = (Timer)typeof(TesterForm).GetField("m_tmrCountdown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(anna);
			// Anna types an answer without submitting, and Ben types nothing.
			Type(Find<DataGridView>(anna, "m_dg").Rows[0].Cells[2], "Haus");
			// The label reaching one second left shows that the timer ticks and formats minutes
			// and seconds.
			Assert.True(PumpUntil(() => Find<Label>(anna, "m_lblTimeLeft").Text == "0 minutes and 1 seconds left", 2));

			// When time runs out, both windows close by themselves. The table then holds Anna's
			// typed text and an empty answer for Ben.
			Assert.True(PumpUntil(() => m_Lesson.Testers.Length == 0, 10));
			Assert.False(countdown.Enabled);
			Assert.True(PumpUntil(() => m_Lesson.Table.Visible, 2));
			Assert.Equal(new[] { "Anna", "house", "Haus", "Haus" }, Row(m_Lesson.Table, 0));
			Assert.Equal(new[] { "Ben", "house", "", "Haus" }, Row(m_Lesson.Table, 2));
		}

		[Fact]
		public void EndTestClosesTheTestWindowsAndShowsTheTable()
		{
			TestInfo test = m_Lesson.Start(0, 0, "house", "Haus");
			// Ben types but never submits, and EndTest must still collect his answer.
			Type(Find<DataGridView>(m_Lesson.Testers[1], "m_dg").Rows[0].Cells[2], "Haus");

			m_Lesson.Teacher.EndTest(m_Lesson.Room, m_Lesson.Room);
			Pump();

			Assert.Empty(m_Lesson.Testers);
			// The tuple's third item is the same TestInfo instance that Start returned.
			Assert.Same(test, m_Lesson.Ended.Single().Item3);
			Assert.True(m_Lesson.Table.Visible);
			// With one word, each student takes two rows, so Ben's row is 2.
			Assert.Equal(new[] { "Ben", "house", "Haus", "Haus" }, Row(m_Lesson.Table, 2));
		}

		[Fact]
		public void MarkingFlipsTheWordAndTheScore()
		{
			StartAndAnswer();
			DataGridView table = m_Lesson.Table;
			// The DataGridView indexer takes the column first and then the row, so this selects
			// Anna's second row, her wrong "Katze" for dog.
			table.CurrentCell = table[0, 1];

			// The button marks the selected row's word right, which turns its answer green and
			// raises the score. The first context menu item flips it back.
			Find<Button>(m_Lesson.Results, "btnCorrect").PerformClick();
			Assert.Equal(Colors.LightGreen, table.Rows[1].Cells[2].Style.BackColor);
			Assert.Equal("2 out of 2", Row(table, 1)[0]);

			table.ContextMenuStrip.Items[0].PerformClick();
			Assert.Equal(Colors.LightRed, table.Rows[1].Cells[2].Style.BackColor);
			Assert.Equal("1 out of 2", Row(table, 1)[0]);
		}

		[Fact]
		public void ShowToStudentsGivesEachStudentHisOwnMarkedResult()
		{
			StartAndAnswer();
			m_Lesson.Table.CurrentCell = m_Lesson.Table[0, 1];
			Find<Button>(m_Lesson.Results, "btnCorrect").PerformClick();

			Find<Button>(m_Lesson.Results, "btnShowToStudents").PerformClick();
			Pump();

			DataGridView anna = Find<DataGridView>(StudentResults("Anna"), "resultsTable");
			// Anna's own table holds only her three rows and carries the teacher's mark on dog.
			Assert.Equal(3, anna.Rows.Count);
			Assert.Equal(new[] { "2 out of 2", "dog", "Katze", "Hund" }, Row(anna, 1));
			Assert.Equal(Colors.LightGreen, anna.Rows[1].Cells[2].Style.BackColor);
			Assert.Equal(3, Find<DataGridView>(StudentResults("Ben"), "resultsTable").Rows.Count);

			// A student can't mark his own words.
			anna.CurrentCell = anna[0, 1];
			// The menu item that flips a mark on the teacher's table leaves the colour unchanged
			// here.
			anna.ContextMenuStrip.Items[0].PerformClick();
			Assert.Equal(Colors.LightGreen, anna.Rows[1].Cells[2].Style.BackColor);
		}

		[Fact]
		public void ExportWritesScoresAndMarksOfEachWord()
		{
			StartAndAnswer();
			m_Lesson.Table.CurrentCell = m_Lesson.Table[0, 1];
			Find<Button>(m_Lesson.Results, "btnCorrect").PerformClick();

			string[] teacher = Export(m_Lesson.Results);
			Assert.Equal("Vocabulary test results", teacher[0]);
			Assert.Contains("Test: Animals", teacher);
			Assert.Contains("2 out of 2 correct: Anna", teacher);
			// A word line holds number, word, answer and mark, followed by each accepted answer in
			// its own tab field. Anna's dog line reads Correct because of the teacher's mark.
			Assert.Contains("1)\thouse\theim\tCorrect\tHaus\tHeim", teacher);
			Assert.Contains("2)\tdog\tKatze\tCorrect\tHund", teacher);
			Assert.Contains("2)\tdog\thund\tCorrect\tHund", teacher);

			Find<Button>(m_Lesson.Results, "btnShowToStudents").PerformClick();
			Pump();
			string[] ben = Export(StudentResults("Ben"));
			Assert.Contains("2 out of 2 correct: Ben", ben);
			// Ben's export holds neither Anna's name nor her answers.
			Assert.DoesNotContain(ben, line => line.Contains("Anna") || line.Contains("Katze"));
		}

		string[] Export(ResultsForm results)
		{
			// The file gets a unique temp name. The save dialog is answered with it before the
			// click that opens the dialog, and the file is deleted once it has been read.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			AnswerDialog("Save", file);
			Find<Button>(results, "btnExportToFile").PerformClick();
			string[] lines = File.ReadAllLines(file);
			File.Delete(file);
			return lines;
		}

		[Fact]
		public void PrintGivesAPageWithTitleDateAndScores()
		{
			string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			DateTime before = DateTime.Now.AddSeconds(-1);
			StartAndAnswer();

			AnswerDialog("OK");
			Find<Button>(m_Lesson.Results, "btnPrint").PerformClick();

			// The printout is expected as a PDF under HOME/PDF. The first nonempty file written
			// after one second before the start is taken as this test's.
			Func<FileInfo> printed = () => Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.pdf").FirstOrDefault(f => f.LastWriteTime > before && f.Length > 0) : null;
			Assert.True(PumpUntil(() => printed() != null, 30), "no PDF in " + folder);
			System.Threading.Thread.Sleep(1000);
			// With "-" as its output, pdftotext writes the page's text to standard output, which
			// is read in full.
			var pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + printed().FullName + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
			string text = pdftotext.StandardOutput.ReadToEnd();
			Assert.Contains("Results of the test \"Animals\"", text);
			Assert.Contains("Date: ", text);
			// Nothing was marked in this test, so Anna keeps 1 out of 2.
			Assert.Contains("1 out of 2 correct: Anna", text);
			Assert.Contains("2 out of 2 correct: Ben", text);
		}

		[Fact]
		public void EndActivityClosesTheResultsAndTellsTheHost()
		{
			StartAndAnswer();
			ResultsForm results = m_Lesson.Results;

			Find<Button>(results, "btnEndActivity").PerformClick();
			Pump();

			// The form is disposed, and the host is told exactly once, with the room as both
			// classroom and item and with the started test.
			Assert.True(results.IsDisposed);
			Tuple<IClassRoom, IItem, TestInfo> ended = m_Lesson.Ended.Single();
			Assert.Same(m_Lesson.Room, ended.Item1);
			Assert.Same(m_Lesson.Room, ended.Item2);
			Assert.Same(m_Lesson.Started, ended.Item3);
		}

		[Fact]
		public void OneWordTestWithAnEmptyAnswerIsScoredWrong()
		{
			m_Lesson.Start(0, 0, "house", "Haus");
			// Anna submits with no answer at all.
			Submit(m_Lesson.Testers[0]);
			Submit(m_Lesson.Testers[0], "Haus");

			DataGridView table = m_Lesson.Table;
			Assert.True(table.Visible);
			// Four rows: one word row plus one score row for each of the two students.
			Assert.Equal(4, table.Rows.Count);
			Assert.Equal(new[] { "Anna", "house", "", "Haus" }, Row(table, 0));
			Assert.Equal(Colors.LightRed, table.Rows[0].Cells[2].Style.BackColor);
			Assert.Equal(Colors.LightGreen, table.Rows[2].Cells[2].Style.BackColor);
		}
	}
}
