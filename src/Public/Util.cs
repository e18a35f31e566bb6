/*
 * Wraps asynchronous callbacks as CustomYieldInstruction objects so a coroutine can yield until a
 * result arrives. Each constructor starts its request or dialog at once and registers itself as
 * the callback. Unity polls keepWaiting every frame, and the callback sets the flag that ends the
 * wait. The result properties only hold meaningful values after the yield returns.
 */
using UnityEngine;
using Obravo.UtilityLib.Permission;

namespace Public
{
    /// <summary>
    /// 请求是否允许安装未知应用的异步等待类
    /// </summary>
    public class WaitRequestInstallPermission : CustomYieldInstruction, IRequestInstallPermissionListener
    {
        /// <summary>
        /// Set by OnResult; keeps the coroutine suspended until then.
        /// </summary>
        private bool mIsDone;
        private bool mAllowInstall;

        public WaitRequestInstallPermission()
        {
            mIsDone = false;
            mAllowInstall = false;
            // The request starts in the constructor, so creating the object and yielding it is all
            // that is needed.
            PermissionUtils.RequestInstallPermission(this);
        }

        public bool AllowInstall
        {
            get { return mAllowInstall; }
        }

        public override bool keepWaiting
        {
            get { return !mIsDone; }
        }

        public void OnResult(bool allowInstall)
        {
            mIsDone = true;
            mAllowInstall = allowInstall;
        }
    }


    /// <summary>
    /// 请求运行时权限的异步等待类
    /// </summary>
    public class WaitRequestPermissions : CustomYieldInstruction, IRequestPermissionsListener
    {
        private bool mIsDone;
        /// <summary>
        /// Both arrays stay null until OnResult fills them; they come from the callback, not from
        /// the constructor argument.
        /// </summary>
        private string[] mPermissions;
        private RequestPermissionResult[] mResults;

        public WaitRequestPermissions(string[] permissions)
        {
            mIsDone = false;
            PermissionUtils.RequestPermission(permissions, this);
        }

        public string[] Permissions
        {
            get { return mPermissions; }
        }

        public RequestPermissionResult[] results
        {
            get { return mResults; }
        }

        public override bool keepWaiting
        {
            get { return !mIsDone; }
        }

        public void OnResult(string[] permissions, RequestPermissionResult[] results)
        {
            // Results are stored before mIsDone is set, so a coroutine that resumes once
            // keepWaiting is false finds them filled.
            mPermissions = permissions;
            mResults = results;
            mIsDone = true;
        }
    }

    /// <summary>
    /// 弹出对话框并等待用户点击的异步等待类
    /// </summary>
    public class WaitUIMsgBox : CustomYieldInstruction
    {
        private bool mIsFinished;
        private bool mIsOk;

        public WaitUIMsgBox(string message)
        {
            mIsFinished = false;
            mIsOk = false;

            // This overload passes a duration of 0; the third constructor passes a caller-given
            // duration.
            UIMsgBox.Show(message, HandleClickAccept, HandleClickCancel, MsgBoxType.MsgBoxType_Ok, 0);
        }

        public WaitUIMsgBox(string message, MsgBoxType type)
        {
            mIsFinished = false;
            mIsOk = false;

            UIMsgBox.Show(message, HandleClickAccept, HandleClickCancel, type, 0);
        }

        public WaitUIMsgBox(string message, MsgBoxType type, float duration)
        {
            mIsFinished = false;
            mIsOk = false;

            UIMsgBox.Show(message, HandleClickAccept, HandleClickCancel, type, duration);
        }

        public override bool keepWaiting
        {
            get
            {
                return !mIsFinished;
            }
        }


        public bool IsOk
        {
            get
            {
                return mIsOk;
            }
        }

        /// <summary>
        /// Both buttons end the wait; IsOk tells accept from cancel.
        /// </summary>
        private void HandleClickAccept(GameObject go)
        {
            mIsFinished = true;
            mIsOk = true;
        }


        private void HandleClickCancel(GameObject go)
        {
            mIsFinished = true;
            mIsOk = false;
        }
    }
}
