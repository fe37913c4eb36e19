using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    public class MathUtilTests
    {
        // The rectangle: left-top (10,20), right-bottom (30,10), y growing upward.
        static Vector2[] Cross(float x1, float y1, float x2, float y2) =>
            MathUtil.Instance.isInView(x1, y1, x2, y2, 10, 20, 30, 10).ToArray();

        [Fact]
        public void A_segment_meets_the_rectangle_at_its_inside_ends_and_edge_crossings()
        {
            // From inside to the right: the inside end, then the right edge.
            Assert.Equal(new[] { new Vector2(20, 15), new Vector2(30, 15) }, Cross(20, 15, 40, 15));
            // Straight through: the top and bottom edges, top first.
            Assert.Equal(new[] { new Vector2(20, 20), new Vector2(20, 10) }, Cross(20, 30, 20, 0));
            // Through a corner: the corner once, though two edges meet there.
            Assert.Equal(new[] { new Vector2(10, 20) }, Cross(0, 30, 10, 20));
            // Wholly inside: both ends; wholly outside: nothing.
            Assert.Equal(2, Cross(12, 12, 28, 18).Length);
            Assert.Empty(Cross(0, 0, 5, 30));
        }

        [Fact]
        public void The_angle_to_a_target_is_measured_from_up_and_negative_to_the_right()
        {
            Assert.Equal(0f, MathUtil.Instance.CalculatePosAngle(new Vector3(1, 5, 0), new Vector3(1, 1, 0)), 3);
            Assert.Equal(-90f, MathUtil.Instance.CalculatePosAngle(new Vector3(4, 1, 0), new Vector3(1, 1, 0)), 3);
            Assert.Equal(135f, MathUtil.Instance.CalculatePosAngle(new Vector3(0, 0, 0), new Vector3(1, 1, 0)), 3);
        }
    }
}
