/*
 * Holds two helpers. StringBuffer is a char array that grows as characters are appended and can
 * turn a range into a string. ThreadSafeStore caches the result of a creator function per key. Get
 * reads the dictionary without a lock and calls AddValue only on a miss. When a dictionary already
 * exists, AddValue copies it under a lock, adds the new entry to the copy and swaps the copy in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal sealed class StringBuffer
    {
        /// <summary>
        /// Shared empty array, so a new or cleared buffer allocates nothing until the first Append.
        /// </summary>
        private static readonly char[] _emptyBuffer = new char[0];

        private char[] _buffer;
        private int _position;

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public StringBuffer()
        {
            _buffer = _emptyBuffer;
        }

        public StringBuffer(int initalSize)
        {
            _buffer = new char[initalSize];
        }

        public void Append(char value)
        {
            // test if the buffer array is large enough to take the value
            if (_position == _buffer.Length)
                EnsureSize(1);

            // set value and increment poll
            _buffer[_position++] = value;
        }

        public void Clear()
        {
            _buffer = _emptyBuffer;
            // The array is dropped rather than kept, so the next Append grows again from empty.
            _position = 0;
        }

        private void EnsureSize(int appendLength)
        {
            // Capacity becomes double the needed length. Traced from empty with single appends: 0
            // becomes 2, then at position 2 it becomes 6, then at position 6 it becomes 14.
            char[] newBuffer = new char[(_position + appendLength) * 2];

            Array.Copy(_buffer, newBuffer, _position);

            _buffer = newBuffer;
        }

        public override string ToString()
        {
            return ToString(0, _position);
        }

        public string ToString(int start, int length)
        {
            // Reads directly from the array, so start and length are not checked against Position.
            return new string(_buffer, start, length);
        }

        public char[] GetInternalBuffer()
        {
            // Returns the live array, which can be longer than Position and is replaced whenever
            // the buffer grows or is cleared.
            return _buffer;
        }
    }
}

namespace Newtonsoft.Json.Utilities
{
    internal sealed class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
                return AddValue(key);

            TValue value;
            if (!_store.TryGetValue(key, out value))
                return AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads that miss the same key can both
            // call it. The check below makes both return the value that was stored first.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue checkValue;
                    if (_store.TryGetValue(key, out checkValue))
                        return checkValue;

                    // Adding to a copy and swapping it in means the dictionary that readers
                    // already hold is not changed here.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;

                    _store = newStore;
                }

                return value;
            }
        }
    }
}
