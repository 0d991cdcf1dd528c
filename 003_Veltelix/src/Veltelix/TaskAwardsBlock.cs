/*
 * Passes the task id and presents to the base block, and adds a TaskAwardBonusBlock child whenever
 * the base asks for an award bonus block.
 */
using System.Collections.Generic;
using Data;

namespace Veltelix
{
	public class TaskAwardsBlock : global::TaskAwardsBlock
	{
		public TaskAwardsBlock(string taskId, List<PresentData> presents) : base(taskId, presents) { }

		protected override void AddAwardBonusBlock(PresentData data)
		{
			this.AddChild<TaskAwardBonusBlock>(new TaskAwardBonusBlock(data));
		}
	}
}
