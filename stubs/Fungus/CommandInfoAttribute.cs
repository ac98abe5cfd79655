// Stand-in for Fungus's CommandInfo attribute (namespace Fungus): names a command's category, name and help text.
using System;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText)
        {
            Category = category;
            CommandName = commandName;
            HelpText = helpText;
        }

        public string Category { get; }
        public string CommandName { get; }
        public string HelpText { get; }
    }
}
