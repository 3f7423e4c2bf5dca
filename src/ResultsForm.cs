/*
 * Shows the results of a vocabulary test in a window, either to the teacher, who waits for
 * submissions and can then mark answers, or to a student, who sees the table straight away. Each
 * incoming TestResult is scored and laid out as a block of rows: the first row carries the student
 * name, the second the score, then one row per word, then a blank separator row. The row
 * arithmetic used for selection and marking depends on every block having wordsToAdd + 1 rows. The
 * results list, studentList and the grid are kept in step, so a teacher's toggle updates the
 * stored TestEntry, the score and the cell colour together. Calls that can arrive off the UI
 * thread are re-posted with BeginInvoke before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using STM.Objects;
using VocabActivity.Common;
using STMCommon;

namespace VocabActivity
{
    public class ResultsForm : Form
    {
        public delegate void EndTestHandler(TestInfo test);
        public delegate void ShowToStudentsHandler(TestInfo test);
        public delegate void EndActivityHandler(TestInfo test);
        /// <summary>
        /// Matches AddTestResult's signature so that it can re-post itself to the UI thread with
        /// BeginInvoke.
        /// </summary>
        public delegate void delegateAddTestResult(IUser a_pFrom, TestResult result);

        private TestInfo m_Test;
        public event ShowToStudentsHandler ShowToStudents;
        public event EndTestHandler EndTest;
        public event EndActivityHandler EndActivity;

        /// <summary>
        /// One entry per accepted submission, in arrival order; printing, exporting and marking
        /// read from here, not from the grid.
        /// </summary>
        private List<ResultForTable> results = new List<ResultForTable>();
        /// <summary>
        /// Filled only on the teacher side, in the same order as results; markToggle maps a block
        /// index to a sender through it.
        /// </summary>
        private List<IUser> studentList = new List<IUser>();

        private bool beingViewedByStudents;
        /// <summary>
        /// Number of submissions expected; set to -1 at construction so the equality check in
        /// AddTestResult cannot fire before a real count arrives.
        /// </summary>
        private int studentCount;
        /// <summary>
        /// Deadline that the countdown measures against; set only on the teacher side when the test
        /// has a time limit.
        /// </summary>
        private DateTime endDateTime;
        private Timer timer;
        private int studentsFinished;
        private int numberOfWords;
        /// <summary>
        /// Number of word rows per student block. The selection, right-click and marking code
        /// divides row indexes by wordsToAdd + 1 to find the block and the position inside it.
        /// </summary>
        private int wordsToAdd;

        private SaveFileDialog dlgSave;
        private IContainer components;
        private GroupBox grpResults;
        private Button btnEndActivity;
        private Button btnExportToFile;
        private Button btnShowToStudents;
        private Button btnPrint;
        private DataGridView resultsTable;
        private Label lblWaiter;
        private Button btnWaiter;
        private Button btnCorrect;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem toggleCorrectIncorrectToolStripMenuItem;
        private DataGridViewTextBoxColumn Student;
        private DataGridViewTextBoxColumn Vocab;
        private DataGridViewTextBoxColumn Answer;
        private DataGridViewTextBoxColumn Targets;

        /// <summary>
        /// InitializeComponent must run first, because the StudentCount setter writes to lblWaiter.
        /// wordsToAdd is the smaller of Random and the word count, or the full count when Random is
        /// 0: for example, Random 5 with 20 words gives 5, and Random 30 with 20 words gives 20.
        /// </summary>
        public ResultsForm(TestInfo test, bool studentSide)
        {
            this.beingViewedByStudents = studentSide;

            this.InitializeComponent();
            this.StudentCount = -1;
            this.studentsFinished = 0;
            m_Test = test;

            if (m_Test != null)
            {
                if (test.Random != 0)
                {
                    if (test.Random >= test.Words.Count)
                    {
                        wordsToAdd = test.Words.Count;
                    }
                    else
                    {
                        wordsToAdd = test.Random;
                    }
                }
                else
                {
                    wordsToAdd = test.Words.Count;
                }
            }
            btnShowToStudents.Visible = false;

            // Students get the table immediately and return before any timer is created, so the
            // countdown runs only for the teacher.
            if (studentSide)
            {
                doEnableTable();
                btnPrint.Visible = false;
                btnExportToFile.Visible = true;
                btnEndActivity.Visible = true;
                btnEndActivity.Text = Texts.Localization.GetString(STMStrings.EndActivity, Texts.EndActivity);
                this.ControlBox = true;
                btnCorrect.Visible = false;
                return;
            }

            // With a time limit, a one-second timer owned by components refreshes the countdown
            // label until the deadline passes. Without one, the label changes only when a
            // submission arrives.
            if (test != null && test.Time != TimeSpan.Zero)
            {
                endDateTime = DateTime.Now + test.Time;
                this.timer = new Timer(this.components);
                this.timer.Tick += new EventHandler(this.timer_Tick);
                this.timer.Interval = 1000;
                this.timer.Start();
            }
            // The teacher starts on the waiting view: a count label and an End Test button, with
            // the table and every other action hidden.
            DisableTable();
        }

        delegate void delClose();
        /// <summary>
        /// Hides Form.Close so it can be called from any thread. Off the UI thread, the close is
        /// queued and happens later, not before this returns.
        /// </summary>
        public new void Close()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new delClose(Close));
                return;
            }
            base.Close();
        }

        public int StudentCount
        {
            get { return studentCount; }
            set
            {
                SetStudentCount(value);
            }
        }

        delegate void delSetStudentCount(int c);
        /// <summary>
        /// Updates the count and redraws the label with the current finished count. The label is
        /// auto-sized, so it is re-centred inside the group box after its text changes.
        /// </summary>
        private void SetStudentCount(int c)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new delSetStudentCount(SetStudentCount), new object[] { c });
                return;
            }
            studentCount = c;
            lblWaiter.Text = string.Format(Texts.Localization.GetString(STMStrings.OutOfStudents, Texts.OutOfStudents), studentsFinished, studentCount);
            lblWaiter.Location = new Point((grpResults.Width - lblWaiter.Width) / 2, lblWaiter.Location.Y);
        }

        delegate void delegateDoEnable();
        /// <summary>
        /// Switches from the waiting view to the table. The teacher-only buttons are shown only
        /// when the form is not in student mode.
        /// </summary>
        private void doEnableTable()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new delegateDoEnable(doEnableTable));
                return;
            }
            lblWaiter.Visible = false;
            btnWaiter.Visible = false;
            resultsTable.Visible = true;
            if (!beingViewedByStudents)
            {
                btnShowToStudents.Visible = true;
                btnExportToFile.Visible = true;
                btnPrint.Visible = true;
                btnEndActivity.Visible = true;
                btnCorrect.Visible = true;
            }
        }

        /// <summary>
        /// Reverses doEnableTable for the teacher's waiting view. It reuses the same parameterless
        /// delegate type for marshalling.
        /// </summary>
        private void DisableTable()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new delegateDoEnable(DisableTable));
                return;
            }
            lblWaiter.Visible = true;
            btnWaiter.Visible = true;
            resultsTable.Visible = false;
            btnShowToStudents.Visible = false;
            btnExportToFile.Visible = false;
            btnPrint.Visible = false;
            btnEndActivity.Visible = false;
            btnCorrect.Visible = false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            TickMethod();
        }

        /// <summary>
        /// Scores a submission, appends its block of rows and advances the finished count, and
        /// shows the table once every expected student has submitted.
        /// </summary>
        public void AddTestResult(IUser a_pFrom, TestResult result)
        {
            // An empty submission is dropped before marshalling, so it adds no rows and does not
            // count towards studentsFinished.
            if (result.Words.Count == 0) return;
            if (this.InvokeRequired)
            {
                BeginInvoke(new delegateAddTestResult(AddTestResult), new object[] { a_pFrom, result });
                return;
            }

            // Create List to be added to the results for later processing
            ResultForTable res_for_table = new ResultForTable();
            res_for_table.res = result;
            results.Add(res_for_table);

            // Process the result to import to table
            int score = 0;
            bool[] correct = new bool[result.Words.Count];
            // A word counts as correct when the given answer equals any accepted answer, ignoring
            // case. For example, "Chat" against {"cat", "chat"} is correct and adds 1 to the
            // score.
            for (int i = 0; i < result.Words.Count; i++)
            {
                correct[i] = false;
                for (int t = 0; t < result.Words[i].Answers.Length; t++)
                {
                    if (result.Words[i].Answers[t].ToLowerInvariant().Equals(result.Words[i].Answer.ToLowerInvariant()))
                    {
                        correct[i] = true;
                        score++;
                        break;
                    }
                }
                // TeacherMarked inverts the automatic verdict and adjusts the score to match. A
                // correct word that the teacher marked loses its point, and an incorrect one gains
                // a point.
                if (result.Words[i].TeacherMarked)
                {
                    if (correct[i]) score--;
                    else score++;
                    correct[i] = !correct[i];
                }
            }

            res_for_table.score = score;
            res_for_table.score_total = result.Words.Count;
            res_for_table.from = a_pFrom;

            // The first row of the block holds the student name. The second row holds the score in
            // place of a name, which is the row markToggle rewrites. With one word, no score row
            // is written.
            AddWordRow(result.StudentName, result.Words[0].Vocab, result.Words[0].Answer,
                        Texts.StitchAnswers(result.Words[0].Answers), correct[0]);

            if (result.Words.Count > 1)
                AddWordRow(
                    score + Texts.OutOf + result.Words.Count,
                    result.Words[1].Vocab, result.Words[1].Answer,
                    Texts.StitchAnswers(result.Words[1].Answers), correct[1]);

            for (int i = 2; i < result.Words.Count; i++)
                AddWordRow(string.Empty, result.Words[i].Vocab, result.Words[i].Answer, Texts.StitchAnswers(result.Words[i].Answers), correct[i]);

            // The blank separator row closes the block, so each block is result.Words.Count + 1
            // rows long.
            resultsTable.Rows.Add(new object[] { string.Empty, string.Empty, string.Empty, string.Empty });
            studentsFinished++;
            if (lblWaiter.Visible)
            {
                //Only tick if the waiter is visible since it can be forced false by the user
                TickMethod();
            }

            // StudentCount starts at -1, so this fires only after a real count has been set and
            // reached.
            if (studentsFinished == StudentCount)
            {
                doEnableTable();
            }

            if (!beingViewedByStudents)
            {
                studentList.Add(a_pFrom);
            }

        }

        /// <summary>
        /// Runs on the UI thread once a second, and once more after each submission. It shows the
        /// finished count and, with a time limit, the remaining time.
        /// </summary>
        private void TickMethod()
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new delegateDoEnable(TickMethod));
                return;
            }
            // Checked again after marshalling, because the form can be disposed between the post
            // and its execution.
            if (this.IsDisposed) return;
            //Stop checking the timer if it doesn't exist
            if (m_Test.Time != TimeSpan.Zero)
            {
                // Remaining time is clamped to zero and the timer stops once it has passed. The
                // label shows whole minutes and leftover seconds: for 125 seconds remaining, that
                // is 2 and 5.
                TimeSpan remaining = endDateTime - DateTime.Now;
                if (remaining < TimeSpan.Zero)
                {
                    remaining = TimeSpan.Zero;
                    timer.Stop();
                }
                lblWaiter.Text =
                    string.Format(Texts.Localization.GetString(STMStrings.OutOfStudentsTimer, Texts.OutOfStudentsTimer), studentsFinished,
                        StudentCount, (int)remaining.TotalMinutes, remaining.Seconds);
            }
            else
            {
                lblWaiter.Text =
                    string.Format(Texts.Localization.GetString(STMStrings.OutOfStudents, Texts.OutOfStudents), studentsFinished, StudentCount);
            }
            lblWaiter.Location = new Point((grpResults.Width - lblWaiter.Width) / 2, lblWaiter.Location.Y);
        }

        /// <summary>
        /// Only the Answer column (index 2) is coloured. The selection colour is set to the same
        /// value so that a selected row still shows green or red. Other code reads this colour back
        /// to learn a row's verdict.
        /// </summary>
        private void AddWordRow(string name, string title, string answer, string targets, bool hit)
        {
            int addedrow = resultsTable.Rows.Add(new object[] { name, title, answer, targets });
            if (hit)
            {
                resultsTable.Rows[addedrow].Cells[2].Style.BackColor = Colors.LightGreen;
                resultsTable.Rows[addedrow].Cells[2].Style.SelectionBackColor = Colors.LightGreen;
            }
            else
            {
                resultsTable.Rows[addedrow].Cells[2].Style.BackColor = Colors.LightRed;
                resultsTable.Rows[addedrow].Cells[2].Style.SelectionBackColor = Colors.LightRed;
            }
        }

        /// <summary>
        /// Prints only after the user confirms the print dialog, using the printer chosen there.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintDialog dlgPrint = new PrintDialog();
            if (dlgPrint.ShowDialog() != DialogResult.OK) return;

            PrintDocument prntDoc = new PrintDocument();
            prntDoc.PrinterSettings = dlgPrint.PrinterSettings;
            prntDoc.PrintPage += new PrintPageEventHandler(this.Print);
            prntDoc.Print();
        }

        /// <summary>
        /// Draws a title, the date, two blank lines and one summary line per student on a single
        /// page. HasMorePages is false, so text beyond one page is not continued.
        /// </summary>
        private void Print(object Sender, PrintPageEventArgs e)
        {
            Font smplFont = new Font(FontFamily.GenericSansSerif, 10f);
            Font bigFont = new Font(FontFamily.GenericSansSerif, 14f);
            PointF prntLoc = new PointF(e.MarginBounds.Left, e.MarginBounds.Top);

            AddLine(Results_StatusStrings.Header + m_Test.Name + Results_StatusStrings.Header2, bigFont, ref prntLoc,
                    e);
            AddLine(Results_StatusStrings.Date + DateTime.Now.ToString(), smplFont, ref prntLoc, e);
            AddLine(" ", smplFont, ref prntLoc, e);
            AddLine(" ", smplFont, ref prntLoc, e);

            foreach (ResultForTable result in results)
            {
                AddLine(result.score + Texts.OutOf + result.score_total + Results_StatusStrings.StudentCorrectness + result.res.StudentName, smplFont, ref prntLoc, e);
            }

            e.HasMorePages = false;
            smplFont.Dispose();
            bigFont.Dispose();
        }

        /// <summary>
        /// Advances the print position by 1.2 times the measured text height after drawing, which
        /// leaves a gap between lines.
        /// </summary>
        private void AddLine(string str, Font fnt, ref PointF prntLoc, PrintPageEventArgs e)
        {
            //Determine height of current test row to start the next one
            SizeF theSize = e.Graphics.MeasureString(str, fnt);
            e.Graphics.DrawString(str, fnt, Brushes.Black, prntLoc);
            prntLoc = new PointF(prntLoc.X, prntLoc.Y + theSize.Height * 1.2f);
        }

        private void btnShowToStudents_Click(object sender, EventArgs e)
        {
            if (ShowToStudents != null)
            {
                ShowToStudents(m_Test);
            }
        }

        private void ResultsForm_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Also wired to the waiting view's button. It raises EndTest and then EndActivity for
        /// subscribers, and then reveals the table whether or not every student has submitted.
        /// </summary>
        private void btnEndTest_Click(object sender, EventArgs e)
        {
            if (EndTest != null)
            {
                EndTest(m_Test);
            }

            if (EndActivity != null)
            {
                EndActivity(m_Test);
            }

            // display results in table
            doEnableTable();
        }

        /// <summary>
        /// Lets other code trigger the same path as pressing End Test; the handler ignores its
        /// sender and event arguments.
        /// </summary>
        public void EndTestPublic()
        {
            btnEndTest_Click(null, null);
        }

        /// <summary>
        /// On the UI thread the form closes first, and EndActivity is raised afterwards.
        /// </summary>
        private void btnEndActivity_Click(object sender, EventArgs e)
        {
            Close();
            if (EndActivity != null)
            {
                EndActivity(m_Test);
            }
        }

        /// <summary>
        /// Does nothing if called off the UI thread. The save dialog is created once and reused,
        /// but its start folder is reset to the store folder on each export.
        /// </summary>
        private void btnExportToFile_Click(object sender, EventArgs e)
        {
            if (InvokeRequired) return;

            if (this.dlgSave == null)
            {
                this.dlgSave = new System.Windows.Forms.SaveFileDialog();
                dlgSave.Title = Texts.Localization.GetString(STMStrings.ExportTestResults, Texts.ExportTestResults);
                dlgSave.RestoreDirectory = true;
                dlgSave.Filter = Texts.Localization.GetString(STMStrings.TextFilter, Texts.TextFilter);
            }
            dlgSave.InitialDirectory = Storing.GetStoreFolder();

            if (dlgSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileStream outStream = null;
                try
                {
                    // Actually open the file to write to
                    outStream = new FileStream(dlgSave.FileName, FileMode.Create, FileAccess.Write);
                    StreamWriter outFile = new StreamWriter(outStream);

                    // Add identifiers to the exported file
                    outFile.Write(Texts.Localization.GetString(STMStrings.ResultsHeader, Texts.ResultsHeader) + Environment.NewLine);

                    // The test name line is written only on the teacher side.
                    if (!beingViewedByStudents)
                    {
                        outFile.Write(Results_StatusStrings.Test + m_Test.Name + Environment.NewLine);
                    }

                    outFile.WriteLine(Texts.Localization.GetString(STMStrings.ExportedButNotSent, Texts.ExportedButNotSent));
                    outFile.WriteLine(Texts.Localization.GetString(STMStrings.Date, Texts.Date) + Environment.NewLine + DateTime.Now.ToString());
                    outFile.WriteLine();
                    outFile.WriteLine();

                    // Export the results table to the file
                    foreach (ResultForTable result in results)
                    {
                        outFile.WriteLine(result.score + Texts.OutOf + result.score_total + Results_StatusStrings.StudentCorrectness + result.res.StudentName);
                        outFile.WriteLine();

                        outFile.WriteLine("\tN\t" + Texts.Localization.GetString(STMStrings.Text, Texts.Text) + "\t" + Texts.Localization.GetString(STMStrings.Incorrect, Texts.Incorrect) + "\t" + Texts.Localization.GetString(STMStrings.Corrects, Texts.Corrects) + "\t" + Texts.Localization.GetString(STMStrings.TeacherMarkedAs, Texts.TeacherMarkedAs));

                        // Each word is written as a tab-separated line: id, prompt, given answer,
                        // a Correct or Incorrect verdict, and then every accepted answer.
                        foreach (TestEntry entry in result.res.Words)
                        {
                            outFile.Write(entry.id + ")\t" + entry.Vocab + "\t" + entry.Answer);

                            string targets = string.Empty;
                            bool truth = false;

                            // Compute the truth of the answer currently being worked with
                            foreach (string answer in entry.Answers)
                            {
                                if (answer.ToLowerInvariant().Equals(entry.Answer.ToLowerInvariant()))
                                {
                                    truth = true;
                                }

                                targets = targets + "\t" + answer;
                            }

                            // The verdict uses the same rule as the grid: a case-insensitive
                            // match, flipped when TeacherMarked is set, so the file reflects the
                            // teacher's toggles.
                            if (truth ^ entry.TeacherMarked)
                            {
                                outFile.Write("\t" + Texts.Localization.GetString(STMStrings.Correct, Texts.Correct));
                            }
                            else
                            {
                                outFile.Write("\t" + Texts.Localization.GetString(STMStrings.Incorrect, Texts.Incorrect));
                            }

                            outFile.Write(targets);
                            outFile.WriteLine();
                        }
                    }

                    // Save the file
                    outFile.Flush();
                    outStream.Flush();

                    // Close and Dispose are only reached when writing succeeds. Any exception
                    // skips them; the catch closes the file and shows the error box instead.
                    outFile.Close();
                    outFile.Dispose();
                    outStream.Dispose();
                }
                catch (Exception)
                {
                    if (outStream != null)
                    {
                        outStream.Dispose();
                    }
                    MessageBox.Show(Texts.Localization.GetString(STMStrings.CantCreateResultsFile, Texts.CantCreateResultsFile),
                                    Texts.Localization.GetString(STMStrings.File_Error, Texts.File_Error),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Replaces the designer's text with localised strings. The new default cell style keeps
        /// unselected-looking colours on selection, unlike the designer style's black selection
        /// background.
        /// </summary>
        private void ResultForm_Load(object sender, EventArgs e)
        {
            //Set title
            grpResults.Text = Texts.Localization.GetString(STMStrings.Results, Texts.Results);
            btnWaiter.Text = Texts.Localization.GetString(STMStrings.EndTest, Texts.EndTest);
            btnEndActivity.Text = Texts.Localization.GetString(STMStrings.EndActivity, Texts.EndActivity);
            btnExportToFile.Text = Texts.Localization.GetString(STMStrings.ExportResults, Texts.ExportResults);
            btnShowToStudents.Text = Texts.Localization.GetString(STMStrings.ShowToStudents, Texts.ShowToStudents);
            btnPrint.Text = Texts.Localization.GetString(STMStrings.PrintResults, Texts.PrintResults);
            this.Text = Texts.Localization.GetString(STMStrings.Results, Texts.Results);
            btnCorrect.Text = Texts.Localization.GetString(STMStrings.Correct, Texts.Correct);
            Student.HeaderText = Texts.Localization.GetString(STMStrings.Pupil, Texts.Pupil);
            Vocab.HeaderText = Texts.Localization.GetString(STMStrings.Text, Texts.Text);
            Answer.HeaderText = Texts.Localization.GetString(STMStrings.Incorrect, Texts.Incorrect);
            Targets.HeaderText = Texts.Localization.GetString(STMStrings.Corrects, Texts.Corrects);

            //Formatting cells to retain colors when selected
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = Color.Black;
            defaultCellStyle.SelectionBackColor = Color.White;
            defaultCellStyle.SelectionForeColor = Color.Black;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            resultsTable.DefaultCellStyle = defaultCellStyle;
        }

        /// <summary>
        /// Keeps coloured Answer cells green or red while they are selected, and gives other
        /// selected cells the system highlight.
        /// </summary>
        private void resultsTable_SelectionChanged(object sender, EventArgs e)
        {
            if (beingViewedByStudents) return;
            // Mono raises SelectionChanged with no current row while the window is disposed.
            if (resultsTable.CurrentRow == null) return;
            foreach (DataGridViewCell cell in ((DataGridView)sender).SelectedCells)
            {
                cell.Style.SelectionForeColor = SystemColors.HighlightText;
                if (cell.Style.BackColor == Colors.LightGreen)
                {
                    cell.Style.SelectionBackColor = Colors.LightGreen;
                }
                else if (cell.Style.BackColor == Colors.LightRed)
                {
                    cell.Style.SelectionBackColor = Colors.LightRed;
                }
                else
                {
                    cell.Style.SelectionBackColor = SystemColors.Highlight;
                }
            }

            // Separator rows are those where (index + 1) is a multiple of wordsToAdd + 1. With 3
            // words per block, row 3 is a separator, so the Correct button is disabled there. Row
            // 0 is excluded explicitly.
            if ((((resultsTable.CurrentRow.Index + 1) % (wordsToAdd + 1)) == 0) && (resultsTable.CurrentRow.Index != 0))
            {
                btnCorrect.Enabled = false;
            }
            else
            {
                btnCorrect.Enabled = true;
            }
            marksChange();
        }

        /// <summary>
        /// Right-clicking a word row selects it and makes it the current row, so the context menu's
        /// toggle acts on the row under the mouse. A click outside any row gives index -1, and (-1
        /// + 1) % n is 0, so the menu is disabled there as well.
        /// </summary>
        private void resultsTable_MouseDown(object sender, MouseEventArgs e)
        {
            int row = resultsTable.HitTest(e.X, e.Y).RowIndex;
            //Don't allow marking on 'blank rows'
            if ((e.Button == MouseButtons.Right) && ((row + 1) % (wordsToAdd + 1) != 0))
            {
                contextMenu.Enabled = true;
                if (row >= 0)
                {
                    resultsTable.Rows[row].Selected = true;
                    resultsTable.CurrentCell = resultsTable[0, row];
                    marksChange();
                }
            }
            else
            {
                contextMenu.Enabled = false;
            }
        }

        /// <summary>
        /// Toggling needs a test, the teacher side and a current row; any click that fails these
        /// checks is ignored.
        /// </summary>
        private void btnCorrect_Click(object sender, EventArgs e)
        {
            if (m_Test == null || beingViewedByStudents || resultsTable.CurrentRow == null) return;
            markToggle();
        }

        /// <summary>
        /// Restores a minimised window and gives it focus every time it is activated.
        /// </summary>
        private void ResultsForm_Activated(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }

        private void toggleCorrectIncorrectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Students see their own results only; there is no one to mark for.
            if (beingViewedByStudents) return;
            markToggle();
        }

        /// <summary>
        /// With 3 words per block (divisor 4), row 6 gives student 7 / 4 = 1 and spot 7 % 4 - 1 =
        /// 2, the third word of the second block. The score row is then 6 - 2 + 1 = 5, the second
        /// row of that block.
        /// </summary>
        private void markToggle()
        {
            //Find the student being asked and toggle their result
            int student = (resultsTable.CurrentRow.Index + 1) / (wordsToAdd + 1);
            int result_spot = (resultsTable.CurrentRow.Index + 1) % (wordsToAdd + 1) - 1;

            // The block index is mapped to a sender through studentList, and the stored result is
            // found by that sender. Both lists must be kept in the same arrival order.
            ResultForTable studentResult = results.Find(delegate(ResultForTable r) { return r.from == studentList[student]; });

            //Toggle the marked version
            studentResult.res.Words[result_spot].TeacherMarked = !studentResult.res.Words[result_spot].TeacherMarked;

            //Alter the visuals
            if (resultsTable.CurrentRow.Cells[2].Style.BackColor == Colors.LightGreen)
            {
                resultsTable.CurrentRow.Cells[2].Style.BackColor = Colors.LightRed;
                resultsTable.CurrentRow.Cells[2].Style.SelectionBackColor = Colors.LightRed;
                studentResult.score--;
            }
            else
            {
                resultsTable.CurrentRow.Cells[2].Style.BackColor = Colors.LightGreen;
                resultsTable.CurrentRow.Cells[2].Style.SelectionBackColor = Colors.LightGreen;
                studentResult.score++;
            }

            resultsTable.Rows[resultsTable.CurrentRow.Index - result_spot + 1].Cells[0].Value = studentResult.score.ToString() + Texts.OutOf + studentResult.res.Words.Count.ToString();
            marksChange();
        }

        /// <summary>
        /// Labels the button and menu item with the opposite verdict of the current row, so they
        /// describe what a toggle would do. On an uncoloured row, only the button colour is reset.
        /// </summary>
        private void marksChange()
        {
            if (resultsTable.CurrentRow.Cells[2].Style.BackColor == Colors.LightGreen)
            {
                toggleCorrectIncorrectToolStripMenuItem.Text = Texts.Localization.GetString(STMStrings.Incorrect, Texts.Incorrect);
                btnCorrect.Text = Texts.Localization.GetString(STMStrings.Incorrect, Texts.Incorrect);
                btnCorrect.BackColor = Colors.LightRed;
            }
            else if (resultsTable.CurrentRow.Cells[2].Style.BackColor == Colors.LightRed)
            {
                toggleCorrectIncorrectToolStripMenuItem.Text = Texts.Localization.GetString(STMStrings.Correct, Texts.Correct);
                btnCorrect.Text = Texts.Localization.GetString(STMStrings.Correct, Texts.Correct);
                btnCorrect.BackColor = Colors.LightGreen;
            }
            else
            {
                btnCorrect.BackColor = Color.White;
            }
        }

        /// <summary>
        /// components owns the countdown timer and the context menu, so disposing it also stops and
        /// releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Column order is Student, Vocab, Answer, Targets, which makes Answer
        /// the index 2 that all the colour code uses. The grid starts hidden, read-only and single
        /// full-row select, and btnWaiter is wired to the End Test handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle tableCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle studentCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle vocabCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle answerCellStyle = new DataGridViewCellStyle();
            this.grpResults = new GroupBox();
            this.btnWaiter = new Button();
            this.lblWaiter = new Label();
            this.resultsTable = new DataGridView();
            this.Student = new DataGridViewTextBoxColumn();
            this.Vocab = new DataGridViewTextBoxColumn();
            this.Answer = new DataGridViewTextBoxColumn();
            this.Targets = new DataGridViewTextBoxColumn();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.toggleCorrectIncorrectToolStripMenuItem = new ToolStripMenuItem();
            this.btnEndActivity = new Button();
            this.btnExportToFile = new Button();
            this.btnShowToStudents = new Button();
            this.btnPrint = new Button();
            this.btnCorrect = new Button();
            this.grpResults.SuspendLayout();
            ((ISupportInitialize)this.resultsTable).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpResults
            // 
            this.grpResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpResults.Controls.Add(this.btnWaiter);
            this.grpResults.Controls.Add(this.lblWaiter);
            this.grpResults.Controls.Add(this.resultsTable);
            this.grpResults.ForeColor = Color.Black;
            this.grpResults.Location = new Point(24, 24);
            this.grpResults.Margin = new Padding(6, 6, 6, 6);
            this.grpResults.Name = "grpResults";
            this.grpResults.Padding = new Padding(6, 6, 6, 6);
            this.grpResults.Size = new Size(1394, 688);
            this.grpResults.TabIndex = 4;
            this.grpResults.TabStop = false;
            this.grpResults.Text = Texts.Results;
            // 
            // btnWaiter
            // 
            this.btnWaiter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnWaiter.BackColor = Color.White;
            this.btnWaiter.ForeColor = Color.Black;
            this.btnWaiter.Location = new Point(578, 314);
            this.btnWaiter.Margin = new Padding(6, 6, 6, 6);
            this.btnWaiter.Name = "btnWaiter";
            this.btnWaiter.Size = new Size(246, 46);
            this.btnWaiter.TabIndex = 9;
            this.btnWaiter.Text = Texts.EndTest;
            this.btnWaiter.UseVisualStyleBackColor = false;
            this.btnWaiter.Click += new EventHandler(this.btnEndTest_Click);
            // 
            // lblWaiter
            // 
            this.lblWaiter.AutoSize = true;
            this.lblWaiter.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblWaiter.ForeColor = Color.Black;
            this.lblWaiter.Location = new Point(476, 258);
            this.lblWaiter.Margin = new Padding(6, 0, 6, 0);
            this.lblWaiter.Name = "lblWaiter";
            this.lblWaiter.Size = new Size(0, 48);
            this.lblWaiter.TabIndex = 2;
            this.lblWaiter.Visible = false;
            // 
            // resultsTable
            // 
            this.resultsTable.AllowUserToAddRows = false;
            this.resultsTable.AllowUserToDeleteRows = false;
            this.resultsTable.AllowUserToResizeRows = false;
            this.resultsTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.resultsTable.BackgroundColor = Color.White;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = Color.Black;
            headerCellStyle.SelectionForeColor = Color.White;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.resultsTable.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.resultsTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.resultsTable.Columns.AddRange(new DataGridViewColumn[] { this.Student, this.Vocab, this.Answer, this.Targets });
            this.resultsTable.ContextMenuStrip = this.contextMenu;
            tableCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            tableCellStyle.BackColor = SystemColors.Window;
            tableCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            tableCellStyle.ForeColor = Color.Black;
            tableCellStyle.SelectionBackColor = Color.Black;
            tableCellStyle.SelectionForeColor = Color.White;
            tableCellStyle.WrapMode = DataGridViewTriState.False;
            this.resultsTable.DefaultCellStyle = tableCellStyle;
            this.resultsTable.GridColor = Color.LightGray;
            this.resultsTable.Location = new Point(12, 38);
            this.resultsTable.Margin = new Padding(6, 6, 6, 6);
            this.resultsTable.MultiSelect = false;
            this.resultsTable.Name = "resultsTable";
            this.resultsTable.ReadOnly = true;
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = SystemColors.Control;
            rowHeaderCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeaderCellStyle.ForeColor = SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            this.resultsTable.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.resultsTable.RowHeadersVisible = false;
            this.resultsTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.resultsTable.ShowEditingIcon = false;
            this.resultsTable.Size = new Size(1368, 638);
            this.resultsTable.TabIndex = 1;
            this.resultsTable.Visible = false;
            this.resultsTable.SelectionChanged += new EventHandler(this.resultsTable_SelectionChanged);
            this.resultsTable.MouseDown += new MouseEventHandler(this.resultsTable_MouseDown);
            // 
            // Student
            // 
            this.Student.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            studentCellStyle.ForeColor = Color.Black;
            this.Student.DefaultCellStyle = studentCellStyle;
            this.Student.FillWeight = 40f;
            this.Student.HeaderText = Texts.Pupil;
            this.Student.Name = "Student";
            this.Student.ReadOnly = true;
            this.Student.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Vocab
            // 
            this.Vocab.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            vocabCellStyle.ForeColor = Color.Black;
            this.Vocab.DefaultCellStyle = vocabCellStyle;
            this.Vocab.FillWeight = 30f;
            this.Vocab.HeaderText = Texts.Text;
            this.Vocab.Name = "Vocab";
            this.Vocab.ReadOnly = true;
            this.Vocab.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Answer
            // 
            this.Answer.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            answerCellStyle.ForeColor = Color.Black;
            this.Answer.DefaultCellStyle = answerCellStyle;
            this.Answer.FillWeight = 30f;
            this.Answer.HeaderText = Texts.Incorrect;
            this.Answer.Name = "Answer";
            this.Answer.ReadOnly = true;
            this.Answer.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Targets
            // 
            this.Targets.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Targets.FillWeight = 30f;
            this.Targets.HeaderText = Texts.Corrects;
            this.Targets.Name = "Targets";
            this.Targets.ReadOnly = true;
            this.Targets.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new Size(32, 32);
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.toggleCorrectIncorrectToolStripMenuItem });
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new Size(305, 40);
            // 
            // toggleCorrectIncorrectToolStripMenuItem
            // 
            this.toggleCorrectIncorrectToolStripMenuItem.Name = "toggleCorrectIncorrectToolStripMenuItem";
            this.toggleCorrectIncorrectToolStripMenuItem.Size = new Size(304, 36);
            this.toggleCorrectIncorrectToolStripMenuItem.Text = "toggleCorrectIncorrectToolStripMenuItem";
            this.toggleCorrectIncorrectToolStripMenuItem.Click += new EventHandler(this.toggleCorrectIncorrectToolStripMenuItem_Click);
            // 
            // btnEndActivity
            // 
            this.btnEndActivity.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnEndActivity.BackColor = Color.White;
            this.btnEndActivity.ForeColor = Color.Black;
            this.btnEndActivity.Location = new Point(1254, 724);
            this.btnEndActivity.Margin = new Padding(6, 6, 6, 6);
            this.btnEndActivity.Name = "btnEndActivity";
            this.btnEndActivity.Size = new Size(150, 46);
            this.btnEndActivity.TabIndex = 5;
            this.btnEndActivity.Text = Texts.EndActivity;
            this.btnEndActivity.UseVisualStyleBackColor = false;
            this.btnEndActivity.Click += new EventHandler(this.btnEndActivity_Click);
            // 
            // btnExportToFile
            // 
            this.btnExportToFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExportToFile.BackColor = Color.White;
            this.btnExportToFile.ForeColor = Color.Black;
            this.btnExportToFile.Location = new Point(1092, 724);
            this.btnExportToFile.Margin = new Padding(6, 6, 6, 6);
            this.btnExportToFile.Name = "btnExportToFile";
            this.btnExportToFile.Size = new Size(150, 46);
            this.btnExportToFile.TabIndex = 6;
            this.btnExportToFile.Text = Texts.ExportResults;
            this.btnExportToFile.UseVisualStyleBackColor = false;
            this.btnExportToFile.Click += new EventHandler(this.btnExportToFile_Click);
            // 
            // btnShowToStudents
            // 
            this.btnShowToStudents.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnShowToStudents.BackColor = Color.White;
            this.btnShowToStudents.ForeColor = Color.Black;
            this.btnShowToStudents.Location = new Point(24, 724);
            this.btnShowToStudents.Margin = new Padding(6, 6, 6, 6);
            this.btnShowToStudents.Name = "btnShowToStudents";
            this.btnShowToStudents.Size = new Size(356, 46);
            this.btnShowToStudents.TabIndex = 7;
            this.btnShowToStudents.Text = Texts.ShowToStudents;
            this.btnShowToStudents.UseVisualStyleBackColor = false;
            this.btnShowToStudents.Click += new EventHandler(this.btnShowToStudents_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPrint.BackColor = Color.White;
            this.btnPrint.ForeColor = Color.Black;
            this.btnPrint.Location = new Point(930, 724);
            this.btnPrint.Margin = new Padding(6, 6, 6, 6);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(150, 46);
            this.btnPrint.TabIndex = 8;
            this.btnPrint.Text = Texts.PrintResults;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // btnCorrect
            // 
            this.btnCorrect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCorrect.BackColor = Color.LightGreen;
            this.btnCorrect.ForeColor = Color.Black;
            this.btnCorrect.Location = new Point(392, 724);
            this.btnCorrect.Margin = new Padding(6, 6, 6, 6);
            this.btnCorrect.Name = "btnCorrect";
            this.btnCorrect.Size = new Size(226, 46);
            this.btnCorrect.TabIndex = 9;
            this.btnCorrect.Text = Texts.Correct;
            this.btnCorrect.UseVisualStyleBackColor = false;
            this.btnCorrect.Click += new EventHandler(this.btnCorrect_Click);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new SizeF(192f, 192f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1442, 832);
            this.ControlBox = false;
            this.Controls.Add(this.btnCorrect);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnShowToStudents);
            this.Controls.Add(this.btnExportToFile);
            this.Controls.Add(this.btnEndActivity);
            this.Controls.Add(this.grpResults);
            this.ForeColor = Color.Black;
            this.Margin = new Padding(6, 6, 6, 6);
            this.MaximumSize = new Size(3172, 2777);
            this.MinimumSize = new Size(1432, 777);
            this.Name = "ResultsForm";
            this.ShowIcon = false;
            this.Text = Texts.Results;
            this.Activated += new EventHandler(this.ResultsForm_Activated);
            this.Load += new EventHandler(this.ResultForm_Load);
            this.Shown += new EventHandler(this.ResultsForm_Shown);
            this.grpResults.ResumeLayout(false);
            this.grpResults.PerformLayout();
            ((ISupportInitialize)this.resultsTable).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
