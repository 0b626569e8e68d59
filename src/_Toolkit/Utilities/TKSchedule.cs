/*
 * Holds an ordered list of actions, each paired with a delay measured from the previous action;
 * TKScheduler reads both internal lists and advances IndexPointer as it runs them.
 */
using System;
using System.Collections.Generic;

namespace _Toolkit.Utilities
{
    public class TKSchedule
    {
        public int TaskCount { get { return _actionList.Count; } }

        internal List<float> StartTimes { get { return _startTimes; } }
        internal List<Action> ActionList { get { return _actionList; } }
        internal int IndexPointer;

        internal bool HasTasksRemaining => IndexPointer < _actionList.Count;

        private List<Action> _actionList;
        private List<float> _startTimes;

        public TKSchedule()
        {
            _actionList = new List<Action>();
            _startTimes = new List<float>();
        }

        ~TKSchedule()
        {
            _actionList.Clear();
            _actionList = null;

            _startTimes.Clear();
            _startTimes = null;
        }

        /// <summary>
        /// Delays are relative: adding 1 then 2 runs the actions about 1 s and 3 s after the start.
        /// </summary>
        public void AddToSchedule(float delaySinceLastAction, Action action)
        {
            _startTimes.Add(delaySinceLastAction);
            _actionList.Add(action);
        }
    }
}
