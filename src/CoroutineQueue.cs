/*
 * Runs coroutines one after another on a host MonoBehaviour, which Create supplies. Queue starts a
 * routine at once when nothing is running; otherwise it appends the routine to a linked list. Each
 * routine is wrapped in RunInOrder, which waits for the routine to end. It then starts the first
 * list entry or, when the list is empty, clears current. The shared current field is the only
 * running flag that IsRunning reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    /// <summary>
    /// コルーチンを順番に読んでくれるクラス
    /// </summary>
    public class CoroutineQueue {    

        private MonoBehaviour Behavior;        
        /// <summary>
        /// Set whenever a routine is started and cleared only by RunInOrder once the list is empty.
        /// </summary>
        private Coroutine current;
        private LinkedList<IEnumerator> listCoroutine = new LinkedList<IEnumerator>();

        protected CoroutineQueue()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="behaviour"></param>
        /// <returns></returns>
        static public CoroutineQueue Create(MonoBehaviour behaviour)
        {
            return new CoroutineQueue{ Behavior = behaviour};
        }
        
        /// <summary>
        /// 実行待ち判定つきのコルーチン実行
        /// </summary>
        /// <param name="routine"></param>
        public void Queue(IEnumerator routine)
        {
            if(!IsRunning())
            {
                // Wrapping the routine in RunInOrder is what makes the next queued entry start
                // after it ends.
                StartCroutine(RunInOrder(routine));
            }else{
                // 実行中の場合は、終わったら実行
                listCoroutine.AddLast(RunInOrder(routine));
            }
        }

        private Coroutine StartCroutine(IEnumerator routine)
        {
            current = Behavior.StartCoroutine(routine);
            return current;
        }
        
        /// <summary>
        /// 実行判定
        /// </summary>
        /// <returns></returns>
        public bool IsRunning()
        {
            if(current != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 裏の待ち行列数
        /// </summary>
        /// <returns></returns>
        public int GetQueueCount()
        {
            return listCoroutine.Count;
        }

        /// <summary>
        /// 待ち行列を消す
        /// </summary>
        public void Clear()
        {
            // Only pending entries are dropped; the routine already running keeps going, finds the
            // list empty when it ends, and clears current.
            listCoroutine.Clear();
        }

        /// <summary>
        /// 順番読み用関数。終わったらcurrent==nullにして、リスト頭からキューを実行する
        /// </summary>
        /// <param name="routine"></param>
        /// <returns></returns>
        protected IEnumerator RunInOrder(IEnumerator routine)
        {
            // Yielding an IEnumerator from a Unity coroutine runs it as a nested coroutine, and
            // execution resumes here only after it finishes.
            yield return routine;

            if(listCoroutine.Count == 0)
            {
                current  = null;
            }else{
                // Queued entries are already RunInOrder wrappers, so starting one continues the
                // chain: with A running and B and C queued, A starts B, then B starts C.
                var c = listCoroutine.First;
                listCoroutine.RemoveFirst();
                StartCroutine(c.Value);
            }
        }
    
    }
