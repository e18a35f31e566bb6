/*
 * Keeps released objects of type T in a list used as a stack for reuse, creating new ones through
 * a caller-supplied delegate when it is empty. Obtain takes the most recently freed object. Free
 * resets an object and stores it while fewer than Max are held, and otherwise hands it to the
 * dispose delegate. Clear disposes and drops every stored object. Objects that have been handed
 * out are not tracked, so Size counts only stored ones.
 */
using System.Collections.Generic;

namespace Utility
{
    public class Pool<T>
    {
        private int mMax;
        private List<T> mFreeObjects;

        #region new, reset, dispose instance functions
        public delegate T CreateNewInstance();
        public delegate void ResetInstance(T obj);
        public delegate void DisposeInstance(T obj);

        CreateNewInstance mCreateNewFunction;
        ResetInstance mResetFunction;
        DisposeInstance mDisposeFunction;
        #endregion

        private bool mIsPooledObject;

        #region property
        // Maximum Instance count
        public int Max { get { return mMax; } }

        // Current Instance stored count
        public int Size { get { return mFreeObjects.Count; } }
        #endregion

        #region default capacity and max
        /// <summary>
        /// DefaultCapacity only sizes the backing list up front; DefaultMax leaves the stored count
        /// effectively unbounded.
        /// </summary>
        public static readonly int DefaultCapacity = 16;
        public static readonly int DefaultMax = int.MaxValue;
        #endregion

        public Pool(CreateNewInstance createFunc)
        {
            init(DefaultCapacity, DefaultMax, createFunc, null, null);
        }

        public Pool(CreateNewInstance createFunc, ResetInstance resetFunc, DisposeInstance disposeFunc)
        {
            init(DefaultCapacity, DefaultMax, createFunc, resetFunc, disposeFunc);
        }

        public Pool(int capacity, CreateNewInstance createFunc, ResetInstance restFunc, DisposeInstance disposeFunc)
        {
            init(capacity, DefaultMax, createFunc, restFunc, disposeFunc);
        }

        public Pool(int capacity, int max, CreateNewInstance createFunc, ResetInstance resetFunc, DisposeInstance disposeFunc)
        {
            init(capacity, max, createFunc, resetFunc, disposeFunc);
        }

        void init(int capacity, int max, CreateNewInstance createFunc, ResetInstance resetFunc, DisposeInstance disposeFunc)
        {
            mFreeObjects = new List<T>(capacity);
            mMax = max;
            mCreateNewFunction = createFunc;
            mResetFunction = resetFunc;
            mDisposeFunction = disposeFunc;

            // Checked once per T, so objects whose runtime type implements IPooledObject are not
            // reset when T itself does not.
            mIsPooledObject = typeof(IPooledObject).IsAssignableFrom(typeof(T));
        }

        public T Obtain()
        {
            var lastIndex = mFreeObjects.Count;
            // An empty pool creates a fresh instance on every call; reused objects were already
            // reset in Free, so nothing is reset here.
            if (lastIndex == 0)
            {
                return mCreateNewFunction();
            }
            else
            {
                // Taking from the end makes reuse last-in, first-out and avoids shifting the list.
                var obj = mFreeObjects[lastIndex - 1];
                mFreeObjects.RemoveAt(lastIndex - 1);
                return obj;
            }
        }

        public void Free(T obj)
        {
            int lastIndex = mFreeObjects.Count;
            // The cap limits stored objects, not objects ever created: with max 2 and three
            // objects freed in a row, the third goes to the dispose delegate, or is simply dropped
            // if none was given. Nothing checks for duplicates, so freeing the same object twice
            // stores it twice.
            if (lastIndex < mMax)
            {
                // IPooledObject.Reset runs before the reset delegate when both apply.
                if (mIsPooledObject)
                {
                    var pooledObj = obj as IPooledObject;
                    pooledObj.Reset();
                }

                if (mResetFunction != null)
                {
                    mResetFunction(obj);
                }

                mFreeObjects.Add(obj);
            }
            else
            {
                if (mDisposeFunction != null)
                {
                    mDisposeFunction(obj);
                }
            }
        }

        public void FreeAll(List<T> objects)
        {
            for (int i = 0, max = objects.Count; i < max; i++)
            {
                Free(objects[i]);
            }
        }

        public void FreeAll(T[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                Free(objects[i]);
            }
        }

        public void Clear()
        {
            if (mDisposeFunction != null)
            {
                // Only stored objects are disposed; objects handed out by Obtain are untouched,
                // and the pool can be used again after Clear.
                for (int i = 0, max = mFreeObjects.Count; i < max; i++)
                {
                    mDisposeFunction(mFreeObjects[i]);
                }
            }

            mFreeObjects.Clear();
        }
    }
}
