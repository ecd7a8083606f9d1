/*
 * Keeps string-keyed values with a lifetime in seconds of scaled game time. Set stores or
 * overwrites an entry and restarts its clock. IsActive reports whether that lifetime has run out.
 * Update calls GC once more than GC_INTERVAL seconds have passed since the last sweep, and GC
 * drops the expired entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using PelraRix;

namespace PelraRix {
    public class KVRepositoryLite : MonoSingletonAC<KVRepositoryLite> {
        protected override void Construct() {
            lastGCTime = Time.time;
        }

        protected override void Release() {
        }

        static float GC_INTERVAL = 5;

        class KVInfo {
            public object value;
            public float setTime;
            public float sustain;

            /// <summary>
            /// Negative sustain never expires. With sustain 3 set at 10, the entry is active while
            /// Time.time &lt; 13. A sustain of 0 is inactive at once.
            /// </summary>
            public bool IsActive {
                get {
                    if ( sustain < 0 ) {
                        return true;
                    }
                    if ( Time.time - setTime < sustain ) {
                        return true;
                    }
                    return false;
                }
            }
        }
        Dictionary<string, KVInfo> keyValueDic = new Dictionary<string, KVInfo>();
        float lastGCTime = 0;


        /// <summary>
        /// Reusing an existing entry resets setTime, so setting a key again extends its lifetime.
        /// </summary>
        public void Set(string key, object value, float sustain) {
            KVInfo info = null;
            keyValueDic.TryGetValue(key, out info);
            if ( info == null ) {
                info = new KVInfo();
                keyValueDic[key] = info;
            }
            info.value = value;
            info.setTime = Time.time;
            info.sustain = sustain;
        }

        public bool IsActive(string key) {
            KVInfo info = null;
            if ( keyValueDic.TryGetValue(key, out info) && info != null ) {
                return info.IsActive;
            }

            return false;
        }

        /// <summary>
        /// Returns the value even after it has expired, until GC removes the key; callers can check
        /// IsActive first.
        /// </summary>
        public object GetValue(string key) {
            KVInfo info = null;
            if ( keyValueDic.TryGetValue(key, out info) && info != null ) {
                return info.value;
            }
            return null;
        }  
        
        public void GC() {
            // Keys are gathered first because removing from the dictionary during foreach would
            // throw.
            List<string> loseKeys = new List<string>();
            foreach ( var kv in keyValueDic ) {
                if ( kv.Value.IsActive == false ) {
                    loseKeys.Add(kv.Key);
                }
            }

            for ( int i = 0; i < loseKeys.Count; i ++ ) {
                keyValueDic.Remove(loseKeys[i]);
            }

            lastGCTime = Time.time;
        }

        private void Update() {
            if ( Time.time - lastGCTime > GC_INTERVAL ) {
                GC();
            }
        }
    }
}
