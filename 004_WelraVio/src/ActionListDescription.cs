/*
 * Loads name-to-description pairs from info.ini in Config.CurrentDirectory once, at construction,
 * and answers lookups by name, falling back to the name itself when no entry matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelraVio
{
    class ActionListDescription
    {
        private struct ConsoleButton
        {
            public string name;
            public string info;
        }

        /// <summary>
        /// Kept in file order; duplicate names are all stored, but lookups see only the first.
        /// </summary>
        private List<ConsoleButton> arButtons = new List<ConsoleButton>();

        private void Add(string _name, string _info)
        {
            ConsoleButton c;
            c.name = _name;
            c.info = _info;

            arButtons.Add(c);
        }
        public ActionListDescription()
        {
            arButtons.Clear();
            string strPathInfoFile = Path.Combine(Config.CurrentDirectory, "info.ini");

            // With no info.ini the list stays empty and every GetInfo call returns its argument
            // unchanged.
            if (!File.Exists(strPathInfoFile))
                return;

            string[] allLines = File.ReadAllLines(strPathInfoFile);


            foreach (string line in allLines)
            {
                string[] container = line.Split('=');
                // A line with no '=' or with more than one is skipped, so "a=b=c" is dropped
                // rather than split at the first sign.
                if (container.Count() != 2)
                    continue;

                Add(container[0].Trim(), container[1].Trim());
            }
        }
        public string GetInfo(string _name)
        {
            // Exact, case-sensitive match against the trimmed name.
            int i = arButtons.FindIndex(x => x.name == _name);
            if (i >= 0)
                return arButtons[i].info;

            return _name;
        }

    }
}
