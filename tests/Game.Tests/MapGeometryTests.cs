/*
 * Checks the map geometry helpers against points worked out by hand. It covers finding the diamond
 * cell under a world point, packing cell coordinates into int keys and parsing "x:y" strings, and
 * turning a point about the y axis. It also covers point-in-triangle and segment-crossing checks,
 * and trimming part suffixes from bundle names. Only static methods are called, so no world is
 * built.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapGeometryTests
	{
		[Fact]
		public void WorldPointFallsInTheDiamondCellOnItsSideOfTheDiagonal()
		{
			// Cell rectangle (0,0) of 100x50 is split by the diagonal from its top-right to its bottom-left.
			Assert.Equal(new Vector2(0, 0), GeomUtil.WorldPosToCellPos(10, -10, 100, 50));
			// (90,-40) lies past the diagonal near the rectangle's bottom-right corner, so it
			// belongs to the next diamond, (1,1).
			Assert.Equal(new Vector2(1, 1), GeomUtil.WorldPosToCellPos(90, -40, 100, 50));
			// In an odd rectangle the other diagonal splits it.
			Assert.Equal(new Vector2(2, 0), GeomUtil.WorldPosToCellPos(190, -10, 100, 50));
			// Near the bottom-left of odd rectangle 1 the same diamond (1,1) is found, so both
			// rectangles share it.
			Assert.Equal(new Vector2(1, 1), GeomUtil.WorldPosToCellPos(110, -40, 100, 50));
		}

		[Fact]
		public void CellKeysRoundTripAndRotationTurnsAboutY()
		{
			int key = GeomUtil.ConvertPointToKey(3, 5);
			// 196613 is 3 * 65536 + 5.
			Assert.Equal(196613, key);
			Assert.Equal(new Vector2(3, 5), GeomUtil.ConvertKeyToPoint(key));
			Assert.Equal(new Vector2(7, 9), GeomUtil.ConvertKeyToPoint("7:9"));
			Vector3 turned = GeomUtil.rotationPosition(new Vector3(1, 2, 0), 90);
			Assert.Equal(0, turned.x, 4);
			Assert.Equal(2, turned.y, 4);
			Assert.Equal(1, turned.z, 4);
			// With the last argument true the turned point's y is 0.
			Assert.Equal(0, GeomUtil.rotationPosition(new Vector3(1, 2, 0), 90, true).y);
		}

		[Fact]
		public void TrianglesAndSegments()
		{
			Vector3 a = new Vector3(0, 0), b = new Vector3(10, 0), c = new Vector3(0, 10);
			// (5,5) sits on the hypotenuse and counts as inside; (6,6) is just past it.
			Assert.True(GeomUtil.CheckPointInTriangle(a, b, c, new Vector3(5, 5)));
			Assert.False(GeomUtil.CheckPointInTriangle(a, b, c, new Vector3(6, 6)));
			// The three corners lie on one line, and a point on that line still counts as outside.
			Assert.False(GeomUtil.CheckPointInTriangle(a, b, new Vector3(20, 0), new Vector3(5, 0)));
			Assert.True(GeomUtil.IsIntersect(new Vector2(0, 0), new Vector2(10, 10), new Vector2(0, 10), new Vector2(10, 0)));
			Assert.False(GeomUtil.IsIntersect(new Vector2(0, 0), new Vector2(1, 1), new Vector2(5, 0), new Vector2(6, 0)));
			Vector2 p = GeomUtil.GetIntersectPoint(new Vector2(0, 0), new Vector2(10, 10), new Vector2(0, 10), new Vector2(10, 0));
			Assert.Equal(5, p.x, 4);
			Assert.Equal(5, p.y, 4);
			Assert.Equal(2, GeomUtil.ConvertPixelLenToMeter(256, 5, 1280), 4);
		}

		[Fact]
		public void BundleNameDropsThePartSuffix()
		{
			Assert.Equal("ui.assetbundles", PathData.GetBundleName("ui_main_3.assetbundles"));
			Assert.Equal("ui", PathData.GetBundleName("ui_main"));
			// A name without an underscore is left whole.
			Assert.Equal("plain.assetbundles", PathData.GetBundleName("plain.assetbundles"));
		}
	}
}
