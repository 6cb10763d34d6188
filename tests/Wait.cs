using System;
using System.Threading;
using System.Windows.Forms;

// Mono's libgdiplus is not safe for windows made on several threads at once: test classes run one after another
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Wait
{
    // Waits until the condition holds, at most three seconds, while windows handle their messages
    public static bool Until(Func<bool> condition)
    {
        // 150 tries of 20 ms give the three seconds. DoEvents lets windows of this thread handle
        // clicks and redraws meanwhile.
        for (int i = 0; i < 150 && !condition(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        // A condition met during the last sleep still counts.
        return condition();
    }
}
