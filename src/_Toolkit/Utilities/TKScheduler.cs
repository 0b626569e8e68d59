/*
 * Runs TKSchedule objects as Unity coroutines on a single component instance, waiting each stored
 * delay before calling the matching action. StartSchedule creates that component on a new
 * GameObject when none exists. _StartSchedule then keeps the schedule in an active list, refusing
 * duplicates and empty schedules, until its coroutine finishes, resets the schedule's index and
 * removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _Toolkit.Utilities
{
    public class TKScheduler : MonoBehaviour
    {
        /// <summary>
        /// Static, so InitialiseScheduler creates the list only for the first instance that runs
        /// it; _StartSchedule also creates the list when it is null.
        /// </summary>
        private static bool _bInitialised;

        private List<TKSchedule> _activeSchedules;

        public static TKScheduler Instance;

        /// <summary>
        /// The first instance to wake claims Instance; later ones remove only their own component,
        /// leaving their GameObject in place.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
                Instance = this;

            if (Instance != null && Instance != this)
            {
                Destroy(this);
            }
        }

        private void Start()
        {
            InitialiseScheduler();
        }

        internal void InitialiseScheduler()
        {
            if (!_bInitialised)
            {
                _bInitialised = true;
                _activeSchedules = new List<TKSchedule>();
            }
        }

        public static void StartSchedule(TKSchedule schedule)
        {
            if (Instance == null)
            {
                Debug.LogError("No TKScheduler Exists! Creating One now....");
                var holder = new GameObject("_TKScheduler");
                Instance = holder.AddComponent<TKScheduler>();
                Instance.InitialiseScheduler();
            }

            Instance._StartSchedule(schedule);
        }

        internal void _StartSchedule(TKSchedule schedule)
        {
            if (_activeSchedules == null)
                _activeSchedules = new List<TKSchedule>();

            if (_activeSchedules.Contains(schedule))
            {
                Debug.LogError("The Schedular is already running the schedule, cannot run the same one twice simultaenously");
                return;
            }

            if (schedule.TaskCount == 0)
            {
                Debug.LogError("Cannot start a schedule with no tasks");
                return;
            }
            _activeSchedules.Add(schedule);

            StartCoroutine(RunSchedule(schedule));
        }

        private IEnumerator RunSchedule(TKSchedule sched)
        {
            while (sched.HasTasksRemaining)
            {
                int i = sched.IndexPointer;
                // Each wait starts only after the prior action has run, so the delays add up along
                // the schedule.
                yield return new WaitForSeconds(sched.StartTimes[i]);
                sched.ActionList[i]();
                sched.IndexPointer++;
            }

            sched.IndexPointer = 0;
            _activeSchedules.Remove(sched);
        }
    }
}
