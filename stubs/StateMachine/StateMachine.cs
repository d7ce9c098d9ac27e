// Stand-in for MonsterLove StateMachine (MonsterLove.StateMachine): StateMachine<T>, which calls a component's <State>_Enter and <State>_Exit methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    /// <summary>
    /// A state machine over the enum T for one component. ChangeState(newState) calls the
    /// component's method named "&lt;Old&gt;_Exit", then "&lt;New&gt;_Enter" (any access level,
    /// no parameters), for those that exist. A method returning IEnumerator is run as a coroutine
    /// of the component. Changing to the current state does nothing.
    /// </summary>
    public class StateMachine<T> where T : struct, Enum
    {
        private sealed class StateMethods
        {
            internal MethodInfo Enter;
            internal MethodInfo Exit;
        }

        private readonly MonoBehaviour component;
        private readonly Dictionary<T, StateMethods> lookup = new Dictionary<T, StateMethods>();
        private bool hasState;
        private T state;
        private T lastState;

        private StateMachine(MonoBehaviour component)
        {
            this.component = component;

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (T value in Enum.GetValues<T>())
            {
                string stateName = value.ToString();
                lookup[value] = new StateMethods
                {
                    Enter = FindMethod(component.GetType(), stateName + "_Enter", flags),
                    Exit = FindMethod(component.GetType(), stateName + "_Exit", flags)
                };
            }
        }

        /// <summary>
        /// The current state (default(T) before the first ChangeState).
        /// </summary>
        public T State
        {
            get { return state; }
        }

        /// <summary>
        /// The state before the last change (default(T) before the second ChangeState).
        /// </summary>
        public T LastState
        {
            get { return lastState; }
        }

        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            if (ReferenceEquals(component, null))
            {
                throw new ArgumentNullException(nameof(component));
            }
            return new StateMachine<T>(component);
        }

        public void ChangeState(T newState)
        {
            if (!lookup.ContainsKey(newState))
            {
                throw new ArgumentException("No state " + newState + " in " + typeof(T).Name);
            }
            if (hasState && EqualityComparer<T>.Default.Equals(state, newState))
            {
                return;
            }

            if (hasState)
            {
                Call(lookup[state].Exit);
                lastState = state;
            }

            hasState = true;
            state = newState;
            Call(lookup[newState].Enter);
        }

        private void Call(MethodInfo method)
        {
            if (method == null)
            {
                return;
            }

            object result;
            try
            {
                result = method.Invoke(component, null);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }

            if (result is IEnumerator routine)
            {
                component.StartCoroutine(routine);
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, BindingFlags flags)
        {
            for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                MethodInfo method = current.GetMethod(methodName, flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
