/*
 * Keeps the client's task list in step with the server and sends task actions. Incoming add,
 * update and remove commands raise Changed with the matching update type. A timer command raises
 * TasksTime, and a remove-all command raises TasksRemoveAll with no payload. Activation, award,
 * speed-up and complete-all requests are built with RequestBuilder and passed to SendAndWait. The
 * speed-up command is also listened for and raises SuccessSpeedUp.
 */
namespace Server
{
	using Data;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;
	
	public class TaskPlugin : BasePlugin
	{
		#region Commands

		public const string TASK_ADD = "tcc.add";
		public const string TASK_REMOVE = "tsc.rmv";
		public const string TASK_UPDATE = "tsc.upd";
		public const string TASKS_REMOVE_ALL = "tcc.rmv";
		public const string TASKS_TIME = "tcc.adt";
		/// <summary>
		/// The activate, award and complete-all commands are only sent; the constructor registers
		/// none of them.
		/// </summary>
		public const string ACTIVATE_TASK = "act.tsa";
		public const string TAKE_AWARD = "act.tsc";
		public const string SPEEDUP_TASK = "act.tss";
		public const string VIP_COMPLETE_ALL_TASKS = "act.tca";

		#endregion
		
		#region Events

		public event UpdateHandler<TaskEventData> Changed;

		public event UpdateHandler<TaskEventData> SuccessSpeedUp;

		public event ParameterHandler<TimerData> TasksTime;
		
		public event EmptyHandler TasksRemoveAll;
		#endregion
		
		#region Constructors
		public TaskPlugin(ServerController server)
		{
			server.AddServerEventListener(TASK_ADD, TaskAddHandler);
			server.AddServerEventListener(TASK_UPDATE, TaskUpdateHandler);
			server.AddServerEventListener(TASK_REMOVE, TaskRemoveHandler);
			server.AddServerEventListener(TASKS_TIME, TasksTimeHandler);
			server.AddServerEventListener(TASKS_REMOVE_ALL, TasksRemoveAllHandler);			
			server.AddServerEventListener(SPEEDUP_TASK, TaskSuccessSpeedUpHandler);
		}
		#endregion
		
		#region Methods
		
		public void Activate(string taskId, TaskClass taskClass)
		{
			SendAndWait(RequestBuilder
				.Build(ACTIVATE_TASK)
				.AddParam("tid", taskId)
				.AddParam("tc", (int)taskClass));
		}

		public void TakeAward(string taskId)
		{
			SendAndWait(RequestBuilder
				.Build(TAKE_AWARD)
				.AddParam("tid", taskId));
		}

		/// <summary>
		/// The task is addressed by its string id under tid. For example, money false with count 2
		/// sends m=0 and c=2.
		/// </summary>
		public void SpeedupTask(string taskId, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder
				.Build(SPEEDUP_TASK)
				.AddParam("tid", taskId)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}

		/// <summary>
		/// Sends only the task class as an integer under tc, with no task id.
		/// </summary>
		public void VipCompleteAllTasks(TaskClass taskClass)
		{
			SendAndWait(RequestBuilder
				.Build(VIP_COMPLETE_ALL_TASKS)
				.AddParam("tc", (int) taskClass));
		}
		#endregion
		
		#region Handlers

		private void TaskSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
				SuccessSpeedUp(UpdateTypes.Update, new TaskEventData(data));
		}
		
		private void TaskAddHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Add, new TaskEventData(data));
		}
		
		private void TaskUpdateHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Update, new TaskEventData(data));
		}
		
		private void TaskRemoveHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Remove, new TaskEventData(data));
		}
		
		/// <summary>
		/// Unlike the other handlers, this one passes the event's ReceiveTime into TimerData along
		/// with the payload.
		/// </summary>
		private void TasksTimeHandler(SocketEventData data)
		{
			if (TasksTime != null)
				TasksTime(new TimerData(data.Data, data.ReceiveTime));
		}
		
		/// <summary>
		/// The socket payload is ignored, and subscribers receive only the signal.
		/// </summary>
		private void TasksRemoveAllHandler(SocketEventData data)
		{
			if (TasksRemoveAll != null)
				TasksRemoveAll();
		}
		#endregion
	}
}
