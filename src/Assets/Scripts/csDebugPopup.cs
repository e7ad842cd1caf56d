/*
 * Shows each collected debug log entry as a "key = value" line in one OK popup titled LOG.
 */
using System.Text;

public static class csDebugPopup
{
    public static void ShowDebugLogPopup()
    {
        StringBuilder text = new StringBuilder();
        foreach (var log in C.GM().DebugLogs)
        {
            text.AppendLine(log.Key + " = " + log.Value);
        }
        csPopup.showPopup(ePOPUP_TYPE.OK, "LOG", text.ToString());
    }
}
