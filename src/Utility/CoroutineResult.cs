/*
 * Carries a coroutine's outcome (result value, error code, exception and a chain of error causes)
 * so a caller can read it after the coroutine yields. Set, Reset and Clone write only the value,
 * error and exception fields, leaving ErrorCause as it was. GetFullError walks the ErrorCause
 * chain through ChildCause to build one readable message.
 */
using UnityEngine;
using System;
using System.Text;

namespace  Utility
{
	public class CoroutineResult<T>
	{
		/// <summary>
		/// 結果値
		/// </summary>
		T mValue;
		public T Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

        /// <summary>
        /// 例外
        /// </summary>
        Exception mExcption;
        public Exception Exception
        {
            get { return mExcption; }
            set { mExcption = value; }
        }
		/// <summary>
        /// エラー
        /// </summary>
		CoroutineError mError;
        public CoroutineError Error
		{
			get { return mError; }
			set { mError = value; }
		}

        /// <summary>
        /// エラー原因
        /// </summary>
        ErrorCause mErrorCause;
        public ErrorCause ErrorCause
        {
            get { return mErrorCause; }
            set { mErrorCause = value; }
        }

		// セット
		public void Set( T value, CoroutineError error = CoroutineError.None, Exception e = null )
		{
			// Omitted arguments reset the error to None and the exception to null, so a call with
			// only a value clears earlier failures.
			mValue = value;
			mError = error;
			mExcption = e;
		}

		// 初期化
		public void Reset()
		{
			mValue = default(T) ;
			mError = CoroutineError.None;
			mExcption = null;
		}

		// 複製
		public void Clone( CoroutineResult<T> other )
		{
			// Throws if other is null, because its fields are read directly.
			mValue = other.mValue ;
			mError = other.mError ;
			mExcption = other.mExcption ;
        }

        /// <summary>
        /// エラーを含むフルのエラー文字列を取得する
        /// </summary>
        public string GetFullError()
        {
            StringBuilder builder = new StringBuilder();

            bool first = true;
            ErrorCause cause = mErrorCause;



            // Each cause adds a line. For example, cause A with child B gives "A : msgA\nB :
            // msgB". A null ErrorCause yields an empty string.
            while( cause != null )
            {
                // 1回目じゃなかったら改行
                if( !first )  builder.Append("\n");

                builder.Append( cause.CoroutineName + " : " + cause.Error.GetMessage() );

                // 次へ
                cause = cause.ChildCause;
                first = false;
            }

            return builder.ToString();
        }
	}
}
