/*
 * Checks the spectrum visualizer: the track's tone raises only its own columns and the bars fall
 * after a pause, the listener alone moves the bars when no source objects are set, each layout
 * builds its number of cells and moves them, and a horizontal grid is brightest in its middle row.
 * Cells reads the sprites under the visualizer's first child in child order, and Column sums the
 * alphas of eight of them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VisualizerTests : SceneTest
{
    static UISprite[] Cells()
    {
        Transform frame = Scene.Visualizer.transform.GetChild(0);
        return Enumerable.Range(0, frame.childCount).Select(i => frame.GetChild(i).GetComponent<UISprite>()).ToArray();
    }

    // The example's layout: 16 columns of 8 cells; the 2 kHz tone of the track falls in columns 3 and 4.
    static float Column(int i) => Cells().Skip(i * 8).Take(8).Sum(cell => cell.alpha);

    [Fact]
    public void TheTrackToneRaisesItsBarOnly_AndTheBarsFallAfterPause()
    {
        Do("tap PlayBtnColl", "wait 0.5");
        float raised = Column(3);
        // Column(3) sums eight alphas, so above 4 means more than half lit on average, while
        // columns 8 to 15 together must stay under 0.05.
        Assert.True(raised > 4);
        Assert.True(Enumerable.Range(8, 8).Sum(Column) < 0.05f);

        Do("tap PlayBtnColl", "wait 0.5");
        Assert.True(Column(3) < raised / 2);
    }

    [Fact]
    public void TheListenerAloneMovesTheBars()
    {
        Start(() => Scene.Visualizer.Obj_aud_sor = new GameObject[0]);
        Do("tap PlayBtnColl", "wait 0.5");
        Assert.True(Column(3) > 4);
    }

    [Theory]
    [InlineData(false, false, 16 * 8)]
    [InlineData(false, true, 16)]
    [InlineData(true, false, 16 * 8)]
    [InlineData(true, true, 8)]
    public void EachLayoutBuildsItsCellsAndMovesThem(bool horizontal, bool verticalColor, int cells)
    {
        Start(() => { Scene.Visualizer.isHorizontal = horizontal; Scene.Visualizer.isVerticalColor = verticalColor; });
        Assert.Equal(cells, Cells().Length);
        Assert.All(Cells(), cell => Assert.Equal(0, cell.alpha));

        Do("tap PlayBtnColl", "wait 0.5");
        Assert.Contains(Cells(), cell => cell.alpha == 1);
        if (verticalColor)
            Assert.Contains(Cells(), cell => (horizontal ? cell.rightAnchor : cell.topAnchor).relative is > 0.02f and < 0.99f);
    }

    [Theory]
    [InlineData(4, 5, new[] { 0.4f, 0.7f, 1f, 0.7f, 0.4f })]
    [InlineData(4, 1, new[] { 1f })]
    public void HorizontalGridBrightnessPeaksAtTheMiddleRow(int columns, int rows, float[] brightness)
    {
        Start(() =>
        {
            Scene.Visualizer.isHorizontal = true;
            Scene.Visualizer.V_xnum = columns;
            Scene.Visualizer.V_ynum = rows;
            Scene.Visualizer.V_dark = 0.4f;
            Scene.Visualizer.C_down = Scene.Visualizer.C_up = Color.white;
        });
        // Reads the red channel of the first rows cells; as both colours are white, it equals the
        // brightness.
        Assert.Equal(brightness, Cells().Take(rows).Select(cell => cell.color.r), new FloatTolerance());
    }

    class FloatTolerance : System.Collections.Generic.IEqualityComparer<float>
    {
        /// <summary>
        /// Allows a gap under 1e-4, so a 0.7 computed as 0.4 + 0.3 still matches.
        /// </summary>
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4;
        public int GetHashCode(float value) => 0;
    }
}
