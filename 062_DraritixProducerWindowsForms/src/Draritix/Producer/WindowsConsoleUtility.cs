/*
 * Reads a console line pre-filled with default text by typing it as simulated keystrokes first.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Draritix.Producer
{
    public static class WindowsConsoleUtility
    {
        public static String ReadLine(String defaultText)
        { 
            if (! String.IsNullOrEmpty(defaultText))
            { 
                // Braces SendKeys special characters so they type literally, e.g. "a+b" becomes
                // "a{+}b".
                SendKeys.SendWait(Regex.Replace(defaultText, @"[+^%~(){}\[\]]", "{$0}"));
            }

            return Console.ReadLine();
        }
    }
}
