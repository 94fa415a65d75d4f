// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of the game's scripts. Its messages (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy, ...) are called by name through reflection at any access level;
// coroutines and Invoke run from PlayerLoop.RunFrame and may be started from any thread.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void ResetEngineState(GameObject newOwner)
        {
            base.ResetEngineState(newOwner);
            started = false;
        }

        internal override void OnAwake()
        {
            PlayerLoop.Register(this);
            PlayerLoop.SendMessage(this, "Awake");
        }

        internal override void OnEnabling()
        {
            PlayerLoop.SendMessage(this, "OnEnable");
        }

        internal override void OnDisabling()
        {
            PlayerLoop.SendMessage(this, "OnDisable");
        }

        internal override void OnDestroying()
        {
            base.OnDestroying();
            StopAllCoroutines();
            PlayerLoop.CancelInvokes(this, null);
            if (awoken)
            {
                PlayerLoop.SendMessage(this, "OnDestroy");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            // As in Unity, only a coroutine started by its name can be stopped by its name.
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        /// <summary>
        /// Unity also has StartCoroutine(string, object), which passes one argument to the method;
        /// only this form exists here.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            if (!PlayerLoop.IsMainThread)
            {
                var pending = new Coroutine(this, methodName);
                PlayerLoop.Post(() => PlayerLoop.BeginCoroutine(pending, PlayerLoop.SendMessage(this, methodName) as IEnumerator));
                return pending;
            }
            var routine = PlayerLoop.SendMessage(this, methodName) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.StopCoroutines(this, c => c.MethodName == methodName));
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.StopCoroutines(this, c => ReferenceEquals(c, routine)));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.StopCoroutines(this, c => c.Runs(routine)));
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.StopCoroutines(this, c => true));
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.AddInvoke(this, methodName, time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.AddInvoke(this, methodName, time, Math.Max(0f, repeatRate)));
        }

        public void CancelInvoke()
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.CancelInvokes(this, null));
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.OnMainThread(() => PlayerLoop.CancelInvokes(this, methodName));
        }

        /// <summary>
        /// Unity also has IsInvoking() with no name, true for any pending invoke; it is absent
        /// here.
        /// </summary>
        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
