using System.Linq;
using QuadTree;
using Xunit;

namespace Tests
{
    public class QuadTreeTests
    {
        static GeoCoordinate At(double pLatitude, double pLongitude)
        {
            return new GeoCoordinate { DecimalLatitude = pLatitude, DecimalLongitude = pLongitude };
        }

        /// <summary>Poles indexed by tile (west and south of zero too) are counted and found again, a rectangle query gives
        /// those inside it (edges included) across tile borders, and a removed pole is gone from both.</summary>
        [Fact]
        public void IndexesCoordinatesAndQueriesARectangle()
        {
            GeoCoordinate[] lPoles = { At(45.50, -122.60), At(45.52, -122.75), At(45.70, -122.60), At(-33.90, 151.20), At(45.60, -122.50) };
            QuadTree<GeoCoordinate> lTree = new QuadTree<GeoCoordinate>();
            foreach (GeoCoordinate lPole in lPoles) lTree.Add(lPole);
            lTree.Add(lPoles[0]);
            Assert.Equal(5, lTree.Count);
            Assert.True(lPoles.All(lTree.Contains));
            Assert.Equal(lPoles.OrderBy(p => p.cLatitude), lTree.OrderBy(p => p.cLatitude));

            GeoRectangle lArea = new GeoRectangle(At(45.45, -122.50).cLatitude, At(45.45, -122.50).cLongitude, At(45.60, -122.80).cLatitude, At(45.60, -122.80).cLongitude);
            Assert.Equal(new[] { lPoles[0], lPoles[1], lPoles[4] }, new QuadFilter<GeoCoordinate>(lTree, lArea).OrderBy(p => p.cLatitude));

            Assert.True(lTree.Remove(lPoles[1]));
            Assert.Equal(4, lTree.Count);
            Assert.Equal(new[] { lPoles[0], lPoles[4] }, new QuadFilter<GeoCoordinate>(lTree, lArea).OrderBy(p => p.cLatitude));
        }
    }
}
