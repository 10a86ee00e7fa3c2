// Drives the game through the player as a user would: typed commands in, printed lines out.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public sealed class PlayerSession : IDisposable
{
    public readonly string dataPath;
    readonly StringWriter m_output = new StringWriter();
    readonly TextWriter m_console = Console.Out;

    // A new start of the program; with the save folder of an earlier session it is that player's second start.
    public PlayerSession(string strDataPath = null)
    {
        dataPath = strDataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        EngineLoop.Reset();
        NewProcess();
        Application.persistentDataPath = dataPath;
        Console.SetOut(m_output);
        Program.Start();
    }

    // The game's static state as a new process has it: static initialisers run again, other statics cleared.
    static void NewProcess()
    {
        const BindingFlags STATIC = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        Type[] arrType = typeof(GUIManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList()
            .Concat(new[] { typeof(GSingleton<LJCSVManager>) }).ToArray();
        foreach (Type type in arrType)
        {
            if (null != type.TypeInitializer) { type.TypeInitializer.Invoke(null, null); continue; }
            foreach (FieldInfo field in type.GetFields(STATIC))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
    }

    public string output { get { return m_output.ToString(); } }

    // Runs the commands and returns what they printed.
    public string Run(params string[] arrCommand)
    {
        int nStart = m_output.GetStringBuilder().Length;
        foreach (string strCommand in arrCommand) Program.Command(strCommand);
        return m_output.ToString().Substring(nStart);
    }

    // The texts the `screen` command prints for one screen, e.g. Screen("LJUIState")["labelJelly"].
    public System.Collections.Generic.Dictionary<string, string> Screen(string strType)
    {
        string strLine = Run("screen").Split('\n').FirstOrDefault(l => l.StartsWith("[Screen] " + strType + ":"));
        if (null == strLine) return null;
        return strLine.Substring(strLine.IndexOf(':') + 1).Split(" | ", StringSplitOptions.RemoveEmptyEntries)
            .Select(s => s.Trim().Split('=', 2)).Where(a => a.Length == 2).GroupBy(a => a[0]).ToDictionary(g => g.Key, g => g.First()[1]);
    }

    // From the first scene to the lobby, as a first start does (permission popup) or a later one (none).
    public void ToLobby()
    {
        Run("wait 2");
        if (null != Screen("LJUIPermission")) Run("click LJUIPermission.OnClickRequestPermission");
        Run("wait 15");
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        Application.Quit();
    }
}
