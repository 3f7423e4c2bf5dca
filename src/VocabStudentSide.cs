/*
 * Connects the state manager to the test windows on the student side. A TestInfo property added in
 * the classroom opens a TesterForm, and its removal closes it; closing that window sends the
 * answers to the user who created the property. A TestResult object received from another user is
 * shown in a new ResultsForm. Each handler returns at once when m_iHelper.Invoke returns true for
 * its re-posted call, and does its work otherwise. Handlers are hooked in the constructor and
 * unhooked in Close or the finalizer.
 */
using STM.Enums;
using STM.Events;
using STM.Objects;

using VocabActivity.Common;

namespace VocabActivity
{
	//user interface
	public class VocabStudentSide
	{
		private InvokeHelper m_iHelper;

		/// <summary>
		/// Both are saved when a tester opens: the classroom is looked up again at close, and the
		/// creator of the TestInfo property receives the result.
		/// </summary>
		private IClassRoom m_CurrentClassRoom;
		private IUser m_CurrentUser;
		private TesterForm m_frmTester;
		private ResultsForm m_frmResults;

		private STM.IStateManager m_stm;

		/// <summary>
		/// Both hooks are skipped when stm.Events is null; the object hook goes on
		/// CommonOperationsInterface.Events.
		/// </summary>
		public VocabStudentSide(STM.IStateManager stm)
		{
			m_iHelper = new InvokeHelper();
			m_stm = stm;

			m_frmTester	 = null;
			m_frmResults = null;

			if (stm.Events != null)
				stm.Events.HookProperty(States.TestInfo, new STMUserPropertyChanged(EvOnTestInfoChanged));

			if (stm.Events != null)
				stm.CommonOperationsInterface.Events.eventUserObjectReceived +=new STMUserObjectReceived(evOnUserObjectReceived);
		
		}

		/// <summary>
		/// The finalizer unhooks the same handlers as Close, removing each one with a new delegate
		/// to the same method.
		/// </summary>
		~VocabStudentSide()
		{
			if (m_stm.Events != null)
				m_stm.Events.UnhookProperty(States.TestInfo, new STMUserPropertyChanged(EvOnTestInfoChanged));

			if (m_stm.Events != null)
				m_stm.CommonOperationsInterface.Events.eventUserObjectReceived -= new STMUserObjectReceived(evOnUserObjectReceived);

		}

		/// <summary>
		/// Waits for queued invocations before closing the helper so no posted call runs
		/// afterwards, and unhooks the handlers so the state manager no longer calls this side.
		/// </summary>
		public void Close()
		{
			CloseForms();
			m_iHelper.WaitAll();
			m_iHelper.Close();

			if (m_stm.Events != null)
				m_stm.Events.UnhookProperty(States.TestInfo, new STMUserPropertyChanged(EvOnTestInfoChanged));

			if (m_stm.Events != null)
				m_stm.CommonOperationsInterface.Events.eventUserObjectReceived -= new STMUserObjectReceived(evOnUserObjectReceived);
		}

		public void CloseForms()
		{
			DisposeTesterForm();
			DisposeResultsForm();
		}
		
		/// <summary>
		/// The reference is cleared after closing, so a repeated call does nothing.
		/// </summary>
		public void DisposeTesterForm()
		{
			if (m_iHelper.Invoke(new CloseTesterInvoker(DisposeTesterForm), new object[0]))
				return;
			
			if(m_frmTester != null)
			{
				m_frmTester.Close();
				m_frmTester = null;
			}

		}
		
		public void DisposeResultsForm()
		{
			if (m_iHelper.Invoke(new CloseResultsInvoker(DisposeResultsForm), new object[0]))
				return;
			
			if(m_frmResults != null)
			{
				m_frmResults.Close();
				m_frmResults = null;
			}

		}

		/// <summary>
		/// Objects other than TestResult are ignored. Each result received replaces any open
		/// results window with a new one holding only that sender's result.
		/// </summary>
		private void evOnUserObjectReceived(IUser fromUser, IClassRoom inRoom, object obj)
		{
			if (m_iHelper.Invoke(new ResultReceivedInvoker(evOnUserObjectReceived), new object[] {fromUser, inRoom, obj}))
				return;

			TestResult tr	 = obj as TestResult;
			if(tr == null)
				return;

			CloseResultsForm();

			m_frmResults	 = new ResultsForm(null, true);
			m_frmResults.AddTestResult(fromUser, tr);
			m_frmResults.Show();
		}

		private void EvOnTestInfoChanged(IClassRoom classRoom, IUser user, string nProperty, IStateList sl, StateOperation so)
		{
			if (m_iHelper.Invoke(new PropertyChangedInvoker(EvOnTestInfoChanged), new object[] {classRoom, user, nProperty, sl, so}))
				return;

			// For Added, sl.Value holds the serialized test as bytes; anything that does not
			// deserialize to a TestInfo is ignored.
			if(so == StateOperation.Added)
			{
				TestInfo testInfo	 = Serializer.DataDeserialize(sl.Value as byte[]) as TestInfo;
				if(testInfo == null)
					return;

				// A test with a different id closes the open tester first; the same id keeps the
				// existing window, so the test is not restarted.
				if(m_frmTester != null && m_frmTester.Info != null)
					if(m_frmTester.Info.Id != testInfo.Id)
						DisposeTesterForm();
				
				if(m_frmTester == null)
				{
					m_CurrentUser	= sl.Creator;
					m_CurrentClassRoom = classRoom;

					m_frmTester	 = new TesterForm();
					m_frmTester.FormClosed += new System.Windows.Forms.FormClosedEventHandler(EvTesterClosed);
					// SetTestInfo runs before Show so that m_Info is set when EvOnShown reads it.
					m_frmTester.SetTestInfo(testInfo);
					// The window is shown with a new, never-displayed form as its owner, which goes
					// with the window.
					System.Windows.Forms.Form f = new System.Windows.Forms.Form();
					f.BringToFront();
					m_frmTester.Disposed += delegate { f.Dispose(); };
					m_frmTester.Show(f);
				}
			}

			if(so == StateOperation.Removed)
			{
				// Closing here fires EvTesterClosed, which sends the answers typed so far.
				if(m_frmTester != null)
					m_frmTester.Close();
			}

		}

		private void CloseResultsForm()
		{
			if(m_frmResults != null)
				m_frmResults.Close();

		}
		
		/// <summary>
		/// Drops the form reference, then sends the answers back to the test creator once per
		/// window. It returns early without sending if the classroom or this user cannot be
		/// found.
		/// </summary>
		private void EvTesterClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			if (m_frmTester == null || m_frmTester.IsDisposed || m_CurrentClassRoom == null || m_stm == null)
				return;

			// The result is read before the reference is cleared; the null field also lets the
			// next TestInfo open a new tester.
			TestResult tr		= m_frmTester.GetTestResult();
			m_frmTester			= null;

			IClassRoom cr		= m_stm.GetClassRoomInterface(m_CurrentClassRoom.Name);
			if(cr == null)
				return;

			// WhoAmI fills cu with this user, who is then looked up in the classroom's user list
			// to read the Name stamped on the result.
			IUser cu			= null;
			m_stm.WhoAmI(ref cu);
			cu					= cr.UserListInterface.GetUserInterface(cu);

			if(cu == null)
				return;

			tr.StudentName		= cu.StateListInterface.GetProperty(States.Name) as string;

			m_stm.CommonOperationsInterface.SendObject(m_CurrentClassRoom, m_CurrentUser, tr);
		
		}

		private delegate void CloseResultsInvoker();
		private delegate void CloseTesterInvoker();
		private delegate void ResultReceivedInvoker(IUser fromUser, IClassRoom inRoom, object obj);
		private delegate void PropertyChangedInvoker(IClassRoom classRoom, IUser user, string nProperty, IStateList sl, StateOperation so);
	}
}
