/*
 * Plays Level1 from a fixed command script and checks its log: two status lines starting t=, the
 * player and skeleton values in them, the idle message and two usage lines.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests : SceneTest
{
    [Fact]
    public void TypedCommandsPlayLevel1()
    {
        Level1.Play(new StringReader("move 1 0\nwait 1\nclick 5 0\nwait 0.5\nbogus\nwait soon\n"));

        string[] lines = log.ToString().Split('\n');
        string[] status = lines.Where(l => l.StartsWith("t=")).ToArray();
        Assert.Equal(2, status.Length);
        Assert.Contains("player (4.90, 0.00)", status[0]);
        Assert.Matches(@"skeletons \([-\d.]+, [-\d.]+\) hp 20 \|", status[1]);
        Assert.Contains("Entered idle state", lines);
        Assert.Equal(2, lines.Count(l => l.StartsWith("usage:")));
    }
}
