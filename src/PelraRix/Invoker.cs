/*
 * Runs callbacks from a per-frame polling list: each entry pairs a condition with a callback, and
 * Update checks every pending entry and fires and drops it once its condition returns true.
 * InvokeEventWhile is the core registration path, and the two delay helpers wrap it with a
 * condition that compares elapsed time. Cancellation only marks entries with id -1; the next
 * Update removes them. Entries can also be grouped by an integer, so a whole group can be
 * cancelled at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelraRix;

namespace PelraRix {
    [XLua.LuaCallCSharp]
    public class Invoker : MonoSingletonAC<Invoker> {
        protected override void Construct() {
            DontDestroyOnLoad(gameObject);
        }

        protected override void Release() {
        }

        /// <summary>
        /// One pending entry; id is the handle returned to callers, and id -1 marks it as finished
        /// or cancelled.
        /// </summary>
        class InvokEvent {
            public int id;
            public int groupId;
            public Action callback;
            public Func<bool> cond;
        }

        List<InvokEvent> eventList = new List<InvokEvent>();
        /// <summary>
        /// Incremented before each use, so the first handle issued is 2.
        /// </summary>
        int eventID = 1;

        /// <summary>
        /// The index advances only when an entry stays, because RemoveAt shifts the next entry into
        /// slot i. Count is re-read each pass, so entries added by a callback are checked in this
        /// same frame.
        /// </summary>
        private void Update() {
            if ( eventList.Count > 0 ) {
                int i = 0;
                while ( i < eventList.Count ) {
                    try {
                        var e = eventList[i];
                        if ( e.id < 0 ) {
                            eventList.RemoveAt(i);
                            continue;
                        }

                        // A throw from cond or callback is caught below and removes the entry, so
                        // a failing entry never retries.
                        if ( e.cond() ) {
                            if ( e.callback != null ) {
                                e.callback();
                            }
                            // Marked before removal so a later cancel of this handle reports
                            // false.
                            e.id = -1;
                            eventList.RemoveAt(i);
                            continue;
                        }
                    } catch ( Exception e ) {
                        Debug.LogError(e.StackTrace);

                        eventList.RemoveAt(i);
                        continue;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// groupId is stored only for CancelInvokeEventByGroupId; the returned id is what
        /// CancelInvokeEvent takes.
        /// </summary>
        public int InvokeEventWhile(Action callback, Func<bool> cond, int groupId) {
            eventID++;
            InvokEvent evt = new InvokEvent();
            evt.id = eventID;
            evt.groupId = groupId;
            evt.callback = callback;
            evt.cond = cond;
            eventList.Add(evt);
            return eventID;
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="evtId"></param>
        public bool CancelInvokeEvent(int evtId ) {
            bool success = false;
            for ( int i = 0; i < eventList.Count; i++ ) {
                if ( eventList[i].id == evtId ) {
                    if ( eventList[i].id > 0 ) {
                        success = true;
                    }
                    eventList[i].id = -1;
                }
            }
            
            return success;
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="groupId"></param>
        public bool CancelInvokeEventByGroupId(int groupId) {
            bool success = false;
            for ( int i = 0; i < eventList.Count; i++ ) {
                if ( eventList[i].groupId == groupId ) {
                    if ( eventList[i].id > 0 ) {
                        success = true;
                    }
                    eventList[i].id = -1;
                }
            }

            return success;
        }

        /// <summary>
        /// 真实时间延时状态
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="delayRealTime"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public int InvokeDelayRealTime(Action callback, float delayRealTime,  int groupId = 0) {
            var nowTime = Time.realtimeSinceStartup;
            var evtId = InvokeEventWhile(callback, () => {
                // Strict comparison: called at 10.0 with 1.5, it fires on the first Update with
                // real time past 11.5.
                return Time.realtimeSinceStartup - nowTime > delayRealTime;
            }, groupId);
            return evtId;
        }

        /// <summary>
        /// 受timeScale影响
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="delay"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public int InvokeDelay(Action callback,  float delay, int groupId = 0) {
            var nowTime = Time.time;
            var evtId = InvokeEventWhile(callback, () => {
                return Time.time - nowTime > delay;
            }, groupId);
            return evtId;
        }
    }
}
