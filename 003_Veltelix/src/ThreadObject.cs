using System;
using System.Threading;

/// <summary>
/// One job running on a worker thread (made by ThreadHelper.CreateJob). IsDone turns true when
/// the job has returned or thrown; Result holds what a Func job returned, Error what it threw.
/// </summary>
public class ThreadObject
{
	private readonly Thread _thread;
	private volatile bool _isDone;

	public ThreadObject(Func<object> job)
	{
		_thread = new Thread(() =>
		{
			try
			{
				Result = job();
			}
			catch (Exception e)
			{
				// An exception must not escape a worker thread, so it is kept and logged; the job
				// simply ends early.
				Error = e;
				CoreBase.LogError("Job failed: {0}", e);
			}
			finally
			{
				_isDone = true;
			}
		});
		_thread.IsBackground = true;
	}

	public bool IsDone { get { return _isDone; } }

	public object Result { get; private set; }

	public Exception Error { get; private set; }

	public void Start()
	{
		_thread.Start();
	}

	/// <summary>
	/// Blocks until the job has ended.
	/// </summary>
	public void Join()
	{
		_thread.Join();
	}
}
