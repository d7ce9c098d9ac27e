// Stand-in for MonsterLove StateMachine (MonsterLove.StateMachine): StateMachine<T>, which calls a component's <State>_Enter and <State>_Exit methods by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    /// <summary>
    /// A state machine over the enum T for one component. ChangeState(newState) calls the
    /// component's method named "&lt;Old&gt;_Exit", then "&lt;New&gt;_Enter" (any access level,
    /// no parameters), for those that exist. Changing to the current state does nothing.
    /// </summary>
    public class StateMachine<T> where T : struct, Enum
    {
        private readonly MonoBehaviour component;
        private bool hasState;
        private T state;

        private StateMachine(MonoBehaviour component)
        {
            this.component = component;
        }

        /// <summary>
        /// The current state (default(T) before the first ChangeState).
        /// </summary>
        public T State
        {
            get { return state; }
        }

        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            return new StateMachine<T>(component);
        }

        public void ChangeState(T newState)
        {
            if (hasState && EqualityComparer<T>.Default.Equals(state, newState))
            {
                return;
            }

            if (hasState)
            {
                Call(state + "_Exit");
            }

            hasState = true;
            state = newState;
            Call(newState + "_Enter");
        }

        private void Call(string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                method.CreateDelegate<Action>(component)();
            }
        }
    }
}
