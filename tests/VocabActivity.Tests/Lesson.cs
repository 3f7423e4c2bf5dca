using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using STM;
using STM.Objects;
using VocabActivity;
using VocabActivity.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VocabActivity.Tests
{
	/// <summary>
	/// A stand-in classroom with a teacher and two students, joined as the example joins them: the
	/// creator's TestStart starts the test on the teacher's side and shows the results window.
	/// </summary>
	class Lesson : IDisposable
	{
		public ClassRoom Room = new ClassRoom("Classroom");
		public IStateManager TeacherManager, AnnaManager;
		public VocabTeacherSide Teacher;
		public VocabStudentSide[] Students;
		public CreatorForm Creator = new CreatorForm();
		public List<Tuple<IClassRoom, IItem, TestInfo>> Ended = new List<Tuple<IClassRoom, IItem, TestInfo>>();
		public TestInfo Started;

		public Lesson()
		{
			TeacherManager = Room.Join("Teacher");
			Teacher = new VocabTeacherSide(TeacherManager);
			Teacher.EndActivity += (c, i, info) => Ended.Add(Tuple.Create(c, i, info));
			AnnaManager = Room.Join("Anna");
			Students = new[] { new VocabStudentSide(AnnaManager), new VocabStudentSide(Room.Join("Ben")) };
			Creator.TestStart += test =>
			{
				Started = test;
				Teacher.Start(Room, Room, test);
				Teacher.ShowResultsForm(test);
			};
			Creator.Show();
			Pump();
		}

		/// <summary>
		/// Fills the creator (words given as word, translation pairs) and presses "OK &amp; Start".
		/// </summary>
		public TestInfo Start(int seconds, int random, params string[] words)
		{
			Find<TextBox>(Creator, "nameTextBox").Text = "Animals";
			Find<TextBox>(Creator, "instructionsTextBox").Text = "Translate the words.";
			if (seconds > 0)
			{
				Find<RadioButton>(Creator, "timeLimitRadio").Checked = true;
				Find<NumericUpDown>(Creator, "minutesUpDown").Value = 0;
				Find<NumericUpDown>(Creator, "secondsUpDown").Value = seconds;
			}
			if (random > 0)
			{
				Find<RadioButton>(Creator, "randomRadio").Checked = true;
				Find<NumericUpDown>(Creator, "randomCountUpDown").Value = random;
			}
			DataGridView grid = Find<DataGridView>(Creator, "wordsGrid");
			for (int i = 0; i < words.Length; i += 2)
				TypeRow(grid, words[i], words[i + 1]);
			Find<Button>(Creator, "startButton").PerformClick();
			Pump();
			return Started;
		}

		public TesterForm[] Testers
		{
			get { return Application.OpenForms.OfType<TesterForm>().ToArray(); }
		}

		/// <summary>The teacher's results window is the first one opened.</summary>
		public ResultsForm Results
		{
			get { return Application.OpenForms.OfType<ResultsForm>().First(); }
		}

		public DataGridView Table
		{
			get { return Find<DataGridView>(Results, "resultsTable"); }
		}

		/// <summary>
		/// Types the answers into a student's test window and presses OK, confirming the question.
		/// </summary>
		public static void Submit(TesterForm tester, params string[] answers)
		{
			DataGridView grid = Find<DataGridView>(tester, "m_dg");
			for (int i = 0; i < answers.Length; i++)
				Type(grid.Rows[i].Cells[2], answers[i]);
			AnswerDialog("Yes");
			Find<Button>(tester, "m_btnOK").PerformClick();
			Pump();
		}

		/// <summary>
		/// Types a word and its translation into the grid's row for new input, as a user would.
		/// </summary>
		public static void TypeRow(DataGridView grid, string word, string translation)
		{
			DataGridViewRow row = grid.Rows[grid.NewRowIndex];
			Type(row.Cells[1], word);
			if (translation != null)
				Type(row.Cells[2], translation);
		}

		public static void Type(DataGridViewCell cell, string text)
		{
			cell.DataGridView.CurrentCell = cell;
			cell.DataGridView.BeginEdit(true);
			cell.DataGridView.EditingControl.Text = text;
			cell.DataGridView.EndEdit();
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static string[] Row(DataGridView grid, int row)
		{
			return grid.Rows[row].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
		}

		public static void Pump()
		{
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
		}

		public static bool PumpUntil(Func<bool> done, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end)
				Pump();
			return done();
		}

		/// <summary>
		/// Answers the next modal dialog as a user would: types the file name, if one is given, and
		/// presses the button with the given text.
		/// </summary>
		public static void AnswerDialog(string button, string fileName = null)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (dialog == null)
					return;
				timer.Dispose();
				if (fileName != null)
					dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
				dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
			};
			timer.Start();
		}

		public void Dispose()
		{
			foreach (VocabStudentSide student in Students)
				student.Close();
			Teacher.Close();
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Dispose();
			Pump();
		}
	}
}
