// Stand-in for Fungus's While command (namespace Fungus): the start of a loop that ends at the next End at the same
// indent. While the condition holds, the commands inside run; once it fails, execution goes on after the End.
using System;

namespace Fungus
{
    [CommandInfo("Flow", "While", "Repeats the commands up to the matching End while the condition holds.")]
    public class While : Command
    {
        /// <summary>The loop's condition, as the host sets it; null counts as false.</summary>
        public Func<bool> condition;

        public override void OnEnter()
        {
            if (condition != null && condition())
            {
                Continue();
                return;
            }

            for (int i = CommandIndex + 1; i < ParentBlock.CommandList.Count; i++)
            {
                if (ParentBlock.CommandList[i] is End end && end.IndentLevel == IndentLevel)
                {
                    Continue(i + 1);
                    return;
                }
            }
            // No End: the loop runs to the end of the Block.
            Continue(ParentBlock.CommandList.Count);
        }
    }
}
