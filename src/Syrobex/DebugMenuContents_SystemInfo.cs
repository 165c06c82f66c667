/*
 * Debug menu page that shows device and memory figures and recomputes its own statistics each time
 * DrawContents runs. It reads total system memory and the Unity profiler heap sizes directly. For
 * the managed heap it tracks the current and peak size and the size recorded when a generation-0
 * collection was last noticed. It also tracks growth over roughly the last 0.3 seconds and the
 * time between noticed collections.
 */
namespace Syrobex
{
    using UnityEngine;
    using UnityEngine.Profiling;

    public class DebugMenuContents_SystemInfo : DebugMenuContents
    {
        public override string Name { get { return "Info"; } }


        long m_CurrentMemory;
        long m_PeakMemory;

        float m_LastMemoryCheckTime;
        long m_LastCheckMemory;
        long m_DiffMemory;

        int m_LastCollectCount;
        float m_LastCollectTime;
        long m_LastCollectMemory;
        float m_CollectionDelta;

        Vector2 m_Scroll = Vector2.zero;

        public override void Initialize()
        {
            Priority = -5;
        }

        public override void DrawContents(Rect area)
        {
            m_Scroll = GUILayout.BeginScrollView(m_Scroll);

            GUILayout.BeginVertical();

            float time = Time.realtimeSinceStartup;

            GUILayout.Label(string.Format("System Memory Size: {0}MB", SystemInfo.systemMemorySize.ToString("0")), GUI.skin.box);

            GUILayout.Space(2);

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Unity Memory\n(only development build)", GUI.skin.box);
            // Byte counts are integer-divided by 1024*1024, so they show whole MB rounded down;
            // for example, 3,500,000 bytes shows as 3MB.
            GUILayout.Label(string.Format("Unity Used Heap Size: {0}MB", (Profiler.usedHeapSize / (1024 * 1024)).ToString("0")));
            GUILayout.Label(string.Format("Mono Heap Size: {0}MB", (Profiler.GetMonoHeapSize() / (1024 * 1024)).ToString("0")));
            GUILayout.Label(string.Format("Mono Used Size: {0}MB", (Profiler.GetMonoUsedSize() / (1024 * 1024)).ToString("0")));
            GUILayout.EndVertical();

            GUILayout.Space(2);

            int currentGarbageCollectCount = System.GC.CollectionCount(0);
            // A changed generation-0 collection count means a collection happened since the last
            // draw. The gap since the previously noticed one becomes the GC frequency, and the
            // memory read on the previous draw becomes Last Collected.
            if (m_LastCollectCount != currentGarbageCollectCount)
            {
                m_CollectionDelta = time - m_LastCollectTime;
                m_LastCollectTime = time;
                m_LastCollectCount = currentGarbageCollectCount;
                m_LastCollectMemory = m_CurrentMemory;
            }
            m_CurrentMemory = System.GC.GetTotalMemory(false);
            m_PeakMemory = (m_CurrentMemory > m_PeakMemory) ? m_CurrentMemory : m_PeakMemory;

            // A draw more than 0.3 seconds after the last check records the growth since then. A
            // negative result, such as after a collection, keeps the previous rate.
            if (0.3f < (time - m_LastMemoryCheckTime))
            {
                long diff = m_CurrentMemory - m_LastCheckMemory;
                m_LastCheckMemory = m_CurrentMemory;
                m_LastMemoryCheckTime = time;

                if (0 <= diff)
                {
                    m_DiffMemory = diff;
                }
            }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Mono Memory" , GUI.skin.box);
            GUILayout.Label(string.Format("Current Allocated: {0}MB", (m_CurrentMemory / (1024 * 1024)).ToString("0")));
            GUILayout.Label(string.Format("Peak Allocated: {0}MB", (m_PeakMemory / (1024 * 1024)).ToString("0")));
            GUILayout.Label(string.Format("Last Collected Allocate: {0}MB", (m_LastCollectMemory / (1024 * 1024)).ToString("0")));
            // Dividing by a float gives one decimal place, unlike the truncated whole-MB labels;
            // for example, 524,288 bytes shows 0.5MB.
            GUILayout.Label(string.Format("Allocate Rate: {0}MB", (m_DiffMemory / (1024 * 1024.0f)).ToString("0.0")));
            GUILayout.Label(string.Format("GC Frequency: {0}s", m_CollectionDelta.ToString("0.00")));
            GUILayout.EndVertical();

            GUILayout.EndVertical();
            GUILayout.EndScrollView();
        }
    }
}
