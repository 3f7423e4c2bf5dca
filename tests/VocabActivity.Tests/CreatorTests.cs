/*
 * Checks that filling the exercise editor's fields and word grid and pressing its buttons produce
 * the expected TestInfo and events. The constructor records the TestUpdated and TestStart events
 * by name in m_Events so tests can check their order. It also shows the form and pumps messages
 * before finding the grid. Dispose disposes the form after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using VocabActivity.Common;
using Xunit;
using static VocabActivity.Tests.Lesson;

namespace VocabActivity.Tests
{
	public class CreatorTests : IDisposable
	{
		CreatorForm m_Creator = new CreatorForm();
		List<string> m_Events = new List<string>();
		DataGridView m_Grid;

		public CreatorTests()
		{
			m_Creator.TestUpdated += test => m_Events.Add("updated " + test.Name);
			m_Creator.TestStart += test => m_Events.Add("start " + test.Name);
			m_Creator.Show();
			Pump();
			m_Grid = Find<DataGridView>(m_Creator, "wordsGrid");
		}

		public void Dispose()
		{
			m_Creator.Dispose();
		}

		[Fact]
		public void OkAndStartRaisesUpdatedThenStartWithTheExercise()
		{
			Find<TextBox>(m_Creator, "nameTextBox").Text = "Animals";
			Find<TextBox>(m_Creator, "instructionsTextBox").Text = "Translate.";
			TypeRow(m_Grid, "house", "Haus, Heim");
			// The cat row has no answer, so it is left out of the exercise. The remaining words
			// keep their grid numbers 1 and 3 as ids.
			TypeRow(m_Grid, "cat", null);
			TypeRow(m_Grid, "dog", "Hund");
			Find<RadioButton>(m_Creator, "timeLimitRadio").Checked = true;
			// The expected two minutes come from these 60 seconds together with the minutes
			// field's own value.
			Find<NumericUpDown>(m_Creator, "secondsUpDown").Value = 60;
			Find<RadioButton>(m_Creator, "randomRadio").Checked = true;
			Find<NumericUpDown>(m_Creator, "randomCountUpDown").Value = 2;

			Find<Button>(m_Creator, "startButton").PerformClick();

			// Start raises TestUpdated before TestStart.
			Assert.Equal(new[] { "updated Animals", "start Animals" }, m_Events);
			TestInfo test = m_Creator.GetTestInfo();
			Assert.Equal("Translate.", test.Instructions);
			Assert.Equal(TimeSpan.FromMinutes(2), test.Time);
			Assert.Equal(2, test.Random);
			Assert.Equal(2, test.Words.Count);
			// "Haus, Heim" becomes two answers, split at the comma and trimmed.
			Assert.Equal(new object[] { 1, "house", "Haus", "Heim" }, new object[] { test.Words[0].id, test.Words[0].Vocab, test.Words[0].Answers[0], test.Words[0].Answers[1] });
			Assert.Equal(new object[] { 3, "dog", "Hund" }, new object[] { test.Words[1].id, test.Words[1].Vocab, test.Words[1].Answers[0] });
		}

		[Fact]
		public void AnExerciseOfAnHourAndMoreShowsItsWholeTimeLimit()
		{
			TestInfo test = new TestInfo(1);
			// For 1 h 0 min 30 s, the minutes field shows the total of 60 minutes, not the
			// TimeSpan's Minutes part, which is 0.
			test.Time = new TimeSpan(1, 0, 30);

			m_Creator.SetTestInfo(test);

			Assert.True(Find<RadioButton>(m_Creator, "timeLimitRadio").Checked);
			Assert.Equal(60, Find<NumericUpDown>(m_Creator, "minutesUpDown").Value);
			Assert.Equal(30, Find<NumericUpDown>(m_Creator, "secondsUpDown").Value);
		}

		[Fact]
		public void PasteAppendsWordsAndKeepsTheRestThenSwapAndClear()
		{
			Find<TextBox>(m_Creator, "nameTextBox").Text = "Animals";
			Find<RadioButton>(m_Creator, "timeLimitRadio").Checked = true;
			TypeRow(m_Grid, "house", "Haus");
			// A tab separates word and answers. The empty line and the line without a tab add no
			// rows, and the spaces around "Maus , Ratte" are trimmed.
			Clipboard.SetText("dog\tHund\r\n\r\nno tab here\r\nmouse\t Maus , Ratte\r\n");

			// The first context menu item pastes. It appends after the typed row, continues the
			// numbering and keeps the name and time setting.
			m_Grid.ContextMenuStrip.Items[0].PerformClick();
			Pump();

			Assert.Equal("Animals", Find<TextBox>(m_Creator, "nameTextBox").Text);
			Assert.True(Find<RadioButton>(m_Creator, "timeLimitRadio").Checked);
			Assert.Equal(new[] { "1", "house", "Haus" }, Row(m_Grid, 0));
			Assert.Equal(new[] { "2", "dog", "Hund" }, Row(m_Grid, 1));
			Assert.Equal(new[] { "3", "mouse", "Maus,Ratte" }, Row(m_Grid, 2));

			// Swap exchanges word and answers in every row.
			Find<Button>(m_Creator, "swapButton").PerformClick();
			Assert.Equal(new[] { "3", "Maus,Ratte", "mouse" }, Row(m_Grid, 2));

			Find<Button>(m_Creator, "clearButton").PerformClick();
			Assert.Equal(1, m_Grid.Rows.Count); // only the row for new input is left
		}

		[Fact]
		public void SaveWritesTheFileThatPastesBackTheSameWords()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			Find<TextBox>(m_Creator, "nameTextBox").Text = "Animals";
			TypeRow(m_Grid, "house", "Haus, Heim");
			TypeRow(m_Grid, "dog", "Hund");

			AnswerDialog("Save", file);
			Find<Button>(m_Creator, "saveButton").PerformClick();

			// Saving raises only TestUpdated, and LoadFromTabString reads the file back into the
			// same words and answers.
			Assert.Equal(new[] { "updated Animals" }, m_Events);
			TestInfo loaded = Storing.LoadFromTabString(File.ReadAllText(file));
			File.Delete(file);
			Assert.Equal(2, loaded.Words.Count);
			Assert.Equal("house", loaded.Words[0].Vocab);
			Assert.Equal(new[] { "Haus", "Heim" }, loaded.Words[0].Answers);
			Assert.Equal("dog", loaded.Words[1].Vocab);
			Assert.Equal(new[] { "Hund" }, loaded.Words[1].Answers);
		}
	}
}
