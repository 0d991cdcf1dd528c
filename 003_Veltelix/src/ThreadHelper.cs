using System;
using System.Threading;

/// <summary>
/// Runs work off the main thread. CreateJob starts a job and hands back its ThreadObject to poll
/// or join; WaitJob runs a job and then its callback on the thread that called WaitJob, through
/// that thread's SynchronizationContext (the engine's main-thread context), or right after the
/// job on the worker when the caller has none.
/// </summary>
public static class ThreadHelper
{
	public static ThreadObject CreateJob(Action job)
	{
		return CreateJob(() =>
		{
			job();
			return null;
		});
	}

	public static ThreadObject CreateJob(Func<object> job)
	{
		var thread = new ThreadObject(job);
		thread.Start();
		return thread;
	}

	public static ThreadObject WaitJob(Action job, Action callback)
	{
		SynchronizationContext context = SynchronizationContext.Current;
		return CreateJob(() =>
		{
			job();
			if (callback == null)
			{
				return null;
			}

			// The callback runs only when the job did not throw.
			if (context != null)
			{
				context.Post(state => callback(), null);
			}
			else
			{
				callback();
			}
			return null;
		});
	}
}
