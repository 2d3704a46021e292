/*
 * Builds Dungeon maps and checks the text that output returns against fixed rules, through Check.
 * Check tests the grid size, a single '<' and '>', the allowed characters, open cells kept off the
 * border with no '.' around them, and that every open cell is reached from '<' by a flood fill. It
 * returns the number of '+' doorways. Each test runs Check on twenty new maps.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DungeonTests
{
    [Fact]
    public void DefaultMapHoldsItsRules() {
        for (int i = 0; i < 20; i++) {
            // With 50 features and one doorway for each feature past the first, 49 is the most; a
            // floor of 10 asks for 11 or more features on the 79 by 24 map.
            int doors = Check(79, 24, 50);
            Assert.InRange(doors, 10, 49);
        }
    }

    [Fact]
    public void SmallMapStopsAfterItsTriesAndHoldsItsRules() {
        // The doorway count is dropped here; a 14 by 9 map need only meet the same rules.
        for (int i = 0; i < 20; i++) Check(14, 9, 50);
    }

    // Returns the doorways: one a feature beyond the first.
    static int Check(int width, int height, int features) {
        var d = new Dungeon(width, height);
        d.generate(features);
        string[] rows = d.output().Split('\n');

        // Splitting on '\n' would give one more, empty, row if output ended with a newline, and
        // this count would then fail.
        Assert.Equal(height, rows.Length);
        Assert.All(rows, r => Assert.Equal(width, r.Length));
        string all = string.Concat(rows);
        Assert.Equal(1, all.Count(c => c == '<'));
        Assert.Equal(1, all.Count(c => c == '>'));
        Assert.True(all.All(c => ". #+<>".IndexOf(c) >= 0));

        // Closed in by walls, off the edge, and every open cell reached from '<' in four directions.
        var open = new HashSet<(int, int)>();
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                // '.' and '#' are closed; ' ', '+', '<' and '>' count as open.
                if (rows[y][x] == '.' || rows[y][x] == '#') continue;
                open.Add((x, y));
                // These bounds also keep the 3 by 3 look-around below inside the grid.
                Assert.InRange(x, 1, width - 2);
                Assert.InRange(y, 1, height - 2);
                for (int dy = -1; dy <= 1; dy++)
                    for (int dx = -1; dx <= 1; dx++)
                        Assert.NotEqual('.', rows[y + dy][x + dx]);
            }
        }
        int start = all.IndexOf('<');
        // An index into the joined rows maps to (index % width, index / width): with width 79,
        // index 85 is (6, 1).
        var seen = new HashSet<(int, int)> { (start % width, start / width) };
        var todo = new Queue<(int, int)>(seen);
        while (todo.Count > 0) {
            var (x, y) = todo.Dequeue();
            foreach (var next in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
                if (open.Contains(next) && seen.Add(next)) todo.Enqueue(next);
        }
        Assert.Equal(open.Count, seen.Count);

        return all.Count(c => c == '+');
    }
}
