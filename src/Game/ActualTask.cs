namespace Game
{
    /// <summary>
    /// A task given for the round and the player's progress on it.
    /// </summary>
    public class ActualTask
    {
        public RoundTasksManager.eTask TaskID;
        public int MaxValue;
        public int Value;
        public bool isCompleted;

        public ActualTask(RoundTasksManager.eTask task, int maxValue)
        {
            TaskID = task;
            MaxValue = maxValue;
        }
    }
}
