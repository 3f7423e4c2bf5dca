/*
 * Shows a vocabulary test as a grid of prompts with an editable answer column, optionally runs a
 * countdown, and turns the typed answers into a result when the window closes. SetTestInfo fills
 * the grid and may widen the form. For a timed test, EvOnShown starts two timers: a 100 ms
 * countdown that drives the progress bar and closes the form at the deadline, and a 500 ms one
 * that blinks the bar. Every way of closing runs OnClosing, which commits any open edit and builds
 * the result that GetTestResult returns: the OK button after confirmation, the countdown, or a
 * call to Close from another thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using VocabActivity.Common;
using VocabActivity.Common.Texts;

namespace VocabActivity
{
	public class TesterForm : Form
	{
		/// <summary>
		/// Set only through SetTestInfo; UpdateResult reads Words by row index, so its order must
		/// still match the rows the grid was filled from.
		/// </summary>
		TestInfo m_Info;
		
		/// <summary>
		/// Both timers are created in EvOnShown only for a timed test and disposed in OnClosing;
		/// they stay null otherwise.
		/// </summary>
		Timer m_tmrCountdown;
		Timer m_tmrProgress;
		
		DateTime m_startTime;
		/// <summary>
		/// Start time plus TestInfo.Time; EvCountdownTick measures the time left against it.
		/// </summary>
		DateTime m_endTime;

		/// <summary>
		/// Stays null until OnClosing runs UpdateResult with a test set, so GetTestResult returns
		/// null before the form closes.
		/// </summary>
		TestResult m_result;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox m_groupBox;
		private System.Windows.Forms.TextBox m_tbInstructions;
		private System.Windows.Forms.Label m_lblInstructions;
		private System.Windows.Forms.Panel m_pnlProgress;
		private System.Windows.Forms.DataGridView m_dg;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Label m_lblTimeLeft;
		private System.Windows.Forms.Button m_helpButton;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgIdColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgVocabColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn dgAnswerColumn;
		
		public TesterForm()
		{
			InitializeComponent();

			m_pnlProgress.Visible = false;
			m_btnOK.Visible = true;

			m_tmrCountdown = null;
			m_tmrProgress = null;
			m_result = null;

			// MaxValue marks "countdown not started"; EvCountdownTick ignores ticks until
			// EvOnShown sets a real start time.
			m_startTime = DateTime.MaxValue;

		}

		/// <summary>
		/// Hides Form.Close so any thread can call it: off the UI thread it posts itself and
		/// returns before the form has closed. Calls through a Form-typed reference bypass this and
		/// go straight to Form.Close.
		/// </summary>
		public new void Close()
		{
			if(InvokeRequired)
			{
				BeginInvoke(new CloseInvoker(Close));
				return;
			}
			
			base.Close();
		}

		public TestInfo Info
		{
			get
			{
				return m_Info;
			}
		}

		/// <summary>
		/// A null info is ignored. Off the UI thread the call is posted and returns before the grid
		/// is filled.
		/// </summary>
		public void SetTestInfo(TestInfo info)
		{
			if(info == null)
				return;
			if(InvokeRequired)
			{
				BeginInvoke(new SetInfoInvoker(SetTestInfo), new object[] {info});
				return;
			}
			

			m_Info		= info;

			m_groupBox.Text = info.Name;
			m_tbInstructions.Text = info.Instructions;


			//calculate max width of the vocab
			Graphics g = CreateGraphics();
			int nMaxWidth	= 0;

			// Clearing first makes a second call replace the test instead of appending to it.
			m_dg.Rows.Clear();

			if(info.Words != null)
			{
				foreach(TestEntry e in info.Words)
				{
					// Each row holds id, prompt and an empty answer, in the order of info.Words,
					// which UpdateResult relies on.
					m_dg.Rows.Add(new object[] {e.id, e.Vocab, string.Empty});

					SizeF s		= g.MeasureString(e.Vocab, m_dg.Font);
					if((int)s.Width > nMaxWidth)
						nMaxWidth = (int)s.Width;
				}

			}

			g.Dispose();


			// The form is only ever widened: a prompt measuring 180 px against the 128 px column
			// grows both the column and the form by 52 px, while shorter prompts leave the width
			// alone.
			if(nMaxWidth > m_dg.Columns[1].Width)
				AdjustWidth(m_dg.Columns[1], nMaxWidth - m_dg.Columns[1].Width);
		}

		/// <summary>
		/// The form and the column grow by the same amount, so the other controls keep their space.
		/// </summary>
		private void AdjustWidth(DataGridViewColumn c, int nDiffToMax)
		{
			this.Width					+= nDiffToMax;
			
			c.Width						+= nDiffToMax;
		}
		

		/// <summary>
		/// Pairs the stored id, prompt and accepted answers of the test word at each row index with
		/// the text typed in column 2. Convert.ToString turns an untouched null cell into an empty
		/// string.
		/// </summary>
		private void UpdateResult()
		{
			if(m_Info == null)
				return;

			TestResult tr = new TestResult(m_Info.Id);
			tr.Words	 = new List<TestEntry>();

			for(int nIndex = 0; nIndex < m_dg.Rows.Count; nIndex++)
			{
				TestEntry entry = new TestEntry();
				entry.id		= m_Info.Words[nIndex].id;
				entry.Vocab	= m_Info.Words[nIndex].Vocab;
				entry.Answers = m_Info.Words[nIndex].Answers;
				entry.Answer = Convert.ToString(m_dg.Rows[nIndex].Cells[2].Value);
				tr.Words.Add(entry);
			}

			m_result = tr;

		}

		public TestResult GetTestResult()
		{
			return m_result;
		}

		/// <summary>
		/// Toggles the bar between red and dark grey on each tick. The stop check runs only on the
		/// red half, so once more than five seconds have passed since the start, the bar is left
		/// red.
		/// </summary>
		private void EvProgressTimerTick(object sender, System.EventArgs ea)
		{
			if(m_pnlProgress.BackColor.Equals(Colors.Red))
			{
				m_pnlProgress.BackColor			= Colors.DarkGrey;
				return;
			}

			m_pnlProgress.BackColor			= Colors.Red;

			if((DateTime.Now - m_startTime).TotalSeconds > 5)
				m_tmrProgress.Stop();

		}
		
		/// <summary>
		/// The bar width is the remaining fraction of the span from the group box's left edge to
		/// the OK button. With the designer positions that span is 1032 px, so total 60000 ms and
		/// curr 15000 ms give a 258 px bar.
		/// </summary>
		private void UpdateProgressBar(double total, double curr)
		{
			if(IsDisposed)
				return;

			if(InvokeRequired)
			{
				BeginInvoke(new TimerUpdateInvoker(UpdateProgressBar));
				return;
			}

			if(IsDisposed)
				return;

			if(m_Info == null)
				return;

			// An untimed test has no bar or label to update.
			if(m_Info.Time == TimeSpan.Zero)
				return;

			//change progress bar width
			m_pnlProgress.Width = (int)(curr/total*(m_btnOK.Location.X - m_groupBox.Location.X));

			// curr is in milliseconds, and TotalMinutes is truncated by the cast, so 90500 ms
			// shows as 1 minute and 30 seconds.
			TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)curr);

			//set label
			if(curr < 0)
				m_lblTimeLeft.Text			= String.Format(Localization.GetString(STRID.strTest_Countdown), 0, 0);
			else
				m_lblTimeLeft.Text			= String.Format(Localization.GetString(STRID.strTest_Countdown), (int)ts.TotalMinutes, ts.Seconds);
		}

  		/// <summary>
  		/// Runs every 100 ms: t is the whole test length and c the time left. Once c goes below
  		/// zero, it is clamped to 0, the open edit is committed and the grid is disabled before
  		/// Close.
  		/// </summary>
  		private void EvCountdownTick(object sender, System.EventArgs e)
		{
			if(IsDisposed)
				return;

			if(m_startTime == DateTime.MaxValue)
				return;

			double t	= (m_endTime - m_startTime).TotalMilliseconds;
			if(t < 0)
				return;
			double c	= (m_endTime - DateTime.Now).TotalMilliseconds;
			if(c < 0)
			{
				c		= 0;

				//terminate here
				m_dg.EndEdit();
				m_dg.Enabled	= false;

				Close();
			}

			UpdateProgressBar(t, c);

		}

		/// <summary>
		/// Swallows every key typed into the instructions box.
		/// </summary>
		private void OnInstructionsKeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;

		}

		/// <summary>
		/// EndEdit must come before UpdateResult, because an answer still in the editor is not yet
		/// in the cell UpdateResult reads.
		/// </summary>
		private void OnClosing(object sender, FormClosingEventArgs e)
		{
			//force outstanding edit to return into the grid, if any
			if(m_dg != null && !m_dg.IsDisposed)
			{
				m_dg.EndEdit();
			}

			UpdateResult();

			// The countdown ends with the window, so no tick reaches it once closed.
			if(m_tmrCountdown != null)
				m_tmrCountdown.Dispose();
			if(m_tmrProgress != null)
				m_tmrProgress.Dispose();
		}


		/// <summary>
		/// Timers start here, not in the constructor, so the countdown begins only once the window
		/// is shown. m_Info must already be set by SetTestInfo; a zero Time means the test is
		/// untimed, which hides the bar and the label.
		/// </summary>
		private void EvOnShown(object sender, EventArgs e)
		{

			this.BringToFront();

			if(m_Info.Time != TimeSpan.Zero)
			{
				m_tmrCountdown				= new Timer();
				m_tmrCountdown.Tick			+= new EventHandler(EvCountdownTick);
                m_tmrCountdown.Interval		= 100;
				m_startTime			= DateTime.Now;
				m_endTime			= m_startTime + m_Info.Time;

				m_tmrProgress		= new Timer();
				m_tmrProgress.Interval	= 500;
				m_tmrProgress.Tick	+= new EventHandler(EvProgressTimerTick);

				m_tmrCountdown.Start();
				m_tmrProgress.Start();

				// Draws a full-width bar before the first countdown tick arrives.
				UpdateProgressBar(1, 1);

				m_btnOK.Visible		= true;
				m_pnlProgress.Visible	= true;
				m_lblTimeLeft.Visible = true;
			}
			else
			{
				m_pnlProgress.Visible	= false;
				m_btnOK.Visible		= true;
				m_lblTimeLeft.Visible = false;

				if(m_tmrCountdown != null)
					m_tmrCountdown.Dispose();
				m_tmrCountdown					= null;
			}

		}

		/// <summary>
		/// The form closes only when the user answers Yes; No leaves the test open.
		/// </summary>
		private void EvOnOkClick(object sender, System.EventArgs e)
		{
            if (MessageBox.Show(Localization.GetString(STRID.strArAreYouSureYouWantToSubmitAnswer), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                Close();
		}

		/// <summary>
		/// Answers are trimmed in place, and a longer answer widens its
		/// column and the form by the difference.
		/// </summary>
		private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Finishing an edit in the last row hides the progress bar and enables OK.
			if(e.RowIndex == m_dg.Rows.Count-1)
			{
				m_pnlProgress.Visible = false;
				m_btnOK.Visible		= true;
				m_btnOK.Enabled		= true;
			}

			DataGridViewCell c = m_dg.Rows[e.RowIndex].Cells[e.ColumnIndex];

			if(c.Value == null)
				return;
			
			c.Value		= c.Value.ToString().Trim();

			Graphics g	= CreateGraphics();
			SizeF s		= g.MeasureString(c.Value.ToString(), m_dg.Font);
			g.Dispose();

			// Measured after trimming, so trailing spaces never widen the column.
			if(m_dg.Columns[c.ColumnIndex].Width < (int)s.Width)
				AdjustWidth(m_dg.Columns[c.ColumnIndex], (int)s.Width - m_dg.Columns[c.ColumnIndex].Width);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_dg = new System.Windows.Forms.DataGridView();
            this.dgIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgVocabColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgAnswerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_tbInstructions = new System.Windows.Forms.TextBox();
            this.m_lblInstructions = new System.Windows.Forms.Label();
            this.m_pnlProgress = new System.Windows.Forms.Panel();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_lblTimeLeft = new System.Windows.Forms.Label();
            this.m_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dg)).BeginInit();
            this.SuspendLayout();
            // 
            // m_groupBox
            // 
            this.m_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBox.BackColor = System.Drawing.Color.White;
            this.m_groupBox.Controls.Add(this.m_helpButton);
            this.m_groupBox.Controls.Add(this.m_dg);
            this.m_groupBox.Controls.Add(this.m_tbInstructions);
            this.m_groupBox.Controls.Add(this.m_lblInstructions);
            this.m_groupBox.ForeColor = System.Drawing.Color.Black;
            this.m_groupBox.Location = new System.Drawing.Point(24, 24);
            this.m_groupBox.Margin = new System.Windows.Forms.Padding(6);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Padding = new System.Windows.Forms.Padding(6);
            this.m_groupBox.Size = new System.Drawing.Size(1182, 942);
            this.m_groupBox.TabIndex = 3;
            this.m_groupBox.TabStop = false;
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_helpButton.ForeColor = System.Drawing.Color.Black;
            this.m_helpButton.Location = new System.Drawing.Point(658, 882);
            this.m_helpButton.Margin = new System.Windows.Forms.Padding(6);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(46, 46);
            this.m_helpButton.TabIndex = 8;
            this.m_helpButton.Text = "?";
            this.m_helpButton.UseVisualStyleBackColor = false;
            this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
            // 
            // m_dg
            // 
            this.m_dg.AllowUserToAddRows = false;
            this.m_dg.AllowUserToDeleteRows = false;
            this.m_dg.AllowUserToResizeRows = false;
            this.m_dg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dg.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgIdColumn,
            this.dgVocabColumn,
            this.dgAnswerColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(216)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_dg.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_dg.Location = new System.Drawing.Point(12, 38);
            this.m_dg.Margin = new System.Windows.Forms.Padding(6);
            this.m_dg.MultiSelect = false;
            this.m_dg.Name = "m_dg";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dg.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.m_dg.RowHeadersVisible = false;
            this.m_dg.Size = new System.Drawing.Size(692, 838);
            this.m_dg.TabIndex = 7;
            this.m_dg.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.m_dg.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dg_CellEnter);
            // 
            // dgIdColumn
            // 
            this.dgIdColumn.Frozen = true;
            this.dgIdColumn.HeaderText = "";
            this.dgIdColumn.Name = "dgIdColumn";
            this.dgIdColumn.ReadOnly = true;
            this.dgIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dgIdColumn.Width = 25;
            // 
            // dgVocabColumn
            // 
            this.dgVocabColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            this.dgVocabColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgVocabColumn.FillWeight = 60F;
            this.dgVocabColumn.HeaderText = "VOCAB";
            this.dgVocabColumn.Name = "VOCAB";
            this.dgVocabColumn.ReadOnly = true;
            this.dgVocabColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dgVocabColumn.Width = 128;
            // 
            // dgAnswerColumn
            // 
            this.dgAnswerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            this.dgAnswerColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgAnswerColumn.HeaderText = "ANSWER";
            this.dgAnswerColumn.Name = "dgAnswerColumn";
            this.dgAnswerColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_tbInstructions
            // 
            this.m_tbInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbInstructions.BackColor = System.Drawing.Color.White;
            this.m_tbInstructions.Enabled = false;
            this.m_tbInstructions.Location = new System.Drawing.Point(716, 70);
            this.m_tbInstructions.Margin = new System.Windows.Forms.Padding(6);
            this.m_tbInstructions.Multiline = true;
            this.m_tbInstructions.Name = "m_tbInstructions";
            this.m_tbInstructions.ReadOnly = true;
            this.m_tbInstructions.Size = new System.Drawing.Size(450, 802);
            this.m_tbInstructions.TabIndex = 5;
            this.m_tbInstructions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnInstructionsKeyPress);
            // 
            // m_lblInstructions
            // 
            this.m_lblInstructions.AutoSize = true;
            this.m_lblInstructions.Location = new System.Drawing.Point(710, 38);
            this.m_lblInstructions.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblInstructions.Name = "m_lblInstructions";
            this.m_lblInstructions.Size = new System.Drawing.Size(122, 25);
            this.m_lblInstructions.TabIndex = 4;
            this.m_lblInstructions.Text = "INSTRUCTIONS";
            // 
            // m_pnlProgress
            // 
            this.m_pnlProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(22)))), ((int)(((byte)(15)))));
            this.m_pnlProgress.Location = new System.Drawing.Point(28, 972);
            this.m_pnlProgress.Margin = new System.Windows.Forms.Padding(6);
            this.m_pnlProgress.Name = "m_pnlProgress";
            this.m_pnlProgress.Size = new System.Drawing.Size(1016, 20);
            this.m_pnlProgress.TabIndex = 4;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_btnOK.ForeColor = System.Drawing.Color.Black;
            this.m_btnOK.Location = new System.Drawing.Point(1056, 972);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(6);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(150, 46);
            this.m_btnOK.TabIndex = 5;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = false;
            this.m_btnOK.Click += new System.EventHandler(this.EvOnOkClick);
            // 
            // m_lblTimeLeft
            // 
            this.m_lblTimeLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblTimeLeft.AutoSize = true;
            this.m_lblTimeLeft.Location = new System.Drawing.Point(24, 998);
            this.m_lblTimeLeft.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblTimeLeft.Name = "m_lblTimeLeft";
            this.m_lblTimeLeft.Size = new System.Drawing.Size(0, 25);
            this.m_lblTimeLeft.TabIndex = 8;
            // 
            // TesterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1230, 1026);
            this.ControlBox = false;
            this.Controls.Add(this.m_lblTimeLeft);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_pnlProgress);
            this.Controls.Add(this.m_groupBox);
            this.ForeColor = System.Drawing.Color.Black;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximumSize = new System.Drawing.Size(2936, 19929);
            this.MinimumSize = new System.Drawing.Size(920, 955);
            this.Name = "TesterForm";
            this.ShowIcon = false;
            this.Text = "Vocab";
            this.Activated += new System.EventHandler(this.OnFormActivated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.EvOnShown);
            this.m_groupBox.ResumeLayout(false);
            this.m_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Replaces the designer texts with localized strings and sets the grid's default cell
        /// style again after InitializeComponent.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            dgAnswerColumn.HeaderText = Localization.GetString(STRID.strTt_AnswerHeader);
            dgVocabColumn.HeaderText = Localization.GetString(STRID.strVocabAnswerColumnName);
            m_lblInstructions.Text = Localization.GetString(STRID.strHelpInstructions);
            m_btnOK.Text = Localization.GetString(STRID.strOK);
            this.Text = Localization.GetString(STRID.strVocabTest_WindowTitle);

            DataGridViewCellStyle cs = new DataGridViewCellStyle();
            cs.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cs.BackColor = System.Drawing.SystemColors.Window;
            cs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cs.ForeColor = System.Drawing.Color.Black;
            cs.SelectionBackColor = System.Drawing.Color.FromArgb(176, 216, 255);
            cs.SelectionForeColor = System.Drawing.Color.Black;
            cs.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            m_dg.DefaultCellStyle = cs;
        }

        /// <summary>
        /// Starts hh.exe from the system directory with no arguments, using the current directory
        /// as its working directory.
        /// </summary>
        private void m_helpButton_Click(object sender, EventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = Environment.SystemDirectory + @"\hh.exe";
            psi.WorkingDirectory = Environment.CurrentDirectory;
            psi.UseShellExecute = true;

            Process.Start(psi);
        }

        /// <summary>
        /// Setting CurrentCell inside a CellEnter handler is not allowed, so the move to the answer
        /// cell is posted with BeginInvoke to run after the handler returns.
        /// </summary>
        private void m_dg_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 2) // # or Vocab column entered: move to the answer
                this.BeginInvoke(new FocusCellInvoker(SetCurrentCell), m_dg.Rows[e.RowIndex].Cells[2]);
        }

        /// <summary>
        /// Exceptions from setting the current cell are discarded, so a posted move that can no
        /// longer happen does nothing.
        /// </summary>
        private void SetCurrentCell(DataGridViewCell c)
        {
            try
            {
                m_dg.CurrentCell = c;
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Every activation returns a minimized or maximized window to normal size and takes focus.
        /// </summary>
        private void OnFormActivated(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            Focus();
        }

		/// <summary>
		/// These signatures match the methods that re-post themselves with BeginInvoke.
		/// </summary>
		private delegate void CloseInvoker();
		private delegate void FocusCellInvoker(DataGridViewCell cell);
		private delegate void SetInfoInvoker(TestInfo info);
		private delegate void TimerUpdateInvoker(double total, double curr);

	}
}
