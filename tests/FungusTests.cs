/*
 * Checks Fungus command flow, a Break inside and outside a While loop, and an example component
 * that recolours a sprite when it gets a message. Each flow test builds a block from commands on
 * one GameObject and runs a frame so the components start. It then calls Execute and counts how
 * often each Mark ran.
 */
using Fungus;
using Fungus.Examples;
using UnityEngine;
using Xunit;

public class FungusTests : GameTest
{
    /// <summary>
    /// Counts each time the block enters it, then passes control on, so a count of zero shows the
    /// command was skipped.
    /// </summary>
    class Mark : Fungus.Command
    {
        public int runs;
        public override void OnEnter() { runs++; Continue(); }
    }

    static Block BlockOf(GameObject flowchart, params Fungus.Command[] commands)
    {
        Block block = flowchart.AddComponent<Block>();
        block.commandList.AddRange(commands);
        return block;
    }

    [Fact]
    public void BreakLeavesAWhileLoopAfterItsEnd()
    {
        GameObject flowchart = new GameObject("Flowchart");
        int checks = 0;
        While loop = flowchart.AddComponent<While>();
        // This is true on the first check (1 < 5), so only Break keeps the body from running four
        // times; checks staying at 1 shows the condition was never tested again.
        loop.condition = () => ++checks < 5;
        Mark inside = flowchart.AddComponent<Mark>(), after = flowchart.AddComponent<Mark>();
        Block block = BlockOf(flowchart, loop, inside, flowchart.AddComponent<Break>(), flowchart.AddComponent<Mark>(), flowchart.AddComponent<End>(), after);
        Engine.Frame();
        block.Execute();

        Assert.Equal((1, 1, 1), (checks, inside.runs, after.runs));
        // Index 3 is the Mark between Break and End, which Break must skip.
        Assert.Equal(0, ((Mark)block.commandList[3]).runs);
        Assert.False(block.IsExecuting());
    }

    [Fact]
    public void BreakWithNoEnclosingLoopJustGoesOn()
    {
        GameObject flowchart = new GameObject("Flowchart");
        Mark first = flowchart.AddComponent<Mark>(), second = flowchart.AddComponent<Mark>();
        Block alone = BlockOf(flowchart, flowchart.AddComponent<Break>(), first);
        // The Break here comes after End, outside the loop, so it must fall through to second.
        Block afterLoop = BlockOf(flowchart, flowchart.AddComponent<While>(), flowchart.AddComponent<End>(), flowchart.AddComponent<Break>(), second);
        Engine.Frame();
        alone.Execute();
        afterLoop.Execute();

        Assert.Equal((1, 1), (first.runs, second.runs));
    }

    [Fact]
    public void TheExampleSpriteTakesANewColourOnTheFungusMouseEvent()
    {
        SpriteRenderer sprite = Add<SpriteRenderer>("Sprite");
        sprite.gameObject.AddComponent<SpriteColorChangeFromFungusMouseEvent>();
        Engine.Frame();
        Color before = sprite.color;
        sprite.SendMessage("OnMouseEventFromFungus");
        Color first = sprite.color;
        sprite.SendMessage("OnMouseEventFromFungus");

        Assert.NotEqual(before, first);
        Assert.NotEqual(first, sprite.color);
        // max and (max - min) / max are the HSV value and saturation, so the new colour must be
        // fairly bright and strongly saturated.
        float max = Mathf.Max(first.r, Mathf.Max(first.g, first.b)), min = Mathf.Min(first.r, Mathf.Min(first.g, first.b));
        Assert.InRange(max, 0.7f, 0.9f);
        Assert.InRange((max - min) / max, 0.7f, 0.9f);
    }
}
