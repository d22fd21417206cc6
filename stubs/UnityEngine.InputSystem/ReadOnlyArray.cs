// Stand-in for Unity's Input System: ReadOnlyArray<T>, a read-only view of an array.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<T> : IReadOnlyList<T>
    {
        private readonly T[] array;

        /// <summary>
        /// Only a whole array can be wrapped here; Unity's version also takes an offset and a
        /// length.
        /// </summary>
        public ReadOnlyArray(T[] array)
        {
            this.array = array;
        }

        public int Count
        {
            get { return array == null ? 0 : array.Length; }
        }

        public T this[int index]
        {
            get { return array[index]; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return array[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
