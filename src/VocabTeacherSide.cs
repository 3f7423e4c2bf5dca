/*
 * Runs the teacher side of a vocabulary test, keeping one TestSession per test id, each holding
 * its class room, item, test info, collected results and a results form. Start replaces any
 * session for the same class room and item, may trim the word list, and publishes the test info as
 * state. TestResult objects that students send back come in through the state manager's
 * user-object event, are matched to a session by id and are added to its form. Methods that may be
 * called off the UI thread pass themselves to InvokeHelper and return when it reports that it took
 * the call. Close should be called last, to wait for pending invokes and detach the event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STM;
using STM.Objects;
using STM.Objects.GenericObjects;
using VocabActivity.Common;
using System.Windows.Forms;

namespace VocabActivity
{
    public class VocabTeacherSide
    {
        public delegate void EndActivityHandler(IClassRoom c, IItem i, TestInfo info);
        public event EndActivityHandler EndActivity;

        InvokeHelper invokeHelper;
        List<TestSession> sessions;

        IStateManager sm;

        public VocabTeacherSide(IStateManager stm)
        {

            invokeHelper = new InvokeHelper();
            sm = stm;
            sessions = new List<TestSession>();
            // The handler is attached only when the state manager exposes events, and Close
            // detaches it under the same check.
            if (stm.Events != null)
            {
                stm.CommonOperationsInterface.Events.eventUserObjectReceived += new STM.Events.STMUserObjectReceived(StudentAnswerReceived);
            }
        }

        ~VocabTeacherSide()
        {
        }

        public void Close()
        {
            // Waiting first lets queued marshalled calls finish before the helper is closed.
            invokeHelper.WaitAll();
            invokeHelper.Close();
            if (sm.Events != null)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method.
                sm.CommonOperationsInterface.Events.eventUserObjectReceived -= new STM.Events.STMUserObjectReceived(StudentAnswerReceived);
            }
        }

        #region answer and results

        private delegate void UserObjectHandler(IUser user, IClassRoom c, object o);
        void StudentAnswerReceived(IUser user, IClassRoom c, object o)
        {
            try
            {
                // When the helper takes the call, the re-entered call does the work, so this one
                // must stop here.
                if (invokeHelper.Invoke(new UserObjectHandler(StudentAnswerReceived), user, c, o))
                {
                    return;
                }
                // Objects that are not TestResult, or whose id matches no session, are ignored,
                // and any exception here is swallowed.
                TestResult result = o as TestResult;
                // Sessions are looked up with a probe TestSession built from the id, so IndexOf
                // depends on TestSession equality matching stored sessions by id.
                int j = result == null ? -1 : sessions.IndexOf(new TestSession(result.Id));
                if (result != null && j != -1)
                {
                    TestSession v = sessions[j];
                    v.testResult.Add(user, result);
                    v.resultForm.AddTestResult(user, result);
                    // Each new result shows the form if it is hidden and brings it to the front.
                    ShowResultsForm(v.info);
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region start/end

        private delegate void StartHandler(IClassRoom c, IItem i, TestInfo info);

        public void Start(IClassRoom c, IItem i, TestInfo info)
        {
            // End runs before the marshalling check, so an earlier session for the same class room
            // and item is closed and its state removed before a new one starts.
            End(c, i);

            if (invokeHelper.Invoke(new StartHandler(Start), c, i, info))
            {
                return;
            }

            TestSession v = new TestSession();
            v.info = info;
            v.classRoom = c;
            v.item = i;
            v.testResult = new Dictionary<IUser, TestResult>();
            v.resultForm = new ResultsForm(info, false);

            if (i is IUserListOwner)
            {
                v.resultForm.StudentCount = ((IUserListOwner)i).UserListInterface.Count - 1;
            }
            else
            {
                // -1 marks an item with no user list, where the form has no student count.
                v.resultForm.StudentCount = -1;
            }

			// A nonzero Random means only that many words should remain, chosen at random from the
			// list.
			if (v.info.Random != 0) {
				
				v.info = new TestInfo (v.info);
				Random rand = new Random ((int)DateTime.Now.Ticks);
				
				// The bound reads info, which still refers to the caller's object until it is
				// reassigned after the loop, while removals act on v.info.Words.
				for (int j = 0; j < info.Words.Count - info.Random; j++)
				{
					v.info.Words.RemoveAt(rand.Next (v.info.Words.Count));
				}
				
				// From here on, the published state carries the trimmed word list.
				info = v.info;
			}

            v.resultForm.ShowToStudents += new ResultsForm.ShowToStudentsHandler(ShowToStudents);
            v.resultForm.EndTest += new ResultsForm.EndTestHandler(EndTest);
            v.resultForm.EndActivity += new ResultsForm.EndActivityHandler(RaiseEndActivity);

            // An equal session is dropped before adding, so the list keeps at most one session per
            // id.
            if (sessions.Contains(v))
            {
                sessions.Remove(v);
            }
            sessions.Add(v);

            IPropertyBag pbag = new PropertyBag();

            // The serialized test info is set as state for this class room and item, and nothing
            // is published when CommonOperationsInterface is null.
            pbag.SetProperty(States.TestInfo, info.GetByteArray());
            if (sm.CommonOperationsInterface != null)
            {
                sm.CommonOperationsInterface.SetState(c, i, pbag);
            }
        }

        private void RaiseEndActivity(TestInfo info)
        {
            int j = sessions.IndexOf(new TestSession(info.Id));
            if (j == -1)
            {
                return;
            }
            TestSession v = sessions[j];

            if (EndActivity != null)
            {
                EndActivity(v.classRoom, v.item, info);
            }
        }

        /// <summary>
        /// Removes the published state but keeps the session and its form, so results can still be
        /// viewed and sent.
        /// </summary>
        private void EndTest(TestInfo info)
        {
            int j = sessions.IndexOf(new TestSession(info.Id));
            if (j != -1)
            {
                TestSession v = sessions[j];
                IPropertyBag pbagRemove = new PropertyBag();
                pbagRemove.SetProperty(States.TestInfo, null);
                if (sm.CommonOperationsInterface != null)
                {
                    sm.CommonOperationsInterface.RemoveState(v.classRoom, v.item, pbagRemove);
                }
            }
        }

        #endregion

        #region ResultForm

        private delegate void CloseResultFormHandler(TestInfo info);

        public void CloseResultForm(TestInfo info)
        {
            if (invokeHelper.Invoke(new CloseResultFormHandler(CloseResultForm), info))
            {
                return;
            }
            // Closing only a visible form leaves hidden forms and the session in place.
            int j = sessions.IndexOf(new TestSession(info.Id));
            if (j != -1)
            {
                TestSession v = sessions[j];
                if (v.resultForm.Visible)
                {
                    v.resultForm.Close();
                }
            }
        }

        private delegate void ShowResultsHandler(TestInfo info);
        public void ShowResultsForm(TestInfo info)
        {
            if (invokeHelper.Invoke(new ShowResultsHandler(ShowResultsForm), info))
            {
                return;
            }
            int j = sessions.IndexOf(new TestSession(info.Id));
            if (j != -1)
            {
                TestSession v = sessions[j];
                if (!v.resultForm.Visible)
                {
                    Form f = new Form();
                    f.BringToFront();
                    // The form gets a new, never-shown Form as its owner.
                    v.resultForm.Show(f);
                }
                v.resultForm.BringToFront();
            }
        }

        void ShowToStudents(TestInfo info)
        {
            TestSession v = new TestSession(info.Id);
            int j = sessions.IndexOf(v);
            if (j == -1)
            {
                return;
            }
            v = sessions[j];
            // Each student gets back only their own result.
            foreach (KeyValuePair<IUser, TestResult> p in v.testResult)
            {
                // The user key is cast to IItem, so any user in testResult that does not implement
                // IItem makes this cast throw.
                sm.CommonOperationsInterface.SendObject(v.classRoom, (IItem)p.Key, p.Value);
            }
        }

        #endregion

        #region misc functions
        private delegate void ItemActionHandler(IClassRoom c, IItem i);

        /// <summary>
        /// Tears a session down fully: closes its form, removes its state and drops it from the
        /// list.
        /// </summary>
        public void End(IClassRoom c, IItem i)
        {
            if (invokeHelper.Invoke(new ItemActionHandler(End), c, i))
            {
                return;
            }
            int j = -1;
            for (int f = 0; f < sessions.Count; f++)
            {
                // Only the first session matching both class room and item by Equals is handled.
                if (sessions[f].classRoom.Equals(c) && sessions[f].item.Equals(i))
                {
                    j = f;
                    break;
                }
            }
            if (j == -1)
            {
                return;
            }

            sessions[j].resultForm.Close();
            IPropertyBag pbagRemove = new PropertyBag();
            pbagRemove.SetProperty(States.TestInfo, null);
            sm.CommonOperationsInterface.RemoveState(c, i, pbagRemove);
            sessions.RemoveAt(j);
        }



        /// <summary>
        /// Finds the session the same way as End, but only asks its form to end the test, leaving
        /// the session registered.
        /// </summary>
        public void EndTest(IClassRoom c, IItem i)
        {
            if (invokeHelper.Invoke(new ItemActionHandler(EndTest), c, i))
            {
                return;
            }
            int j = -1;
            for (int f = 0; f < sessions.Count; f++)
            {
                if (sessions[f].classRoom.Equals(c) && sessions[f].item.Equals(i))
                {
                    j = f;
                    break;
                }
            }
            if (j == -1)
            {
                return;
            }
            sessions[j].resultForm.EndTestPublic();
        }

        #endregion

    }

}
