// Stand-in for the Windows API Code Pack's taskbar (Microsoft.WindowsAPICodePack.Taskbar), which no registry serves:
// the progress that a window shows on its button in the Windows taskbar. There is no Windows taskbar here, so the
// platform is not supported; the Excel add-in's synchronisation form (057) asks that first and then leaves the taskbar
// alone.
using System;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 4,
        Paused = 8
    }

    public class TaskbarManager
    {
        private TaskbarManager()
        {
        }

        public static bool IsPlatformSupported => false;

        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
        {
            throw new PlatformNotSupportedException("There is no Windows taskbar.");
        }

        public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
        {
            throw new PlatformNotSupportedException("There is no Windows taskbar.");
        }
    }
}
