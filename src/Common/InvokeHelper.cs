using System;
using System.Threading;
using System.Windows.Forms;

namespace VocabActivity.Common
{
	/// <summary>
	/// Brings calls that arrive on other threads over to the thread that created the helper (the
	/// UI thread).
	/// </summary>
	public class InvokeHelper
	{
		private Control m_ctrl;
		private int m_nThreadId;
		private int m_nPending;
		private bool m_bClosed;

		public InvokeHelper()
		{
			m_nThreadId	= Thread.CurrentThread.ManagedThreadId;
			m_ctrl		= new Control();
			// Creating the handle here ties the control to this thread.
			IntPtr handle	= m_ctrl.Handle;
		}

		/// <summary>
		/// On another thread, posts method(args) to the UI thread and returns true: the caller
		/// returns. On the UI thread it returns false and the caller goes on.
		/// </summary>
		public bool Invoke(Delegate method, params object[] args)
		{
			if(Thread.CurrentThread.ManagedThreadId == m_nThreadId)
				return false;

			lock(this)
			{
				if(m_bClosed)
					return true;
				m_nPending++;
				m_ctrl.BeginInvoke(new MethodInvoker(delegate
				{
					try
					{
						if(!m_bClosed)
							method.DynamicInvoke(args);
					}
					finally
					{
						Interlocked.Decrement(ref m_nPending);
					}
				}));
			}
			return true;
		}

		/// <summary>
		/// Returns once every call posted so far has run; on the UI thread it keeps the messages
		/// flowing meanwhile.
		/// </summary>
		public void WaitAll()
		{
			while(m_nPending > 0 && !m_bClosed)
			{
				if(Thread.CurrentThread.ManagedThreadId == m_nThreadId)
					Application.DoEvents();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Nothing posted runs after this.
		/// </summary>
		public void Close()
		{
			lock(this)
			{
				m_bClosed	= true;
				m_ctrl.Dispose();
			}
		}
	}
}
