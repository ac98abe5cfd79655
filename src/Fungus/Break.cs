using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Jumps out of the nearest While above this command, but only if this command sits between
    /// that While and its matching End. Otherwise it just continues.
    /// </summary>
    [CommandInfo("Flow", 
                 "Break", 
                 "Force a loop to terminate immediately.")]
    [AddComponentMenu("")]
    public class Break : Command
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        public override void OnEnter()
        {
            // Find indent level and index of the loop to break out of
            int whileIndex = -1;
            int whileIndent = -1;
            // Searches backwards, so the nearest earlier While is taken, even one at a deeper
            // indent that does not enclose this command.
            for (int i = CommandIndex  - 1; i >= 0; --i)
            {
                var command = ParentBlock.CommandList[i] as While;
                if (command != null)
                {
                    whileIndex = i;
                    whileIndent = command.IndentLevel;
                    break;
                }
            }

            // When there is no loop above, the command does nothing.
            if (whileIndex == -1)
            {
                Continue();
                return;
            }

            // Find the first End command at the right indent level
            for (int i = whileIndex + 1; i < ParentBlock.CommandList.Count; ++i)
            {
                var command = ParentBlock.CommandList[i] as End;
                if (command != null && 
                    command.IndentLevel == whileIndent)
                {
                    // Break within enclosed loop, so continue beyond the end command
                    if (CommandIndex > whileIndex && CommandIndex < command.CommandIndex)
                    {                        
                        // Execution goes on after the End, so the loop condition is not checked
                        // again.
                        Continue(command.CommandIndex + 1);
                        return;
                    }

                    break;
                }
            }

            Continue();
        }

        public override Color GetButtonColor()
        {
            return new Color32(253, 253, 150, 255);
        }
    }
}
