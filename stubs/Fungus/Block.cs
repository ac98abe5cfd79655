// Stand-in for Fungus's Block (namespace Fungus): holds a list of commands and runs it. Execute starts at the first
// command; each command's Continue moves on (to the next one, or to the index it names); a command that has not
// called Continue yet keeps the Block waiting; running past the last command ends the Block.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Block : MonoBehaviour
    {
        /// <summary>The commands in order, as the scene sets them.</summary>
        public List<Command> commandList = new List<Command>();

        int activeIndex = -1;
        int nextIndex = -1;
        bool running;

        public List<Command> CommandList => commandList;

        /// <summary>The command that runs now (or waits to call Continue); null when the Block is not executing.</summary>
        public Command ActiveCommand => activeIndex >= 0 && activeIndex < commandList.Count ? commandList[activeIndex] : null;

        public bool IsExecuting() => activeIndex >= 0;

        /// <summary>Runs the command list from the start.</summary>
        public void Execute()
        {
            JumpToCommand(0);
        }

        /// <summary>Goes on at the command with this index; an index outside the list ends the Block.</summary>
        public void JumpToCommand(int index)
        {
            if (running)
            {
                // Called from inside a command's OnEnter: the loop below takes it up, so deep loops don't recurse.
                nextIndex = index;
                return;
            }

            Prepare();
            running = true;
            try
            {
                int i = index;
                while (i >= 0 && i < commandList.Count)
                {
                    activeIndex = i;
                    nextIndex = -1;
                    commandList[i].OnEnter();
                    if (nextIndex < 0) return; // the command continues later
                    i = nextIndex;
                }
                activeIndex = -1;
            }
            finally
            {
                running = false;
            }
        }

        /// <summary>Points each command at this Block and its index, and works out indent levels from the loops.</summary>
        void Prepare()
        {
            int indent = 0;
            for (int i = 0; i < commandList.Count; i++)
            {
                Command command = commandList[i];
                if (command == null) continue;
                command.ParentBlock = this;
                command.CommandIndex = i;
                if (command is End && indent > 0) indent--;
                command.IndentLevel = indent;
                if (command is While) indent++;
            }
        }
    }
}
