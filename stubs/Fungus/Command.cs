// Stand-in for Fungus's Command (namespace Fungus): one step of a Block's command list. The Block runs a command by
// calling OnEnter; the command calls Continue (the next command) or Continue(index) when it is done.
using UnityEngine;

namespace Fungus
{
    public class Command : MonoBehaviour
    {
        /// <summary>The Block whose list holds this command; the Block sets it when it runs.</summary>
        public Block ParentBlock { get; set; }

        /// <summary>Position in the parent Block's command list; the Block sets it when it runs.</summary>
        public int CommandIndex { get; set; }

        /// <summary>How deep the command sits inside loops: the Block works it out from the While/End pairs when it runs.</summary>
        public int IndentLevel { get; set; }

        /// <summary>Runs the command. A plain command does nothing and goes on to the next.</summary>
        public virtual void OnEnter()
        {
            Continue();
        }

        /// <summary>The command's colour in the editor's list.</summary>
        public virtual Color GetButtonColor()
        {
            return Color.white;
        }

        /// <summary>Done: the Block goes on with the next command.</summary>
        public void Continue()
        {
            Continue(CommandIndex + 1);
        }

        /// <summary>Done: the Block goes on at the given index (past the end stops the Block). Ignored unless this command is the one running.</summary>
        public void Continue(int nextCommandIndex)
        {
            if (ParentBlock == null || ParentBlock.ActiveCommand != this) return;
            ParentBlock.JumpToCommand(nextCommandIndex);
        }
    }
}
