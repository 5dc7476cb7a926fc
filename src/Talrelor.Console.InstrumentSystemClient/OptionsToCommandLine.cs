using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Converts initialization options into a command line
    /// </summary>
    public static class OptionsToCommandLine
    {
        /// <summary>
        /// Converts options of the form "key=value;key=value" into switches of the form /key=value
        /// </summary>
        /// <param name="options">Key value pairs separated by semicolons</param>
        /// <returns>The switches separated by spaces, a switch quoted when it holds a space</returns>
        public static string Convert(string options)
        {
            List<string> switches = new List<string>();

            // A null options string throws here; an empty one splits into one empty piece, which
            // is skipped, so the result is empty.
            foreach (string option in options.Split(';'))
            {
                string trimmedOption = option.Trim();
                if (trimmedOption.Length == 0)
                    continue;

                string commandSwitch = "/" + trimmedOption;
                // The quotes take in the slash too: Instrument=PDA 1 becomes "/Instrument=PDA 1".
                switches.Add(commandSwitch.Contains(" ") ? "\"" + commandSwitch + "\"" : commandSwitch);
            }

            return string.Join(" ", switches);
        }
    }
}
