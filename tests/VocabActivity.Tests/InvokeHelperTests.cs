/*
 * Checks that InvokeHelper queues calls made from other threads for the creating thread to run
 * when WaitAll is called, and that it drops calls still queued at Close.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VocabActivity.Common;
using Xunit;
using static VocabActivity.Tests.Lesson;

namespace VocabActivity.Tests
{
	public class InvokeHelperTests
	{
		delegate void Call(string text);

		/// <summary>
		/// Joins the thread, so its result is set by the time this returns.
		/// </summary>
		static bool OffThread(Func<bool> invoke)
		{
			bool result = false;
			Thread thread = new Thread(() => result = invoke());
			thread.Start();
			thread.Join();
			return result;
		}

		[Fact]
		public void CallsFromAnotherThreadRunOnTheUiThreadUntilClosed()
		{
			InvokeHelper helper = new InvokeHelper();
			List<string> ran = new List<string>();
			Call call = text => ran.Add(text + " on " + Thread.CurrentThread.ManagedThreadId);
			string ui = " on " + Thread.CurrentThread.ManagedThreadId;

			// On its own thread, Invoke returns false and runs nothing. From another thread it
			// returns true and only queues the call.
			Assert.False(helper.Invoke(call, "ui"));
			Assert.True(OffThread(() => helper.Invoke(call, "posted")));
			Assert.Empty(ran);

			// WaitAll runs the queued call here, on the test's thread.
			helper.WaitAll();
			Assert.Equal(new[] { "posted" + ui }, ran);

			Assert.True(OffThread(() => helper.Invoke(call, "late")));
			// A call queued before Close never runs, even after pumping.
			helper.Close();
			Pump();
			Assert.Equal(new[] { "posted" + ui }, ran);
		}
	}
}
