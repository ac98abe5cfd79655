// Stand-in for Fungus's End command (namespace Fungus): closes a loop; execution goes back to the nearest While
// above at the same indent, which checks its condition again. Without such a While it just goes on.
namespace Fungus
{
    [CommandInfo("Flow", "End", "Marks the end of a loop.")]
    public class End : Command
    {
        public override void OnEnter()
        {
            for (int i = CommandIndex - 1; i >= 0; i--)
            {
                if (ParentBlock.CommandList[i] is While loop && loop.IndentLevel == IndentLevel)
                {
                    Continue(i);
                    return;
                }
            }
            Continue();
        }
    }
}
