/*
 * Keeps the current round's tasks in one scene-persistent object. Start finds the Player by tag
 * and deals a new set of distinct random tasks. A new set is dealt only when the list is empty or
 * fully done. Gameplay code reports progress through AddTaskStep or SetTaskStep, which cap each
 * task at its target, mark it done and raise a completion event once. GiveAwardForTask pays out
 * once per finished set, guarded by a PlayerPrefs flag that dealing a new set clears.
 * GetDescription fills the %value% placeholder of inspector texts.
 */
using System.Collections.Generic;
using UnityEngine;
using Helper;
using System;

namespace Game
{
    public class RoundTasksManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake; later instances destroy themselves in Awake.
        /// </summary>
        public static RoundTasksManager Link {get; private set;}

        [System.Serializable]
        public class Task
        {
            public eTask TaskID;
            public string Description;
        }

        /// <summary>
        /// GetDescription indexes this array by (int)TaskID, so entries must follow the eTask order
        /// with one per value.
        /// </summary>
        [ArrayElementTitleAttribute("TaskID")]
        public Task[] Tasks;
        public enum eTask
        {
            Task1,  //Travel  a certain distance without dying
            Task2,  //Eat NPC
            Task3,  //Eat eggs
            Task4,  //Eat dropping worms
            Task5,  //Find and activate secretes
            Task6,  //Make eyes big and deal damage to the enemy
            Task7,  //Make big damage to a large enemy
            Task8,  //Die in XX ways
            Task9,  //Survive NPC attack with 50% health
            Task10, //Use an item
            Task11, //Jump from the highest point of the blue bridge
        }
        /// <summary>
        /// Values start at 1 so that the 1..count range drawn for Task8 maps onto named members.
        /// </summary>
        public enum eDeathFrom
        {
            worm = 1,
            enemy = 2,
            spiky_ball = 3,
            curse = 4,
        }
        private Player _player;
        public List<ActualTask> ActualTasks = new List<ActualTask>();

        private void Awake() 
        {
            // DestroyImmediate removes duplicates created when a scene with this object loads
            // again, so Link keeps the surviving one.
            if (Link != null) DestroyImmediate(gameObject);
            else 
            {
                Link = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // Needs an object tagged Player with a Player component; if none is found,
            // GetComponent is called on null and throws.
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            GiveNewTasks();
        }
        public void GiveNewTasks()
        {
            if (_player == null) _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            // A partly finished set is kept; only an empty or fully completed list is replaced.
            if (ActualTasks.Count < 1 || IsCompletedAllTasks())
            {
                // Rank 0 gets 2 tasks, any higher rank gets 3.
                if (_player.Ranks.GetRank() == 0) 
                    GiveTasks(2);
                else GiveTasks(3);

                // Clearing the flag lets GiveAwardForTask pay again for the new set.
                PlayerPrefs.DeleteKey("RoundTasks_GaveAward");
            }
        }
        public bool IsCompletedAllTasks()
        {
            // An empty list never counts as completed, so no award is paid without tasks.
            if (ActualTasks.Count < 1) return false;

            int countGotTasks = GetCountCompletedTasks();
            if (countGotTasks == ActualTasks.Count) return true;
            return false;
        }
        public int GetCountCompletedTasks()
        {
            int countGotTasks = 0;
            for (int i=0; i<ActualTasks.Count; i++)
            {
                if (ActualTasks[i].isCompleted) countGotTasks++;
            }
            return countGotTasks;
        }

        /// <summary>
        /// Keeps the same tasks but zeroes their progress and the stored travel distance.
        /// </summary>
        public void ResetRoundProgress()
        {
            for (int i=0; i<ActualTasks.Count; i++)
            {
                ActualTasks[i].isCompleted = false;
                ActualTasks[i].Value = 0;
            }
            PlayerPrefs.DeleteKey("TaskTraveledDist");
        }

        public void GiveTasks(int giveCount)
        {
            int playerLevel = _player.GetPlayerLevel();
            ActualTasks.Clear();

            // Init rndArr for random elements distribution
            List<int> rndArr = new List<int>();
            // One weight per eTask value, all equal to 9; RandomDistrib returns an index into this
            // list, which is used as the task id.
            for (int i=0; i<EnumUtil.GetCountEnumElements<eTask>(); i++)
                rndArr.Add(9);

            // A duplicate draw adds nothing, so the loop repeats. The counter stops it after 101
            // draws, leaving fewer tasks if giveCount exceeds the distinct tasks or no task can be
            // added.
            int preventFreezeCounter = 0;
            do
            {
                int rnd = RandomDistrib.GetRandomElementIndex(rndArr);
                // Skips ids already dealt, so a set never holds the same task twice.
                if (ActualTasks.Find(x => (int)x.TaskID == rnd) == null)
                    GiveTask((eTask)rnd);
                preventFreezeCounter++;
                if (preventFreezeCounter > 100) break;
            } while (ActualTasks.Count < giveCount);
        }
        private void GiveTask(eTask task)
        {
            if (_player == null) return;
            int maxValue = 1;
            switch (task)
            {
                // Targets grow with level by integer division. At level 25: Task1 is 2+2=4, Task3
                // is 2+1=3 and Task5 is 5+5=10.
                case eTask.Task1: maxValue = 2 + (_player.Level / 10); break; 
                case eTask.Task2: maxValue = 20 + (_player.Level); break; 
                case eTask.Task3: maxValue = 2 + (_player.Level / 20); break; 
                case eTask.Task4: maxValue = 2 + (_player.Level / 20); break; 
                case eTask.Task5: maxValue = 5 + (_player.Level / 5); break; 
                case eTask.Task6: maxValue = 20 + (_player.Level); break; 
                // With max health 100 at level 25, Task7 needs round(100*1.75)=175 and Task9
                // round(100*2.25)=225.
                case eTask.Task7: maxValue = Mathf.RoundToInt(_player.GetMaxHealth() * (1.5f + (_player.Level / 100f))); break; 
                // The integer Range excludes its upper bound, giving 1..4 here. The value names a
                // death cause, which GetDescription prints, rather than a count.
                case eTask.Task8: maxValue = UnityEngine.Random.Range(1, EnumUtil.GetCountEnumElements<eDeathFrom>()+1); break; 
                case eTask.Task9: maxValue = Mathf.RoundToInt(_player.GetMaxHealth() * (2f + (_player.Level / 100f))); break; 
                case eTask.Task10: maxValue = 1; break;
                // The stored distance is cleared so this task's progress starts from zero.
                case eTask.Task11: maxValue = 2; PlayerPrefs.DeleteKey("TaskTraveledDist"); break;
            }
            ActualTasks.Add(new ActualTask(task, maxValue));
        }

        public bool IsActualTask(eTask task)
        {
            if (ActualTasks.Count < 1) return false;
            if (ActualTasks.Find(x => x.TaskID == task) != null) return true;
            return false;
        }
        /// <summary>
        /// Adds to the current value. Nothing happens if the task is not dealt or is already done.
        /// </summary>
        public void AddTaskStep(eTask task, int value)
        {
            var actualTask = ActualTasks.Find(x => x.TaskID == task);
            if (actualTask != null)
            {
                if (actualTask.isCompleted) return;
                SetTaskStep(task, actualTask.Value + value);
            }
        }
        public void SetTaskStep(eTask task, int value)
        {
            var actualTask = ActualTasks.Find(x => x.TaskID == task);
            if (actualTask != null) 
            {
                if (actualTask.isCompleted) return;
                actualTask.Value = value;
                // On reaching the target, the value is capped at MaxValue and the task marked
                // done. The early return above keeps the event from firing twice.
                if (actualTask.Value >= actualTask.MaxValue)
                {
                    actualTask.isCompleted = true;
                    actualTask.Value = actualTask.MaxValue;
                    DelegatesManager.OnPlayerCompletedTask(actualTask);
                }
            }
        }
        /// <summary>
        /// Returns the target, not the current progress, and -1 when the task is not in the set.
        /// </summary>
        public int GetCountTaskStep(eTask task)
        {
            ActualTask actualTask = ActualTasks.Find(x => x.TaskID == task);
            if (actualTask != null) return actualTask.MaxValue;
            return -1;
        }

        public string GetDescription(ActualTask task)
        {
            string descTask = Tasks[(int)task.TaskID].Description;
            int charIndex = descTask.IndexOf("%value%");
            if (charIndex != -1)
            {
                int maxValue = task.MaxValue;
                if (task.TaskID == eTask.Task8)
                {
                    // Task8 shows the cause's name, with underscores turned to spaces, e.g.
                    // spiky_ball becomes "spiky ball".
                    string deathFrom = ((eDeathFrom)task.MaxValue).ToString();
                    if (deathFrom.IndexOf("_") != -1) deathFrom = deathFrom.Replace("_", " ");
                    descTask = descTask.Replace("%value%", deathFrom);
                }
                else descTask = descTask.Replace("%value%", maxValue.ToString());
            }
            return descTask;
        }

        public void GiveAwardForTask()
        {
            bool bGotAll = IsCompletedAllTasks();
            if (!bGotAll) return;
            // GetInt gives 0 for a missing key, so a freshly dealt set counts as not yet rewarded.
            int isGotAward = PlayerPrefs.GetInt("RoundTasks_GaveAward");
            if (isGotAward == 1) return;
            PlayerPrefs.SetInt("RoundTasks_GaveAward", 1);

            var playerRank = _player.Ranks.GetRank();
            // At the top rank a rank step is replaced by 100 added through AddPlayerDNA.
            if (playerRank == RanksAndPerksManager.MAX_COUNT_RANKS-1) _player.PlayerData.AddPlayerDNA(100);
            else 
            {
            _player.Ranks.AddStep(1);
            }
        }
    }
}
