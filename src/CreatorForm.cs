/*
 * A Windows Forms editor for one vocabulary exercise: a name, instructions, an optional per-word
 * time limit, an ordered or random pick, and a grid of word/translation rows. ShowTestInfo copies
 * a TestInfo into the controls; SetTestInfo, AddTestInfo and the clipboard paste menu all lead
 * there. BuildTestInfo reads the controls back into a new TestInfo when Save or Start is clicked,
 * and those handlers then raise TestUpdated and TestStart. The Test field holds the exercise most
 * recently shown or built, and the static NextTestId counter supplies ids for every instance.
 * wordsGrid_RowsAdded keeps the first column numbered, and edits or loads widen the columns and
 * the form to fit the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using VocabActivity.Common;
using VocabActivity.Common.Texts;

namespace VocabActivity
{
	public class CreatorForm : Form
	{
		/// <summary>
		/// These delegates let Close, ShowTestInfo and SetCurrentCell be queued onto the form's
		/// thread with BeginInvoke.
		/// </summary>
		private delegate void CloseInvoker();

		private delegate void SetCurrentCellInvoker(DataGridViewCell cell);

		private delegate void ShowTestInfoInvoker(TestInfo info, bool replaceRows);

		public delegate void TestUpdatedHandler(TestInfo test);

		/// <summary>
		/// Raised after a save whose dialog ends with OK, and on every Start, with the freshly
		/// built Test.
		/// </summary>
		public event TestUpdatedHandler TestUpdated;

		public delegate void TestStartHandler(TestInfo test);

		/// <summary>
		/// Raised only by Start, right after TestUpdated, with the same object.
		/// </summary>
		public event TestStartHandler TestStart;

		/// <summary>
		/// Starts as an empty TestInfo, is replaced by ShowTestInfo, Save and Start, and is set to
		/// null by Cancel.
		/// </summary>
		public TestInfo Test;
		private SaveFileDialog saveFileDialog;
		/// <summary>
		/// Shared by all forms; the constructor, UpdateTestInfo and each BuildTestInfo call each
		/// take its current value and then increment it.
		/// </summary>
		public static int NextTestId;

		private IContainer components;
		private Label nameLabel;
		private TextBox nameTextBox;
		private GroupBox infoGroupBox;
		private TextBox instructionsTextBox;
		private Label instructionsLabel;
		private GroupBox optionsGroupBox;
		private Label forEveryWordLabel;
		private NumericUpDown minutesUpDown;
		private RadioButton noTimeLimitRadio;
		private RadioButton timeLimitRadio;
		private Button saveButton;
		private Button okButton;
		private DataGridView wordsGrid;
		private Button startButton;
		private DataGridViewTextBoxColumn numberColumn;
		private DataGridViewTextBoxColumn wordColumn;
		private DataGridViewTextBoxColumn translationColumn;
		private Label secondsLabel;
		private NumericUpDown secondsUpDown;
		private Button swapButton;
		private Button clearButton;
		private Panel orderPanel;
		private NumericUpDown randomCountUpDown;
		private RadioButton randomRadio;
		private RadioButton orderedRadio;
		private Button wordPadButton;

		public CreatorForm()
		{
			InitializeComponent();
			// Gives the grid a right-click menu whose only item pastes clipboard text as rows.
			wordsGrid.ContextMenuStrip = new ContextMenuStrip();
			wordsGrid.ContextMenuStrip.Items.Add(Localization.GetString(TextIds.ClipboardPaste, "Clipboard paste"), null, 
				PasteClipboard);
			Test = new TestInfo(NextTestId++);
		}

		public new void Close()
		{
			// Hides Form.Close with new, so only calls made through a CreatorForm reference come
			// here; from another thread it queues itself and returns before the form has closed.
			if (InvokeRequired)
			{
				BeginInvoke(new CloseInvoker(Close));
			}
			else
			{
				base.Close();
			}
		}

		private void PasteClipboard(object sender, EventArgs e)
		{
			// The parsed text is appended rather than replacing rows, but any name, instructions
			// and options it carries still overwrite the current ones.
			string text = Clipboard.GetText();
			AddTestInfo(Storing.LoadFromTabString(text));
		}

		/// <summary>
		/// Splits on commas and trims each part: "dog, hound ,cur" gives dog, hound, cur. Empty
		/// parts are kept, so "a,,b" yields three entries.
		/// </summary>
		private string[] SplitAnswers(string text)
		{
			string[] array = text.Split(new char[] { ',' });
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = array[i].Trim();
			}
			return array;
		}

		public TestInfo GetTestInfo()
		{
			return Test;
		}

		/// <summary>
		/// Changes the passed object in place, giving it a fresh id, and returns that same object.
		/// </summary>
		public TestInfo UpdateTestInfo(TestInfo test)
		{
			test.Id = NextTestId++;
			return test;
		}

		/// <summary>
		/// Each call takes a new id, so saving twice produces two different ids.
		/// </summary>
		private TestInfo BuildTestInfo()
		{
			TestInfo testInfo = new TestInfo(NextTestId++);
			testInfo.Name = nameTextBox.Text;
			testInfo.Instructions = instructionsTextBox.Text;
			if (timeLimitRadio.Checked)
			{
				// With 2 minutes and 30 seconds the limit becomes 00:02:30.
				testInfo.Time = new TimeSpan(0, (int)minutesUpDown.Value, (int)secondsUpDown.Value);
			}
			else
			{
				testInfo.Time = TimeSpan.Zero;
			}
			if (randomRadio.Checked)
			{
				// Zero stands for ordered; the control limits a random count to 1..99.
				testInfo.Random = (int)randomCountUpDown.Value;
			}
			else
			{
				testInfo.Random = 0;
			}
			testInfo.Words = new List<TestEntry>();
			foreach (DataGridViewRow row in wordsGrid.Rows)
			{
				TestEntry testEntry = new TestEntry();
				// Rows with an empty word or translation are skipped, including the grid's blank
				// new-row placeholder.
				if (row.Cells.Count == 3 && row.Cells[1].Value != null && row.Cells[2].Value != null)
				{
					// The number column is filled by wordsGrid_RowsAdded, so this parse relies on that
					// numbering having run for every row.
					testEntry.id = int.Parse(row.Cells[0].Value.ToString());
					testEntry.Vocab = row.Cells[1].Value.ToString();
					testEntry.Answers = SplitAnswers(row.Cells[2].Value.ToString());
					testInfo.Words.Add(testEntry);
				}
			}
			return testInfo;
		}

		public void AddTestInfo(TestInfo info)
		{
			ShowTestInfo(info, replaceRows: false);
		}

		public void SetTestInfo(TestInfo info)
		{
			ShowTestInfo(info, replaceRows: true);
		}

		/// <summary>
		/// Null Name or Instructions leave the current text unchanged. Time MinValue leaves the
		/// time options unchanged, and Zero selects no limit.
		/// </summary>
		private void ShowTestInfo(TestInfo info, bool replaceRows)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ShowTestInfoInvoker(ShowTestInfo), new object[] { info, replaceRows });
				return;
			}
			if (info == null)
			{
				return;
			}
			if (info.Name != null)
			{
				nameTextBox.Text = info.Name;
			}
			if (info.Instructions != null)
			{
				instructionsTextBox.Text = info.Instructions;
			}
			if (info.Time != TimeSpan.MinValue)
			{
				if (info.Time != TimeSpan.Zero)
				{
					// The whole minutes are read, so a time of 1:00:30 shows as 60 minutes 30
					// seconds.
					minutesUpDown.Value = (int)info.Time.TotalMinutes;
					secondsUpDown.Value = info.Time.Seconds;
					timeLimitRadio.Checked = true;
				}
				else
				{
					noTimeLimitRadio.Checked = true;
				}
			}
			if (info.Random != 0)
			{
				randomCountUpDown.Value = info.Random;
				randomRadio.Checked = true;
			}
			else
			{
				orderedRadio.Checked = true;
			}
			Graphics graphics = CreateGraphics();
			int maxWordWidth = 0;
			int maxAnswerWidth = 0;
			if (replaceRows)
			{
				wordsGrid.Rows.Clear();
			}
			foreach (TestEntry word in info.Words)
			{
				// Answers are joined with bare commas, so SplitAnswers reads back the same list
				// apart from trimmed spaces.
				string text = string.Empty;
				for (int i = 0; i < word.Answers.Length; i++)
				{
					if (i == 0)
					{
						text = word.Answers[i];
					}
					else
					{
						text = text + "," + word.Answers[i];
					}
				}
				// The number cell is left blank because wordsGrid_RowsAdded renumbers every row as
				// soon as rows are added.
				wordsGrid.Rows.Add(string.Empty, word.Vocab, text);
				// Only the widest word and widest answer are kept, so each column is widened once
				// after the loop.
				SizeF sizeF = graphics.MeasureString(word.Vocab, wordsGrid.Font);
				if ((int)sizeF.Width > maxWordWidth)
				{
					maxWordWidth = (int)sizeF.Width;
				}
				sizeF = graphics.MeasureString(text, wordsGrid.Font);
				if ((int)sizeF.Width > maxAnswerWidth)
				{
					maxAnswerWidth = (int)sizeF.Width;
				}
			}
			// Mono sets the values of an added row after RowsAdded, so the rows are numbered again here.
			wordsGrid_RowsAdded(wordsGrid, null);
			graphics.Dispose();
			// Columns only ever grow, and WidenColumn grows the form by the same amount.
			if (maxWordWidth > wordsGrid.Columns[1].Width)
			{
				WidenColumn(wordsGrid.Columns[1], maxWordWidth - wordsGrid.Columns[1].Width);
			}
			if (maxAnswerWidth > wordsGrid.Columns[2].Width)
			{
				WidenColumn(wordsGrid.Columns[2], maxAnswerWidth - wordsGrid.Columns[2].Width);
			}
			// When rows were appended, Test is the passed info, not the merged grid contents.
			Test = info;
		}

		private void TimeLimitCheckedChanged(object sender, EventArgs e)
		{
			minutesUpDown.Enabled = timeLimitRadio.Checked;
			secondsUpDown.Enabled = timeLimitRadio.Checked;
		}

		/// <summary>
		/// This handler is wired to the OK button; it discards Test without reading the grid and
		/// closes the form.
		/// </summary>
		private void Cancel(object sender, EventArgs e)
		{
			Test = null;
			Close();
		}

		private void Save(object sender, EventArgs e)
		{
			// Test is built before the dialog opens, so it matches the controls even if the save
			// is cancelled.
			Test = BuildTestInfo();
			if (saveFileDialog == null)
			{
				// The dialog is created once and reused, so the name suggestion from nameTextBox
				// applies only on the first save; InitialDirectory is reset every time.
				saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = Localization.GetString(TextIds.SaveFileAs, "Save file as");
				saveFileDialog.RestoreDirectory = true;
				saveFileDialog.Filter = Localization.GetString(TextIds.ExerciseFiles, "Exercise files(*.txt)|*.txt");
				saveFileDialog.FileName = nameTextBox.Text;
			}
			saveFileDialog.InitialDirectory = Storing.GetStoreFolder();
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				Storing.Save(saveFileDialog.FileName, Test);
				if (TestUpdated != null)
				{
					TestUpdated(Test);
				}
			}
		}

		private void CreatorForm_Shown(object sender, EventArgs e)
		{
			// Renumbers whatever rows exist once the form is visible.
			wordsGrid_RowsAdded(wordsGrid, new DataGridViewRowsAddedEventArgs(0, 0));
			BringToFront();
		}

		/// <summary>
		/// Neither saves to a file nor closes the form; any listeners get TestUpdated and then
		/// TestStart.
		/// </summary>
		private void Start(object sender, EventArgs e)
		{
			Test = BuildTestInfo();
			if (TestUpdated != null)
			{
				TestUpdated(Test);
			}
			if (TestStart != null)
			{
				TestStart(Test);
			}
		}

		/// <summary>
		/// Widens the edited cell's column when its text is now wider; a null value measures as
		/// zero and changes nothing.
		/// </summary>
		private void wordsGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewCell dataGridViewCell = wordsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
			Graphics graphics = CreateGraphics();
			SizeF sizeF;
			if (dataGridViewCell.Value == null)
			{
				sizeF = SizeF.Empty;
			}
			else
			{
				sizeF = graphics.MeasureString(dataGridViewCell.Value.ToString(), wordsGrid.Font);
			}
			graphics.Dispose();
			if (wordsGrid.Columns[dataGridViewCell.ColumnIndex].Width < (int)sizeF.Width)
			{
				WidenColumn(wordsGrid.Columns[dataGridViewCell.ColumnIndex], (int)sizeF.Width - wordsGrid.Columns[dataGridViewCell.ColumnIndex].Width);
			}
		}

		/// <summary>
		/// The form grows with the column so the other controls keep their space: an 86-wide column
		/// holding 120-wide text gets 34 added to both.
		/// </summary>
		private void WidenColumn(DataGridViewColumn column, int extra)
		{
			Width += extra;
			column.Width += extra;
		}

		/// <summary>
		/// Numbers every row 1..RowCount, including the placeholder row, and ignores its arguments,
		/// so callers may pass null.
		/// </summary>
		private void wordsGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			for (int i = 0; i < wordsGrid.RowCount; i++)
			{
				wordsGrid.Rows[i].Cells[0].Value = (i + 1).ToString();
			}
		}

		/// <summary>
		/// Runs on Load and replaces the designer's texts with localized strings, each with an
		/// English fallback.
		/// </summary>
		private void InitializeText(object sender, EventArgs e)
		{
			nameLabel.Text = Localization.GetString(TextIds.Name, "Name");
			infoGroupBox.Text = Localization.GetString(TextIds.ExerciseInfo, "Exercise info");
			wordColumn.HeaderText = Localization.GetString(TextIds.Word, "Word");
			translationColumn.HeaderText = Localization.GetString(TextIds.Translation, "Translation (use \",\" to separate more than one translation)");
			instructionsLabel.Text = Localization.GetString(TextIds.Instructions, "Instructions/description");
			optionsGroupBox.Text = Localization.GetString(TextIds.Options, "Options");
			forEveryWordLabel.Text = Localization.GetString(TextIds.ForEveryWord, "For every word");
			secondsLabel.Text = Localization.GetString(TextIds.Seconds, "seconds");
			randomRadio.Text = Localization.GetString(TextIds.RandomlyPickUpWords, "Randomly pick up words");
			orderedRadio.Text = Localization.GetString(TextIds.InSpecifiedOrder, "In specified order");
			noTimeLimitRadio.Text = Localization.GetString(TextIds.NoTimeLimit, "No time limit");
			timeLimitRadio.Text = Localization.GetString(TextIds.TimeLimit, "Time limit");
			saveButton.Text = Localization.GetString(TextIds.Save, "Save");
			okButton.Text = Localization.GetString(TextIds.Ok, "OK");
			startButton.Text = Localization.GetString(TextIds.OkAndStart, "OK & Start");
			swapButton.Text = Localization.GetString(TextIds.SwapWordTranslation, "Swap word translation");
			clearButton.Text = Localization.GetString(TextIds.Clear, "Clear");
			Text = Localization.GetString(TextIds.Creator, "Exercise Creator");
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = SystemColors.Window;
			dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle.ForeColor = Color.Black;
			dataGridViewCellStyle.SelectionBackColor = Color.FromArgb(176, 216, 255);
			dataGridViewCellStyle.SelectionForeColor = Color.Black;
			dataGridViewCellStyle.WrapMode = DataGridViewTriState.False;
			wordsGrid.DefaultCellStyle = dataGridViewCellStyle;
		}

		/// <summary>
		/// The seconds box allows -1 and 60 so that a spin past either end carries into the
		/// minutes: from 2:00, stepping down gives 1:59. Resetting seconds re-raises this event,
		/// but 59 or 0 needs no further carry.
		/// </summary>
		private void SecondsValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (secondsUpDown.Value == -1m)
				{
					minutesUpDown.Value -= 1m;
					secondsUpDown.Value = 59m;
				}
				if (secondsUpDown.Value == 60m)
				{
					minutesUpDown.Value += 1m;
					secondsUpDown.Value = 0m;
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				// Minutes are at their end, so the seconds go back to theirs: 0:00 and 60:59 stay.
				secondsUpDown.Value = secondsUpDown.Value < 0m ? 0m : 59m;
			}
		}

		private void ClearClick(object sender, EventArgs e)
		{
			wordsGrid.Rows.Clear();
		}

		/// <summary>
		/// Swaps the two text cells in every row, so a comma list of translations becomes the word.
		/// </summary>
		private void SwapClick(object sender, EventArgs e)
		{
			for (int i = 0; i < wordsGrid.Rows.Count; i++)
			{
				object value = wordsGrid.Rows[i].Cells[1].Value;
				wordsGrid.Rows[i].Cells[1].Value = wordsGrid.Rows[i].Cells[2].Value;
				wordsGrid.Rows[i].Cells[2].Value = value;
			}
		}

		/// <summary>
		/// The read-only number column never keeps focus; the move to the word cell is queued
		/// because the grid does not allow the current cell to change inside its own cell-entry
		/// event.
		/// </summary>
		private void wordsGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == 0)
			{
				BeginInvoke(new SetCurrentCellInvoker(SetCurrentCell), wordsGrid.Rows[e.RowIndex].Cells[1]);
			}
		}

		/// <summary>
		/// Any exception from the queued move is ignored, and the current cell stays as it was.
		/// </summary>
		private void SetCurrentCell(DataGridViewCell cell)
		{
			try
			{
				wordsGrid.CurrentCell = cell;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Both radio handlers compute the same state, so whichever raises the change the count box
		/// follows randomRadio.
		/// </summary>
		private void OrderedCheckedChanged(object sender, EventArgs e)
		{
			randomCountUpDown.Enabled = randomRadio.Checked;
		}

		private void RandomCheckedChanged(object sender, EventArgs e)
		{
			randomCountUpDown.Enabled = randomRadio.Checked;
		}

		/// <summary>
		/// Shell execution starts the program by name in the current directory.
		/// </summary>
		private void OpenWordPad(object sender, EventArgs e)
		{
			Process.Start((new ProcessStartInfo
			{
				UseShellExecute = true,
				WorkingDirectory = Environment.CurrentDirectory,
				// WordPad is not in the system folder; the shell finds it by name.
				FileName = "wordpad.exe"
			}));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. The minutes box ranges 0..60, the seconds box -1..60 for carrying,
		/// and the random count 1..99 (default 10); the number column is fixed-width, frozen and
		/// read-only.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle wordCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle translationCellStyle = new DataGridViewCellStyle();
			nameLabel = new Label();
			nameTextBox = new TextBox();
			infoGroupBox = new GroupBox();
			wordPadButton = new Button();
			swapButton = new Button();
			clearButton = new Button();
			wordsGrid = new DataGridView();
			numberColumn = new DataGridViewTextBoxColumn();
			wordColumn = new DataGridViewTextBoxColumn();
			translationColumn = new DataGridViewTextBoxColumn();
			instructionsTextBox = new TextBox();
			instructionsLabel = new Label();
			optionsGroupBox = new GroupBox();
			orderPanel = new Panel();
			randomCountUpDown = new NumericUpDown();
			randomRadio = new RadioButton();
			orderedRadio = new RadioButton();
			secondsLabel = new Label();
			secondsUpDown = new NumericUpDown();
			forEveryWordLabel = new Label();
			minutesUpDown = new NumericUpDown();
			noTimeLimitRadio = new RadioButton();
			timeLimitRadio = new RadioButton();
			saveButton = new Button();
			okButton = new Button();
			startButton = new Button();
			infoGroupBox.SuspendLayout();
			((ISupportInitialize)wordsGrid).BeginInit();
			optionsGroupBox.SuspendLayout();
			orderPanel.SuspendLayout();
			((ISupportInitialize)randomCountUpDown).BeginInit();
			((ISupportInitialize)secondsUpDown).BeginInit();
			((ISupportInitialize)minutesUpDown).BeginInit();
			SuspendLayout();
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(12, 66);
			nameLabel.Margin = new Padding(6, 0, 6, 0);
			nameLabel.Name = "nameLabel";
			nameLabel.Size = new Size(133, 25);
			nameLabel.TabIndex = 0;
			nameLabel.Text = "Name";
			nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			nameTextBox.Location = new Point(18, 98);
			nameTextBox.Margin = new Padding(6, 6, 6, 6);
			nameTextBox.Name = "nameTextBox";
			nameTextBox.Size = new Size(1132, 31);
			nameTextBox.TabIndex = 1;
			infoGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			infoGroupBox.Controls.Add(wordPadButton);
			infoGroupBox.Controls.Add(swapButton);
			infoGroupBox.Controls.Add(clearButton);
			infoGroupBox.Controls.Add(wordsGrid);
			infoGroupBox.Controls.Add(instructionsTextBox);
			infoGroupBox.Controls.Add(instructionsLabel);
			infoGroupBox.Controls.Add(optionsGroupBox);
			infoGroupBox.Controls.Add(nameLabel);
			infoGroupBox.Controls.Add(nameTextBox);
			infoGroupBox.ForeColor = Color.Black;
			infoGroupBox.Location = new Point(24, 24);
			infoGroupBox.Margin = new Padding(6, 6, 6, 6);
			infoGroupBox.Name = "infoGroupBox";
			infoGroupBox.Padding = new Padding(6, 6, 6, 6);
			infoGroupBox.Size = new Size(1166, 1030);
			infoGroupBox.TabIndex = 2;
			infoGroupBox.TabStop = false;
			infoGroupBox.Text = "Exercise info";
			wordPadButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			wordPadButton.BackColor = Color.WhiteSmoke;
			wordPadButton.ForeColor = Color.Black;
			wordPadButton.Location = new Point(568, 966);
			wordPadButton.Margin = new Padding(6, 6, 6, 6);
			wordPadButton.Name = "wordPadButton";
			wordPadButton.Size = new Size(46, 46);
			wordPadButton.TabIndex = 12;
			wordPadButton.Text = "W";
			wordPadButton.UseVisualStyleBackColor = false;
			wordPadButton.Click += OpenWordPad;
			swapButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			swapButton.BackColor = Color.White;
			swapButton.ForeColor = Color.Black;
			swapButton.Location = new Point(286, 966);
			swapButton.Margin = new Padding(6, 6, 6, 6);
			swapButton.Name = "swapButton";
			swapButton.Size = new Size(270, 46);
			swapButton.TabIndex = 11;
			swapButton.Text = "Swap word translation";
			swapButton.UseVisualStyleBackColor = false;
			swapButton.Click += SwapClick;
			clearButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			clearButton.BackColor = Color.White;
			clearButton.ForeColor = Color.Black;
			clearButton.Location = new Point(18, 966);
			clearButton.Margin = new Padding(6, 6, 6, 6);
			clearButton.Name = "clearButton";
			clearButton.Size = new Size(150, 46);
			clearButton.TabIndex = 10;
			clearButton.Text = "Clear";
			clearButton.UseVisualStyleBackColor = false;
			clearButton.Click += ClearClick;
			wordsGrid.AllowUserToResizeRows = false;
			alternatingCellStyle.ForeColor = Color.Black;
			wordsGrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
			wordsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			wordsGrid.BackgroundColor = Color.White;
			wordsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			wordsGrid.Columns.AddRange(new DataGridViewColumn[] { numberColumn, wordColumn, translationColumn });
			wordsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			defaultCellStyle.ForeColor = Color.Black;
			defaultCellStyle.SelectionBackColor = Color.FromArgb(176, 216, 255);
			defaultCellStyle.SelectionForeColor = Color.Black;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			wordsGrid.DefaultCellStyle = defaultCellStyle;
			wordsGrid.Location = new Point(18, 304);
			wordsGrid.Margin = new Padding(6, 6, 6, 6);
			wordsGrid.MultiSelect = false;
			wordsGrid.Name = "wordsGrid";
			wordsGrid.Size = new Size(596, 656);
			wordsGrid.TabIndex = 6;
			wordsGrid.CellEndEdit += wordsGrid_CellEndEdit;
			wordsGrid.CellEnter += wordsGrid_CellEnter;
			wordsGrid.RowsAdded += wordsGrid_RowsAdded;
			// Mono raises no RowsAdded when the user's typing commits the new row, only UserAddedRow.
			wordsGrid.UserAddedRow += (sender, e) => wordsGrid_RowsAdded(sender, null);
			numberColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			numberColumn.Frozen = true;
			numberColumn.HeaderText = string.Empty;
			numberColumn.Name = "numberColumn";
			numberColumn.ReadOnly = true;
			numberColumn.Resizable = DataGridViewTriState.False;
			numberColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			numberColumn.Width = 25;
			wordColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			wordCellStyle.ForeColor = Color.Black;
			wordColumn.DefaultCellStyle = wordCellStyle;
			wordColumn.FillWeight = 60f;
			wordColumn.HeaderText = "Word";
			wordColumn.Name = "Word";
			wordColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			wordColumn.Width = 86;
			translationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			translationCellStyle.ForeColor = Color.Black;
			translationColumn.DefaultCellStyle = translationCellStyle;
			translationColumn.HeaderText = "Translation (use \",\" to separate more than one translation)";
			translationColumn.Name = "translationColumn";
			translationColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			translationColumn.Width = 144;
			instructionsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			instructionsTextBox.Location = new Point(632, 336);
			instructionsTextBox.Margin = new Padding(6, 6, 6, 6);
			instructionsTextBox.Multiline = true;
			instructionsTextBox.Name = "instructionsTextBox";
			instructionsTextBox.Size = new Size(518, 620);
			instructionsTextBox.TabIndex = 5;
			instructionsLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			instructionsLabel.AutoSize = true;
			instructionsLabel.Location = new Point(626, 304);
			instructionsLabel.Margin = new Padding(6, 0, 6, 0);
			instructionsLabel.Name = "instructionsLabel";
			instructionsLabel.Size = new Size(241, 25);
			instructionsLabel.TabIndex = 4;
			instructionsLabel.Text = "Instructions/description";
			optionsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			optionsGroupBox.Controls.Add(orderPanel);
			optionsGroupBox.Controls.Add(secondsLabel);
			optionsGroupBox.Controls.Add(secondsUpDown);
			optionsGroupBox.Controls.Add(forEveryWordLabel);
			optionsGroupBox.Controls.Add(minutesUpDown);
			optionsGroupBox.Controls.Add(noTimeLimitRadio);
			optionsGroupBox.Controls.Add(timeLimitRadio);
			optionsGroupBox.ForeColor = Color.Black;
			optionsGroupBox.Location = new Point(18, 150);
			optionsGroupBox.Margin = new Padding(6, 6, 6, 6);
			optionsGroupBox.Name = "optionsGroupBox";
			optionsGroupBox.Padding = new Padding(6, 6, 6, 6);
			optionsGroupBox.Size = new Size(1136, 142);
			optionsGroupBox.TabIndex = 2;
			optionsGroupBox.TabStop = false;
			optionsGroupBox.Text = "Options";
			orderPanel.Controls.Add(randomCountUpDown);
			orderPanel.Controls.Add(randomRadio);
			orderPanel.Controls.Add(orderedRadio);
			orderPanel.Location = new Point(614, 18);
			orderPanel.Margin = new Padding(6, 6, 6, 6);
			orderPanel.Name = "orderPanel";
			orderPanel.Size = new Size(510, 112);
			orderPanel.TabIndex = 6;
			randomCountUpDown.Enabled = false;
			randomCountUpDown.Location = new Point(218, 60);
			randomCountUpDown.Margin = new Padding(6, 6, 6, 6);
			randomCountUpDown.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			randomCountUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			randomCountUpDown.Name = "randomCountUpDown";
			randomCountUpDown.Size = new Size(78, 31);
			randomCountUpDown.TabIndex = 8;
			randomCountUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
			randomRadio.AutoSize = true;
			randomRadio.Location = new Point(0, 66);
			randomRadio.Margin = new Padding(6, 6, 6, 6);
			randomRadio.Name = "randomRadio";
			randomRadio.Size = new Size(202, 29);
			randomRadio.TabIndex = 7;
			randomRadio.Text = "Randomly pick up words";
			randomRadio.UseVisualStyleBackColor = true;
			randomRadio.CheckedChanged += RandomCheckedChanged;
			orderedRadio.AutoSize = true;
			orderedRadio.Checked = true;
			orderedRadio.Location = new Point(0, 20);
			orderedRadio.Margin = new Padding(6, 6, 6, 6);
			orderedRadio.Name = "orderedRadio";
			orderedRadio.Size = new Size(172, 29);
			orderedRadio.TabIndex = 6;
			orderedRadio.TabStop = true;
			orderedRadio.Text = "In specified order";
			orderedRadio.UseVisualStyleBackColor = true;
			orderedRadio.CheckedChanged += OrderedCheckedChanged;
			secondsLabel.AutoSize = true;
			secondsLabel.Location = new Point(416, 42);
			secondsLabel.Margin = new Padding(6, 0, 6, 0);
			secondsLabel.Name = "secondsLabel";
			secondsLabel.Size = new Size(93, 25);
			secondsLabel.TabIndex = 5;
			secondsLabel.Text = "seconds";
			secondsUpDown.Enabled = false;
			secondsUpDown.Location = new Point(326, 38);
			secondsUpDown.Margin = new Padding(6, 6, 6, 6);
			secondsUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			secondsUpDown.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
			secondsUpDown.Name = "secondsUpDown";
			secondsUpDown.Size = new Size(78, 31);
			secondsUpDown.TabIndex = 4;
			secondsUpDown.ValueChanged += SecondsValueChanged;
			forEveryWordLabel.AutoSize = true;
			forEveryWordLabel.Location = new Point(228, 42);
			forEveryWordLabel.Margin = new Padding(6, 0, 6, 0);
			forEveryWordLabel.Name = "forEveryWordLabel";
			forEveryWordLabel.Size = new Size(87, 25);
			forEveryWordLabel.TabIndex = 3;
			forEveryWordLabel.Text = "For every word";
			minutesUpDown.Enabled = false;
			minutesUpDown.Location = new Point(138, 38);
			minutesUpDown.Margin = new Padding(6, 6, 6, 6);
			minutesUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			minutesUpDown.Name = "minutesUpDown";
			minutesUpDown.Size = new Size(78, 31);
			minutesUpDown.TabIndex = 2;
			minutesUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
			noTimeLimitRadio.AutoSize = true;
			noTimeLimitRadio.Checked = true;
			noTimeLimitRadio.Location = new Point(12, 84);
			noTimeLimitRadio.Margin = new Padding(6, 6, 6, 6);
			noTimeLimitRadio.Name = "noTimeLimitRadio";
			noTimeLimitRadio.Size = new Size(160, 29);
			noTimeLimitRadio.TabIndex = 1;
			noTimeLimitRadio.TabStop = true;
			noTimeLimitRadio.Text = "No time limit";
			noTimeLimitRadio.UseVisualStyleBackColor = true;
			timeLimitRadio.AutoSize = true;
			timeLimitRadio.Location = new Point(12, 38);
			timeLimitRadio.Margin = new Padding(6, 6, 6, 6);
			timeLimitRadio.Name = "timeLimitRadio";
			timeLimitRadio.Size = new Size(102, 29);
			timeLimitRadio.TabIndex = 0;
			timeLimitRadio.Text = "Time limit";
			timeLimitRadio.UseVisualStyleBackColor = true;
			timeLimitRadio.CheckedChanged += TimeLimitCheckedChanged;
			saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			saveButton.BackColor = Color.White;
			saveButton.ForeColor = Color.Black;
			saveButton.Location = new Point(866, 1066);
			saveButton.Margin = new Padding(6, 6, 6, 6);
			saveButton.Name = "saveButton";
			saveButton.Size = new Size(150, 46);
			saveButton.TabIndex = 7;
			saveButton.Text = "Save";
			saveButton.UseVisualStyleBackColor = false;
			saveButton.Click += Save;
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			okButton.BackColor = Color.White;
			okButton.ForeColor = Color.Black;
			okButton.Location = new Point(24, 1066);
			okButton.Margin = new Padding(6, 6, 6, 6);
			okButton.Name = "okButton";
			okButton.Size = new Size(150, 46);
			okButton.TabIndex = 8;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = false;
			okButton.Click += Cancel;
			startButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			startButton.BackColor = Color.White;
			startButton.ForeColor = Color.Black;
			startButton.Location = new Point(1040, 1066);
			startButton.Margin = new Padding(6, 6, 6, 6);
			startButton.Name = "startButton";
			startButton.Size = new Size(150, 46);
			startButton.TabIndex = 9;
			startButton.Text = "OK & Start";
			startButton.UseVisualStyleBackColor = false;
			startButton.Click += Start;
			AutoScaleDimensions = new SizeF(192f, 192f);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.White;
			ClientSize = new Size(1214, 1136);
			ControlBox = false;
			Controls.Add(startButton);
			Controls.Add(okButton);
			Controls.Add(saveButton);
			Controls.Add(infoGroupBox);
			ForeColor = Color.Black;
			Margin = new Padding(6, 6, 6, 6);
			MinimumSize = new Size(1154, 1043);
			Name = "CreatorForm";
			ShowIcon = false;
			Text = "Exercise Creator";
			Load += InitializeText;
			Shown += CreatorForm_Shown;
			infoGroupBox.ResumeLayout(false);
			infoGroupBox.PerformLayout();
			((ISupportInitialize)wordsGrid).EndInit();
			optionsGroupBox.ResumeLayout(false);
			optionsGroupBox.PerformLayout();
			orderPanel.ResumeLayout(false);
			orderPanel.PerformLayout();
			((ISupportInitialize)randomCountUpDown).EndInit();
			((ISupportInitialize)secondsUpDown).EndInit();
			((ISupportInitialize)minutesUpDown).EndInit();
			ResumeLayout(false);
		}
	}
}
