namespace ME.Entity
{
    /// <summary>
    /// A quest the player is doing, with the progress the server reported. State becomes
    /// Finished as soon as the progress completes the quest.
    /// </summary>
    public abstract class Mission
    {
        protected TaskData _data;
        protected int _process;
        protected int _lastUpdateTime;

        protected Mission(TaskData data)
        {
            _data = data;
        }

        public int ID { get { return _data != null ? _data.id : 0; } }

        public TaskData data { get { return _data; } }

        public PlayerManager.TaskState State { get; set; }

        public int process { get { return _process; } }

        /// <summary>
        /// Called once the quest is known to be taken.
        /// </summary>
        public virtual void Init()
        {
            State = IsCompleted() ? PlayerManager.TaskState.Finished : PlayerManager.TaskState.Accepted;
        }

        public void SetMissionData(TaskData data)
        {
            _data = data;
        }

        public virtual void SetMissionInfo(int process, int lastUpdateTime)
        {
            _process = process;
            _lastUpdateTime = lastUpdateTime;
            if (IsCompleted())
            {
                State = PlayerManager.TaskState.Finished;
            }
            else if (State == PlayerManager.TaskState.Finished)
            {
                State = PlayerManager.TaskState.Accepted;
            }
        }

        public abstract bool IsCompleted();
    }

    /// <summary>
    /// Done once the counted target (items, kills, ...) reaches the task's number.
    /// </summary>
    public class TaskItemMission : Mission
    {
        public TaskItemMission(TaskData data) : base(data)
        {
        }

        public override bool IsCompleted()
        {
            return _data != null && _process >= _data.tarNumber;
        }
    }

    /// <summary>
    /// Done once the task's number of seconds has passed since the last update.
    /// </summary>
    public class WaitTimeMission : Mission
    {
        public WaitTimeMission(TaskData data) : base(data)
        {
        }

        public int remainingSeconds
        {
            get { return _data != null ? System.Math.Max(0, _lastUpdateTime + _data.tarNumber - GameTime.seconds) : 0; }
        }

        public override bool IsCompleted()
        {
            return _data != null && remainingSeconds <= 0;
        }
    }

    /// <summary>
    /// A timed activity quest: done once the progress reaches the task's number while the
    /// activity is open.
    /// </summary>
    public class LimitedTimeMission : Mission
    {
        public LimitedTimeMission(TaskData data) : base(data)
        {
        }

        public override bool IsCompleted()
        {
            return _data != null && _process >= _data.tarNumber;
        }
    }
}
