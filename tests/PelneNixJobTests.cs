/*
 * Exercises PelneNixEngine's avatar bridge: Init starts one companion process, Enable switches
 * data delivery through AvatarDataAction during UpdateData, SendCloseMsg ends the companion and
 * Close finishes. UpdateFor polls UpdateData every 10 ms until its time runs out or a condition
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using RenbeVik;
using Xunit;

public class PelneNixJobTests
{
    private static void UpdateFor(int milliseconds, Func<bool> done = null)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < milliseconds && (done == null || !done()))
        {
            PelneNixEngine.UpdateData();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Counts processes named "Project", compared before and after so other running copies do not
    /// matter.
    /// </summary>
    private static int Companions() => Process.GetProcessesByName("Project").Length;

    [Fact]
    public void AvatarBridgeCarriesDataWhileEnabled()
    {
        Assert.False(PelneNixEngine.Enable);
        // UpdateData before Init must not throw.
        PelneNixEngine.UpdateData();

        int companions = Companions();
        var data = new List<string>();
        PelneNixEngine.Init();
        PelneNixEngine.AvatarDataAction += data.Add;
        PelneNixEngine.Enable = true;
        Assert.True(PelneNixEngine.Enable);
        UpdateFor(10000, () => data.Count > 0);
        Assert.Matches("^\\{\"frame\":[0-9]+\\}$", data[0]);

        PelneNixEngine.Enable = false;
        Assert.False(PelneNixEngine.Enable);
        // The first wait drains data already in flight when delivery was disabled; only the second
        // window must stay empty.
        UpdateFor(300);
        data.Clear();
        UpdateFor(300);
        Assert.Empty(data);

        // Exactly one companion process is added by Init.
        Assert.Equal(companions + 1, Companions());
        PelneNixEngine.SendCloseMsg();
        UpdateFor(5000, () => Companions() == companions);
        Assert.Equal(companions, Companions());
        PelneNixEngine.Close();
    }
}
