/*
 * Runs countdown timers from one MonoBehaviour. Timer counts down with scaled frame time in
 * Update, UnScaleTimer with unscaled frame time in Update, and FixedUpdateTimer with
 * Time.fixedDeltaTime in FixedUpdate. Each timer's Start copies its loop count and interval into
 * the current fields, sets isRunning and registers itself in a static list. An active TimerManager
 * must be in the scene for anything to tick. On each expiry the callback runs and the loop count
 * drops; at zero, the finish callback runs and the timer leaves its list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 定时器管理组件
/// </summary>
public class TimerManager : MonoBehaviour {
      #region attribute and function
      /// <summary>
      /// Static lists shared by all instances; timers register through the static Add methods, so a
      /// timer can be queued before any TimerManager exists.
      /// </summary>
      private static  List<Timer> m_timerList = new List<Timer>();      

      //新建独立定时器 不受任何影响
      private static List<FixedUpdateTimer> m_fixedUpdateTimer = new List<FixedUpdateTimer>();

      //新建独立定时器 不受timeScale影响
      private static List<UnScaleTimer> m_unscaleTimer = new List<UnScaleTimer>();

      void Update() {
            // Callbacks run while the lock is held, and C# locks are reentrant, so a callback on
            // this thread can still call AddTimer; the loop rereads Count each pass, so a newly
            // added timer is reached in the same frame.
            lock (m_timerList) {
                  for (int i = 0; i < m_timerList.Count; ++i) {
                        // Paused timers keep their place and their remaining time, since nothing
                        // is subtracted.
                        if (m_timerList[i].isPausing) {
                              continue;
                        }

                        if (m_timerList[i].isRunning) {
                              m_timerList[i].m_curTime -= Time.deltaTime;
                              // Example: interval 1 and loopCount 3 fire the callback once a
                              // second while m_curLoopCount goes 3, 2, 1, 0; on the third firing
                              // the finish callback runs and the timer is removed. A loopCount of
                              // 0 or less still fires once.
                              if (m_timerList[i].m_curTime <= 0) {
                                    if (m_timerList[i].m_callbackAction != null) {
                                          m_timerList[i].m_callbackAction();
                                    }
                                    m_timerList[i].m_curLoopCount--;
                                    if (m_timerList[i].m_curLoopCount <= 0) {
                                          m_timerList[i].isRunning = false;
                                          if (m_timerList[i].m_finishCallBackAction != null) {
                                                m_timerList[i].m_finishCallBackAction();
                                          }
                                          // Stepping i back after RemoveAt keeps the loop on the
                                          // element that slid into this slot.
                                          m_timerList.RemoveAt(i);
                                          --i;
                                    } else {
                                          // Reset to the full interval, so time past zero in this
                                          // frame is dropped and a timer fires at most once per
                                          // frame.
                                          m_timerList[i].m_curTime = m_timerList[i].m_interval;
                                    }
                              }
                        }
                        else {
                              // A timer whose isRunning is false, from Stop, ResetTimer or its
                              // last firing, is dropped here without the finish callback; Start
                              // re-adds it.
                              m_timerList.RemoveAt(i);
                              --i;
                        }
                  }
            }

            lock (m_unscaleTimer) {
                  for (int i = 0; i < m_unscaleTimer.Count; ++i) {
                        if (m_unscaleTimer[i].isPausing) {
                              continue;
                        }

                        if (m_unscaleTimer[i].isRunning) {
                              // Unscaled time, so these timers keep running while Time.timeScale
                              // is 0.
                              m_unscaleTimer[i].m_curTime -= Time.unscaledDeltaTime;
                              // Same expiry, loop and removal handling as the scaled list above.
                              if (m_unscaleTimer[i].m_curTime <= 0) {
                                    if (m_unscaleTimer[i].m_callbackAction != null) {
                                          m_unscaleTimer[i].m_callbackAction();
                                    }
                                    m_unscaleTimer[i].m_curLoopCount--;
                                    if (m_unscaleTimer[i].m_curLoopCount <= 0) {
                                          m_unscaleTimer[i].isRunning = false;
                                          if (m_unscaleTimer[i].m_finishCallBackAction != null) {
                                                m_unscaleTimer[i].m_finishCallBackAction();
                                          }
                                          m_unscaleTimer.RemoveAt(i);
                                          --i;
                                    } else {
                                          m_unscaleTimer[i].m_curTime = m_unscaleTimer[i].m_interval;
                                    }
                              }
                        }
                        else {
                              m_unscaleTimer.RemoveAt(i);
                              --i;
                        }
                  }
            }
      }

      void FixedUpdate() {
            lock (m_fixedUpdateTimer) {
            for (int i = 0; i < m_fixedUpdateTimer.Count; ++i) {
                  if (m_fixedUpdateTimer[i].isPausing) {
                        continue;
                  }

                  if (m_fixedUpdateTimer[i].isRunning) {
                        // Counts down one fixed step per physics step, so the total follows the
                        // number of FixedUpdate calls rather than frames.
                        m_fixedUpdateTimer[i].m_curTime -= Time.fixedDeltaTime;
                        if (m_fixedUpdateTimer[i].m_curTime <= 0) {
                              if (m_fixedUpdateTimer[i].m_callbackAction != null) {
                                    m_fixedUpdateTimer[i].m_callbackAction();
                                }
                                m_fixedUpdateTimer[i].m_curLoopCount--;
                                if (m_fixedUpdateTimer[i].m_curLoopCount <= 0) {
                                      m_fixedUpdateTimer[i].isRunning = false;
                                    if(m_fixedUpdateTimer[i].m_finishCallBackAction != null) {
                                          m_fixedUpdateTimer[i].m_finishCallBackAction();
                                    }
                                    m_fixedUpdateTimer.RemoveAt(i);
                                    --i;
                                }
                                else {
                                    m_fixedUpdateTimer[i].m_curTime = m_fixedUpdateTimer[i].m_interval;
                                }
                        }
                  }
                  else {
                        m_fixedUpdateTimer.RemoveAt(i);
                        --i;
                  }
            }
            }
      }

      public static void AddTimer(Timer timer) {
            lock (m_timerList) {
                  // Because of this check, starting an already queued timer only resets its
                  // counters; it is never ticked twice per frame.
                  if (!m_timerList.Contains(timer)) {
                        m_timerList.Add(timer);
                  }
            }
      }

      /// <summary>
      /// Removes the timer at once, without the finish callback; none of the timer classes here
      /// call this themselves.
      /// </summary>
      public static void RemoveTimer(Timer timer)
      {
            lock (m_timerList)
            { 
                  if (m_timerList.Contains(timer))
                  {
                        m_timerList.Remove(timer);
                  }
            }

      }

      /// <summary>
      /// Same duplicate check as AddTimer, on the unscaled list.
      /// </summary>
      public static void AddUnScaleTimer(UnScaleTimer timer) {
            lock (m_unscaleTimer) {
            if (!m_unscaleTimer.Contains(timer)) {
                        m_unscaleTimer.Add(timer);
                  }
            }
      }

      public static void RemoveUnScaleTimer(UnScaleTimer timer) {
            lock (m_unscaleTimer) {
            if (m_unscaleTimer.Contains(timer)) {
                        m_unscaleTimer.Remove(timer);
                  }
            }
      }

      /// <summary>
      /// Same duplicate check as AddTimer, on the physics list.
      /// </summary>
      public static void AddFixedUpdateTimer(FixedUpdateTimer timer) {
            lock (m_fixedUpdateTimer) {
            if (!m_fixedUpdateTimer.Contains(timer)) {
                        m_fixedUpdateTimer.Add(timer);
                  }
            }
      }

      public static void RemoveFixedUpdateTimer(FixedUpdateTimer timer) {
            lock (m_fixedUpdateTimer) {
            if (m_fixedUpdateTimer.Contains(timer)) {
                        m_fixedUpdateTimer.Remove(timer);
                  }
            }
      }
      #endregion
}


/// <summary>
/// 定时器
/// </summary>
public class Timer {
      /// <summary>
      /// Set by Start and cleared by Stop, ResetTimer or the final expiry; the manager drops any
      /// timer whose flag is false and is not paused.
      /// </summary>
      public bool isRunning;
      public bool isPausing;

      public Action m_callbackAction;
      public Action m_finishCallBackAction;
      /// <summary>
      /// m_curLoopCount counts firings left in the current run, m_loopCount is what Start copies
      /// from, and the private loopCount keeps the constructor value so ResetTimer can restore
      /// m_loopCount.
      /// </summary>
      public int m_curLoopCount;
      public int m_loopCount;
      private int loopCount;

      public float m_interval;
      public float m_curTime;

      /// <summary>
      /// Constructing neither starts nor registers the timer; interval is in seconds of scaled time
      /// and takes effect on Start.
      /// </summary>
      public Timer(float interval, int loopCount, Action callback,Action finishCallbackFunc = null) {
            m_interval = interval;
            m_loopCount = loopCount;
            this.loopCount = loopCount;
            m_callbackAction = callback;
            m_finishCallBackAction = finishCallbackFunc;
            isRunning = false;
      }

      /// <summary>
      /// Restores m_curTime and m_loopCount but not m_curLoopCount, and clears isRunning, so the
      /// manager drops the timer on its next Update until Start is called again.
      /// </summary>
      public void ResetTimer() {
            m_curTime = m_interval;
            m_loopCount = loopCount;
            isRunning = false;
            isPausing = false;
      }

      /// <summary>
      /// Restarts from the full interval and loop count even if the timer is already running.
      /// </summary>
      public void Start() {
            m_curLoopCount = m_loopCount;
            m_curTime = m_interval;
            isRunning = true;
            TimerManager.AddTimer(this);
      }

      /// <summary>
      /// Takes effect at the next Update without the finish callback; a paused timer stays in the
      /// list until resumed, because paused entries are skipped before isRunning is checked.
      /// </summary>
      public void Stop() {
            isRunning = false;
      }

      /// <summary>
      /// Freezes m_curTime where it is, and Resume continues from that remaining time.
      /// </summary>
      public void Pause() {
            isPausing = true;
      }

      public void Resume() {
            isPausing = false;
      }
}

/// <summary>
/// 物理定时器
/// </summary>
public class FixedUpdateTimer {
      public bool isRunning;
      public bool isPausing;

      public Action m_callbackAction;
      public Action m_finishCallBackAction;
      public int m_curLoopCount;
      public int m_loopCount;
      private int loopCount;

      public float m_interval;
      public float m_curTime;

      /// <summary>
      /// Same fields and Start, Stop, Pause and Resume as Timer, without ResetTimer; Start
      /// registers with the list ticked in FixedUpdate.
      /// </summary>
      public FixedUpdateTimer(float interval, int loopCount, Action callback,Action finishCallbackFunc = null) {
            m_interval = interval;
            m_loopCount = loopCount;
            this.loopCount = loopCount;
            m_callbackAction = callback;
            m_finishCallBackAction = finishCallbackFunc;
            isRunning = false;
      }

      public void Start() {
            m_curLoopCount = m_loopCount;
            m_curTime = m_interval;
            isRunning = true;
            TimerManager.AddFixedUpdateTimer(this);
      }

      public void Stop() {
            isRunning = false;
      }

      public void Pause() {
            isPausing = true;
      }

      public void Resume() {
            isPausing = false;
      }
}

/// <summary>
/// 独立定时器
/// </summary>
public class UnScaleTimer {
      public bool isRunning;
      public bool isPausing;

      public Action m_callbackAction;
      public Action m_finishCallBackAction;
      public int m_curLoopCount;
      public int m_loopCount;
      private int loopCount;

      public float m_interval;
      public float m_curTime;

      /// <summary>
      /// Same fields and Start, Stop, Pause and Resume as Timer, without ResetTimer; Start
      /// registers with the unscaled list ticked in Update.
      /// </summary>
      public UnScaleTimer(float interval, int loopCount, Action callback,Action finishCallbackFunc = null) {
            m_interval = interval;
            m_loopCount = loopCount;
            this.loopCount = loopCount;
            m_callbackAction = callback;
            m_finishCallBackAction = finishCallbackFunc;
            isRunning = false;
      }

      public void Start() {
            m_curLoopCount = m_loopCount;
            m_curTime = m_interval;
            isRunning = true;
            TimerManager.AddUnScaleTimer(this);
      }

      public void Stop() {
            isRunning = false;
      }

      public void Pause() {
            isPausing = true;
      }

      public void Resume() {
            isPausing = false;
      }
}
