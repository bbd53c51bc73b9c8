/*
 * Indexes point items in a two-level grid of tiles keyed by the high bits of their fixed-point
 * latitude and longitude. Coordinates are ints in units of 1/500000 degree
 * (LandbaseUnitsConstants.CONST_INT). QuadTree.Add masks the coordinates to find or create a
 * PrimaryTile, then a SecondaryTile inside it, and puts the item in that tile's set. Count,
 * Contains and Remove walk every tile, while QuadFilter walks only tiles whose rectangles overlap
 * a query rectangle and then tests each item's point. Add and QuadFilter both cast items to
 * GeoCoordinate, so items must be GeoCoordinate objects or derive from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuadTree
{
    public static class LandbaseUnitsConstants
    {
        public static int CONST_INT = 500000;
        /// <summary>
        /// Ninety degrees in the same units: 90 × 500000 = 45,000,000.
        /// </summary>
        public static int CONST_QUAD = (90 * CONST_INT);
    }

    public class GeoCoordinate
    {
        /// <summary>
        /// Fixed-point latitude in 1/500000 degree, so 45.0° is stored as 22,500,000.
        /// </summary>
        public int cLatitude;
        public int cLongitude;
        public double DecimalLatitude
        {
            get
            {
                return (double)cLatitude / (double)LandbaseUnitsConstants.CONST_INT;

            }
            set
            {
                // Convert.ToInt32 rounds to the nearest unit (ties to even) rather than
                // truncating, e.g. 45.1234567 × 500000 = 22561728.35 → 22561728; values beyond
                // roughly ±4294° overflow int and throw OverflowException.
                cLatitude = Convert.ToInt32(value * LandbaseUnitsConstants.CONST_INT);
            }
        }
        public double DecimalLongitude
        {
            get
            {
                return (double)cLongitude / (double)LandbaseUnitsConstants.CONST_INT;

            }
            set
            {
                cLongitude = Convert.ToInt32( value * LandbaseUnitsConstants.CONST_INT);
            }

        }
        public GeoCoordinate()
        {
            this.cLatitude = 0;
            this.cLongitude = 0;
        }
        public GeoCoordinate(int pLat, int pLon)
        {
            this.cLatitude = pLat;
            this.cLongitude = pLon;
        }



    }
    /// <summary>
    /// Axis-aligned box in the same fixed-point units; the four-value constructor sorts the corners
    /// so min ≤ max on both axes, which Contains and Intersects assume.
    /// </summary>
    public class GeoRectangle
    {
        public GeoCoordinate cMinLatLon; // The southwest point
        public GeoCoordinate cMaxLatLon; // The northeast point

        public GeoRectangle()
        {
            cMinLatLon = new GeoCoordinate();
            cMaxLatLon = new GeoCoordinate();
        }

        public GeoRectangle(int pLat1, int pLon1, int pLat2, int pLon2)
        {
            cMinLatLon = new GeoCoordinate(Math.Min(pLat1, pLat2), Math.Min(pLon1, pLon2));
            cMaxLatLon = new GeoCoordinate(Math.Max(pLat1, pLat2), Math.Max(pLon1, pLon2));
        }

        /// <summary>
        /// Inclusive on all four edges, so a point on the boundary counts as inside; a null pCoord
        /// throws.
        /// </summary>
        public bool Contains(GeoCoordinate pCoord)
        {
            if (pCoord.cLongitude < this.cMinLatLon.cLongitude)
            {
                return false;
            }
            if (pCoord.cLongitude > this.cMaxLatLon.cLongitude)
            {
                return false;
            }

            if (pCoord.cLatitude < this.cMinLatLon.cLatitude)
            {
                return false;
            }
            if (pCoord.cLatitude > this.cMaxLatLon.cLatitude)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// The boxes are disjoint only if one lies wholly past the other in longitude or latitude;
        /// shared edges or corners count as intersecting.
        /// </summary>
        public bool Intersects(GeoRectangle pRect)
        {

            if (pRect.cMaxLatLon.cLongitude < this.cMinLatLon.cLongitude)
            {
                return false;
            }
            if (pRect.cMinLatLon.cLongitude > this.cMaxLatLon.cLongitude)
            {
                return false;
            }

            if (pRect.cMaxLatLon.cLatitude < this.cMinLatLon.cLatitude)
            {
                return false;
            }
            if (pRect.cMinLatLon.cLatitude > this.cMaxLatLon.cLatitude)
            {
                return false;
            }

            return true;
        }


    }

    public class PrimaryTile
    {
        public GeoRectangle cRectangle;
        /// <summary>
        /// Keeps the top 12 bits, so a masked coordinate is rounded down to a multiple of 2^20
        /// (1,048,576 units, about 2.1°); in two's complement this floors negative values as well,
        /// e.g. -1 becomes -1,048,576.
        /// </summary>
        public static uint primaryMask = 0xFFF00000;
        /// <summary>
        /// 0x000FFFFF = 1,048,575, so base..base+width covers exactly the coordinates that mask to
        /// base.
        /// </summary>
        public static uint primaryWidth = (0xFFFFFFFF ^ primaryMask);
        public Dictionary<uint, SecondaryTile> cSecondaryTiles = new Dictionary<uint, SecondaryTile>();
        public PrimaryTile(int cBaseLat, int cBaseLon, int cSize)
        {
            this.cRectangle = new GeoRectangle(cBaseLat, cBaseLon, cBaseLat + cSize, cBaseLon + cSize);
        }


    }
    public class SecondaryTile
    {
        public GeoRectangle cRectangle;
        /// <summary>
        /// Top 16 bits, so secondary tiles are 2^16 = 65,536 units (about 0.13°) wide and 16 of
        /// them span a primary tile on each axis.
        /// </summary>
        public static uint secondaryMask = 0xFFFF0000;
        /// <summary>
        /// 0x0000FFFF = 65,535, the inclusive span of one secondary tile.
        /// </summary>
        public static uint secondaryWidth = (0xFFFFFFFF ^ secondaryMask);
        /// <summary>
        /// Items placed in this tile; as a HashSet it holds each item once.
        /// </summary>
        public HashSet<Object> cPPLXs = new HashSet<Object>();
        public SecondaryTile(int cBaseLat, int cBaseLon, int cSize)
        {
            this.cRectangle = new GeoRectangle(cBaseLat, cBaseLon, cBaseLat + cSize, cBaseLon + cSize);
        }
    }



    /// <summary>
    /// Lazy view of the items of a QuadTree that fall inside a rectangle; nothing is copied, so
    /// each enumeration reflects the tree's current contents.
    /// </summary>
    public class QuadFilter<T> : IEnumerable<T>
    {
        private GeoRectangle cFilter;
        private QuadTree<T> cBaseQuadTree;
        public QuadFilter(QuadTree<T> pBaseQuadTree, GeoRectangle pFilter)
        {
            this.cBaseQuadTree = pBaseQuadTree;
            this.cFilter = pFilter;
        }
        #region IEnumerable<T> Members

        /// <summary>
        /// Prunes by primary and then secondary tile rectangle before testing each item's own
        /// point, so items in partly covered tiles are still checked one by one. Adding to or
        /// removing from the tree during enumeration makes the dictionary or set enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (var primary in this.cBaseQuadTree.cPrimaryTiles)
            {
                if (primary.Value.cRectangle.Intersects(cFilter))
                {
                    foreach (var secondary in primary.Value.cSecondaryTiles)
                    {
                        if (secondary.Value.cRectangle.Intersects(cFilter))
                        {
                            foreach (T item in secondary.Value.cPPLXs)
                            {
                                // An item that is not a GeoCoordinate becomes null here and makes
                                // Contains throw.
                                if (cFilter.Contains(item as GeoCoordinate))
                                {
                                    yield return item;
                                }
                            }
                        }
                    }
                }
            }


        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
    /// <summary>
    /// Storage is only the tile hierarchy, so enumeration order follows dictionary and set order
    /// rather than position.
    /// </summary>
    public class QuadTree<T> : ICollection<T>
    {

        public Dictionary<uint, PrimaryTile> cPrimaryTiles = new Dictionary<uint, PrimaryTile>();

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var primary in cPrimaryTiles)
            {
                foreach (var secondary in primary.Value.cSecondaryTiles)
                {

                    foreach (T item in secondary.Value.cPPLXs)
                    {
                        yield return item;
                    }
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<T> Members




        /// <summary>
        /// Each key is the masked latitude shifted right 16 bits OR-ed with the masked longitude,
        /// which keeps the two parts in separate bits: latitude in bits 4–15 and longitude in bits
        /// 20–31 for a primary key, 0–15 and 16–31 for a secondary key. Example: latitude
        /// 22,500,000 (45°) masks to 22,020,096 (0x01500000), contributing 0x0150 to the primary
        /// key.
        /// </summary>
        public void Add(T pItemToIndex)
        {
            // Precondition: T is GeoCoordinate or derives from it; otherwise item is null and the
            // next line throws NullReferenceException.
            GeoCoordinate item = pItemToIndex as GeoCoordinate;
            int lPrimaryBaseLat = item.cLatitude & (int)PrimaryTile.primaryMask;
            int lPrimaryBaseLon = item.cLongitude & (int)PrimaryTile.primaryMask;
            uint pKey = (uint)lPrimaryBaseLat;
            pKey >>= 16;
            pKey |= (uint)lPrimaryBaseLon;
            PrimaryTile pTile=null;
            if (!this.cPrimaryTiles.TryGetValue(pKey,out pTile))
            {
                // Created on first use; its rectangle starts at the masked base and spans
                // primaryWidth units, matching every coordinate that masks to this key.
                pTile = new PrimaryTile(lPrimaryBaseLat, lPrimaryBaseLon,(int)PrimaryTile.primaryWidth);
                this.cPrimaryTiles.Add(pKey, pTile);
            }

            int lSecondaryBaseLat = item.cLatitude & (int)SecondaryTile.secondaryMask;
            int lSecondaryBaseLon = item.cLongitude & (int)SecondaryTile.secondaryMask;
            uint sKey = (uint)lSecondaryBaseLat;
            sKey >>= 16;
            sKey |= (uint)lSecondaryBaseLon;
            SecondaryTile sTile = null;
            if (!pTile.cSecondaryTiles.TryGetValue(sKey, out sTile))
            {
                sTile = new SecondaryTile(lSecondaryBaseLat, lSecondaryBaseLon, (int)SecondaryTile.secondaryWidth);
                pTile.cSecondaryTiles.Add(sKey, sTile);
            }
            // Adding an item already in this set does nothing. The tile is chosen from the
            // coordinates at this moment, so changing an item's coordinates later leaves it in the
            // old tile.
            sTile.cPPLXs.Add(pItemToIndex);
        }


        /// <summary>
        /// Dropping the tiles drops every item with them.
        /// </summary>
        public void Clear()
        {
            this.cPrimaryTiles.Clear();
        }

        /// <summary>
        /// Scans every secondary tile instead of computing the item's key, so it finds items even
        /// if their coordinates changed after Add; cost grows with the number of tiles.
        /// </summary>
        public bool Contains(T item)
        {
            foreach (var primary in cPrimaryTiles)
            {
                foreach (var secondary in primary.Value.cSecondaryTiles)
                {
                    if (secondary.Value.cPPLXs.Contains(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes in enumeration order without checking the array length; a too-small array makes
        /// the indexer throw IndexOutOfRangeException after earlier slots are already filled.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        /// <summary>
        /// Recomputed on every read by summing the set sizes of all secondary tiles.
        /// </summary>
        public int Count
        {
            get
            {
                int cCount = 0;
                foreach (var primary in cPrimaryTiles)
                {
                    foreach (var secondary in primary.Value.cSecondaryTiles)
                    {
                        cCount += secondary.Value.cPPLXs.Count;
                    }
                }
                return cCount;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first match found and stops; emptied tiles stay in their dictionaries and
        /// still take part in later scans.
        /// </summary>
        public bool Remove(T item)
        {
            foreach (var primary in cPrimaryTiles)
            {
                foreach (var secondary in primary.Value.cSecondaryTiles)
                {
                    if (secondary.Value.cPPLXs.Remove(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
