/*
 * Debug menu page that records log messages in a list capped at 100 entries and keeps per-severity
 * counts beside it. Initialize subscribes LogCallback to DebugMenu.LogCallback. Each message is
 * stamped with the local time, mapped to Info, Warning or Error, and appended, and the oldest
 * entry is dropped once the cap is passed. DrawContents shows the counts above a list of buttons
 * with the newest first. Clicking one switches to a detail view of that entry until its close
 * button is pressed.
 */
namespace Syrobex
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    public class DebugMenuContents_Log : DebugMenuContents
    {
        public override string Name { get { return "Log"; } }

        /// <summary>
        /// Upper bound on stored entries. LogCallback removes the oldest entry when an addition
        /// pushes the count to 101.
        /// </summary>
        const int LOG_MAX = 100;


        class LogData
        {
            public MyLogType type;
            public string date;
            public string message;
            public string stackTrace;
        }

        /// <summary>
        /// Num is not a level but the number of levels; it sizes m_LogNum and bounds its loops.
        /// </summary>
        enum MyLogType
        {
            Info = 0,
            Warning = 1,
            Error = 2,

            Num
        }


        List<LogData> m_LogList = new List<LogData>();
        /// <summary>
        /// Count of stored entries per MyLogType, indexed by enum value. It is created in
        /// Initialize, so Initialize must run before any drawing or logging.
        /// </summary>
        int[] m_LogNum;
        /// <summary>
        /// When non-null, DrawContents shows this entry's details instead of the list.
        /// </summary>
        LogData m_SelectLogData = null;

        Vector2 m_ScrollPosLogList = Vector2.zero;
        Vector2 m_ScrollPosLogDetail = Vector2.zero;

        static readonly Color LOG_COLOR_INFO = new Color(1.0f, 1.0f, 1.0f);
        static readonly Color LOG_COLOR_WARNING = new Color(1.0f, 1.0f, 0.0f);
        static readonly Color LOG_COLOR_ERROR = new Color(1.0f, 0.0f, 0.0f);

        /// <summary>
        /// Unsubscribes from the static DebugMenu.LogCallback event when the object is finalized.
        /// </summary>
        ~DebugMenuContents_Log()
        {
            DebugMenu.LogCallback -= LogCallback;
        }

        public override void Initialize()
        {
            Priority = -10;

            // Logをフックする
            m_LogNum = new int[(int)MyLogType.Num];
            DebugMenu.LogCallback += LogCallback;
        }

        public override void DrawHeader()
        {
            Color oldColor = GUI.contentColor;

            // エラーがあれば研修する
            int logErrorNum = m_LogNum[(int)MyLogType.Error];
            // Shows a red error count only when at least one stored entry is an error, and
            // restores the previous content color afterwards.
            if (0 < logErrorNum)
            {
                GUI.contentColor = LOG_COLOR_ERROR;
                GUILayout.Label(logErrorNum + "個のエラーログ", GUI.skin.box);
            }

            GUI.contentColor = oldColor;
        }

        public override void DrawContents(Rect area)
        {
            Color oldContentColor = GUI.contentColor;
            Color oldBackgroundColor = GUI.backgroundColor;

            GUI.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);

            GUIStyleState normalStyleState = new GUIStyleState();
            normalStyleState.background = Texture2D.whiteTexture;

            // クリアと各ボタン
            GUILayout.BeginHorizontal();
            // Clear empties the list, zeroes every count and closes any open detail view.
            if (GUILayout.Button("クリア", GUILayout.Width(55), GUILayout.Height(25)))
            {
                m_LogList.Clear();
                for (int i = 0; i < (int)MyLogType.Num; i++)
                {
                    m_LogNum[i] = 0;
                }

                m_SelectLogData = null;
            }
            GUILayout.Space(5);
            GUI.contentColor = LOG_COLOR_INFO;
            GUILayout.Label(string.Format("I:{0,2}", m_LogNum[(int)MyLogType.Info]), GUILayout.Width(30));
            GUI.contentColor = LOG_COLOR_WARNING;
            GUILayout.Label(string.Format("W:{0,2}", m_LogNum[(int)MyLogType.Warning]), GUILayout.Width(30));
            GUI.contentColor = LOG_COLOR_ERROR;
            GUILayout.Label(string.Format("E:{0,2}", m_LogNum[(int)MyLogType.Error]), GUILayout.Width(30));
            GUILayout.EndHorizontal();

            if (m_SelectLogData == null)
            {
                GUI.contentColor = Color.white;
                GUIStyle logMessageStyle = new GUIStyle(GUI.skin.box);
                logMessageStyle.alignment = TextAnchor.MiddleLeft;
                logMessageStyle.fontSize = 12;

                // ログ一覧
                m_ScrollPosLogList = GUILayout.BeginScrollView(m_ScrollPosLogList);
                // Walks the list backwards so the newest entry is drawn first.
                for (int i = m_LogList.Count - 1; 0 <= i; i--)
                {
                    // Each button shows at most two lines. Because a message starts with a
                    // bracketed level line, those are the level and the first line of the text.
                    string[] logMessageLine = m_LogList[i].message.Split('\n');
                    string logMessage = logMessageLine[0];
                    if (2 <= logMessageLine.Length)
                    {
                        logMessage += "\n" + logMessageLine[1];
                    }

                    switch (m_LogList[i].type)
                    {
                    case MyLogType.Info: GUI.backgroundColor = LOG_COLOR_INFO; break;
                    case MyLogType.Warning: GUI.backgroundColor = LOG_COLOR_WARNING; break;
                    case MyLogType.Error: GUI.backgroundColor = LOG_COLOR_ERROR; break;
                    default: GUI.backgroundColor = oldContentColor; break;
                    }
                    // The style's background is the white texture, so the per-entry
                    // GUI.backgroundColor tints each button with its level color.
                    logMessageStyle.normal = normalStyleState;

                    if (GUILayout.Button(logMessage, logMessageStyle))
                    {
                        m_SelectLogData = m_LogList[i];
                    }
                }
                GUILayout.EndScrollView();
            }
            else
            {
                // コールスタック表示
                GUI.contentColor = Color.white;
                GUIStyle stackTraceStyle = new GUIStyle(GUI.skin.box);
                stackTraceStyle.alignment = TextAnchor.UpperLeft;
                stackTraceStyle.richText = true;
                stackTraceStyle.wordWrap = true;

                switch (m_SelectLogData.type)
                {
                case MyLogType.Info: GUI.backgroundColor = LOG_COLOR_INFO; break;
                case MyLogType.Warning: GUI.backgroundColor = LOG_COLOR_WARNING; break;
                case MyLogType.Error: GUI.backgroundColor = LOG_COLOR_ERROR; break;
                default: GUI.backgroundColor = oldContentColor; break;
                }

                stackTraceStyle.normal = normalStyleState;

                // ログ表示
                m_ScrollPosLogDetail = GUILayout.BeginScrollView(m_ScrollPosLogDetail);
                GUILayout.Label(m_SelectLogData.date + "\n" + m_SelectLogData.message, stackTraceStyle);
                // Only the message label uses the level color; the stack trace label is always
                // drawn with the info color.
                GUI.backgroundColor = LOG_COLOR_INFO;
                GUILayout.Label(m_SelectLogData.stackTrace, stackTraceStyle);
                GUILayout.EndScrollView();

                GUI.contentColor = Color.white;
                if( GUILayout.Button("閉じる",GUILayout.Height(35)))
                {
                    m_SelectLogData = null;
                }
            }

            GUI.contentColor = oldContentColor; 
            GUI.backgroundColor = oldBackgroundColor; 
        }

        void LogCallback(string condition, string stackTrace, LogType type)
        {
            // When no stack trace is supplied, one is captured here with file information,
            // skipping four frames of the current call stack.
            if (string.IsNullOrEmpty(stackTrace))
            {
                stackTrace = new System.Diagnostics.StackTrace(4, true).ToString();
            }

            MyLogType myLogType = MyLogType.Info;
            // Exception, Error and Assert all count as Error. Any type not listed keeps the Info
            // default.
            switch (type)
            {
            case LogType.Exception: myLogType = MyLogType.Error; break;
            case LogType.Error: myLogType = MyLogType.Error; break;
            case LogType.Assert: myLogType = MyLogType.Error; break;
            case LogType.Log: myLogType = MyLogType.Info; break;
            case LogType.Warning: myLogType = MyLogType.Warning; break;
            }

            string date = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            // Spaces and newlines are trimmed at both ends so the first-line split in the list
            // starts at the real text.
            condition = condition.Trim(' ', '\n');
            stackTrace = stackTrace.Trim(' ', '\n');

            LogData logData = new LogData();
            logData.type = myLogType;
            logData.date = "[" + date + "]";
            logData.message = "[" + myLogType.ToString() + "]\n" + condition;
            logData.stackTrace = stackTrace;
            m_LogList.Add(logData);

            m_LogNum[(int)myLogType]++;
            // For example, with 100 stored entries a new warning makes 101, so the oldest entry is
            // removed and its type's count lowered, leaving 100.
            if (LOG_MAX < m_LogList.Count)
            {
                m_LogNum[(int)m_LogList[0].type]--;
                m_LogList.RemoveAt(0);
            }

            // エラーが起こったら問答無用で表示する
            switch (myLogType)
            {
            case MyLogType.Error:
            case MyLogType.Warning:
                if (!DebugMenu.IsVisible)
                {
                    DebugMenu.ChangeVisible(true, false);
                }
                break;
            }
        }
    }
}
