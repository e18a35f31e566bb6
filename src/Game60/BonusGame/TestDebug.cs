/*
 * Static logging helpers: Log, LogWarning and LogError forward to the Unity console when bPrintLog
 * is set and append a timestamped line to a text file when bWriteLog is set, while GetText formats
 * arrays as braced, comma-separated lists for log messages.
 */
using UnityEngine;
using System;
using System.IO;

namespace Game60.BonusGame
{
    public class TestDebug
    {
        public static long 收到封包的時間;
        static bool bPrintLog = false;
        static bool bWriteLog = false;

        /// <summary>
        /// Appended to Application.dataPath, so it points one folder above the data folder.
        /// </summary>
        static string sLogPath = @"\..\PrintLog.txt";

        public static void Log(string _sLog)
        {
            if (bPrintLog)
            {
                Debug.Log(_sLog);
            }

            WriteLog(_sLog);
        }

        public static void LogWarning(string _sLog)
        {
            if (bPrintLog)
            {
                Debug.LogWarning(_sLog);
            }

            WriteLog(_sLog);
        }

        public static void LogError(string _sLog)
        {
            if (bPrintLog)
            {
                Debug.LogError(_sLog);
            }

            WriteLog(_sLog);
        }

        static void WriteLog(string _sLog)
        {
            if (bWriteLog)
            {
                WriteFile(Application.dataPath + sLogPath, _sLog, true);
            }
        }

        /// <summary>
        /// 寫檔
        /// </summary>
        /// <param name="_sPath">檔案名稱</param>
        /// <param name="_sLog">寫入什麼卡卡</param>
        /// <param name="_bHasDate">要不要附加時間</param>
        public static void WriteFile(string _sPath, string _sLog, bool _bHasDate = true)
        {
            // The file is opened in append mode and closed again on every call, so each log line
            // costs a full open, write and close.
            StreamWriter file = new StreamWriter(_sPath, append: true);
            if (_bHasDate)
            {
                // The timestamp uses the default string form of DateTime.Now in the current
                // culture.
                file.WriteLine("[" + DateTime.Now.ToString() + "] " + _sLog);
            }
            else
            {
                file.WriteLine(_sLog);
            }
            file.Flush();
            file.Close();
        }

        public static string GetText(byte[] data)
        {
            string output = "{";
            for(int i = 0; i < data.Length; i++)
            {
                // For the bytes 1, 2 and 3 this builds "{1, 2, 3}"; an empty array gives "{}".
                output += data[i];
                if(i < data.Length - 1)
                    output += ", ";
            }
            output += "}";

            return output;
        }
        public static string GetText<T>(T[] data)
        {
            string output = "{";
            for (int i = 0; i < data.Length; i++)
            {
                // Each element is converted by string concatenation through its ToString, so null
                // entries add nothing.
                output += data[i];
                if (i < data.Length - 1)
                    output += ", ";
            }
            output += "}";

            return output;
        }
    }
}
