// Stand-in for Unity's ResourceManagement operation handles; every operation has finished when its handle is returned.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal class AsyncOperation<T>
    {
        internal T m_result;
        internal bool m_bReleased;
    }

    public struct AsyncOperationHandle<T>
    {
        internal AsyncOperation<T> m_operation;

        /// <summary>
        /// An invalid or released handle gives its default or stored result here, unlike
        /// Addressables, which throws.
        /// </summary>
        public T Result => m_operation == null ? default : m_operation.m_result;

        public event Action<AsyncOperationHandle<T>> Completed
        {
            add => value?.Invoke(this);
            remove { }
        }

        public bool IsValid()
        {
            return m_operation != null && !m_operation.m_bReleased;
        }

        public T WaitForCompletion()
        {
            return Result;
        }
    }
}
