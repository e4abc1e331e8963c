/*
 * Checks that log calls become rows in the debug console, tinted by log kind and left out when
 * that kind is switched off, and that saving writes the log to DeviceConsole.log under
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleTests : SceneTest
{
    static Transform Rows => CreateUIPanel.LogContainer.transform;
    static Transform LastRow => Rows.GetChild(Rows.childCount - 1);

    [Fact]
    public void EachLogLineBecomesARowColouredByKind_UnlessItsKindIsSwitchedOff()
    {
        Do("warn careful");
        Assert.Equal("careful", LastRow.GetChild(0).GetComponent<Text>().text);
        // A warning row is tinted Color32(255, 255, 0, 70): yellow at alpha 70/255, about 0.27.
        Assert.Equal((Color)new Color32(255, 255, 0, 70), LastRow.GetComponent<Image>().color);

        Do("toggle Warning");
        int rows = Rows.childCount;
        Do("warn hidden");
        Assert.Equal(rows, Rows.childCount);
        Do("log shown");
        Assert.Equal("shown", LastRow.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void SaveWritesTheLogUnderPersistentDataPath()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "console-test");
        Do("log line to keep", "click BtnSetting", "click BtnSave");
        Assert.Contains("Log: line to keep", File.ReadAllLines(Path.Combine(Application.persistentDataPath, "DeviceConsole.log")));
    }
}
