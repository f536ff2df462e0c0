using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the host program in this process: its own data folder and LANG, its printed output
/// captured.
/// </summary>
public sealed class Session : IDisposable
{
    readonly TextWriter m_Console = Console.Out;
    readonly StringWriter m_Out = new StringWriter();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The taps on the main menu's hidden corners that reveal the test panel.
    /// </summary>
    public static readonly string[] GmCode =
    {
        "tap btn_Left", "tap btn_Left", "tap btn_Left", "tap btn_Right", "tap btn_Right", "tap btn_Right",
        "tap btn_Left", "tap btn_Left", "tap btn_Left", "tap btn_Right", "tap btn_Right", "tap btn_Right"
    };

    public Session(string lang = "ja_JP.UTF-8")
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("LANG", lang);
        Console.SetOut(m_Out);
        Host.Start();
    }

    public string Output { get { return m_Out.ToString(); } }

    /// <summary>
    /// Runs host commands and returns what they printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        int mark = m_Out.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return m_Out.ToString().Substring(mark);
    }

    public string Restart()
    {
        int mark = m_Out.GetStringBuilder().Length;
        Host.Start();
        return m_Out.ToString().Substring(mark);
    }

    public string Show() { return Host.Show(); }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Directory.Delete(DataPath, true);
    }
}
