using System;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class MarchLineTests : IDisposable
    {
        readonly MarchLineMgr _mgr;
        readonly GameObject _follow;

        public MarchLineTests()
        {
            _follow = new GameObject("follow");
            var go = new GameObject("MarchLine");
            go.AddComponent<MeshRenderer>();
            go.AddComponent<MeshFilter>();
            _mgr = go.AddComponent<MarchLineMgr>();
            // The view box: (-5,-5) to (5,5).
            _mgr.SetFollowTarget(_follow.transform, new Vector2(10, 10), Vector2.zero);
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_follow);
            UnityEngine.Object.Destroy(_mgr.gameObject);
            Frame();
        }

        MarchLineMgr.LineInfo Line(float x1, float y1, float x2, float y2, bool isPart = false)
        {
            return new MarchLineMgr.LineInfo { StartPos = new Vector2(x1, y1), EndPos = new Vector2(x2, y2), Color = Color.white, Speed = 1, IsPart = isPart };
        }

        void Frame() => PlayerLoop.RunFrame(0.02f);

        [Fact]
        public void A_long_part_line_is_drawn_as_head_and_tail_and_removed_as_one()
        {
            var line = Line(-4, 0, 26, 0, true);
            uint id = _mgr.AddLine(ref line);
            var other = Line(0, -4, 0, 4);
            _mgr.AddLine(ref other);
            _follow.transform.position = new Vector3(20, 0, 0);
            Frame();
            // Seen around x=20: the tail [16,26] clipped to [16,25], and the head [-4,6] is out of view.
            Assert.Equal(1, _mgr.LastVisiableLineCount);
            Vector3[] v = _mgr.LinesMesh.vertices;
            Assert.Equal(16f, v[0].x, 3);
            Assert.Equal(25f, v[2].x, 3);
            // The tail fades in from the gap: alpha 0 at its start corners.
            Assert.Equal(0f, _mgr.LinesMesh.colors[0].a);
            Assert.Equal(1f, _mgr.LinesMesh.colors[2].a);

            _follow.transform.position = Vector3.zero;
            Frame();
            // Around the origin: the head [-4,6] clipped to [-4,5] fades out at its end, and the other line.
            Assert.Equal(2, _mgr.LastVisiableLineCount);
            Assert.Equal(5f, _mgr.LinesMesh.vertices[2].x, 3);
            Assert.Equal(0f, _mgr.LinesMesh.colors[2].a);

            _mgr.RemoveLine(id);
            Frame();
            Assert.Equal(1, _mgr.LastVisiableLineCount);
            Assert.Equal(0f, (_mgr.LinesMesh.vertices[0].x + _mgr.LinesMesh.vertices[1].x) / 2, 3);
        }

        [Fact]
        public void A_short_part_line_stays_whole_and_unfaded()
        {
            var line = Line(-2, 0, 2, 0, true);
            _mgr.AddLine(ref line);
            Assert.False(line.IsPart);
            Frame();
            Assert.Equal(1, _mgr.LastVisiableLineCount);
            Assert.All(_mgr.LinesMesh.colors[..4], c => Assert.Equal(1f, c.a));
        }

        [Fact]
        public void Lines_are_clipped_to_the_view_box()
        {
            var through = Line(-10, -10, 10, 10);
            var outside = Line(6, -10, 6, 10);
            var corner = Line(4, 8, 8, 4); // passes the box's corner region without entering it
            _mgr.AddLine(ref through);
            _mgr.AddLine(ref outside);
            _mgr.AddLine(ref corner);
            Frame();
            Assert.Equal(1, _mgr.LastVisiableLineCount);
            // The diagonal is cut at the corners (-5,-5) and (5,5); the quad sits 0.1 to either side of it.
            Vector3[] v = _mgr.LinesMesh.vertices;
            Assert.Equal(-5f, (v[0].x + v[1].x) / 2, 3);
            Assert.Equal(-5f, (v[0].y + v[1].y) / 2, 3);
            Assert.Equal(5f, (v[2].x + v[3].x) / 2, 3);
            Assert.Equal(5f, (v[2].y + v[3].y) / 2, 3);
        }
    }
}
