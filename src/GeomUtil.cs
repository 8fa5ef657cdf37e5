/*
 * Static geometry helpers for the world map: rotating a point about y, a barycentric
 * point-in-triangle test, packing cell coordinates into int keys, mapping between world positions
 * and a diamond cell lattice, and clipping a segment to an axis-aligned rectangle.
 * WorldPosToCellPos picks a cell with CheckPointInTriangle. GetCrossRectangleLinePoint finds edge
 * crossings with IsIntersect and GetIntersectPoint, both built on the 2D cross product in
 * multiply, with IsOn for touching endpoints. MapCellDataManager builds its cache keys with
 * ConvertPointToKey.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 提供计算 多边形，线段 等计算
/// </summary>
public class GeomUtil
{
    public GeomUtil()
    {

    }

    /// <summary>
    /// 绕y轴旋转
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    static public Vector3 rotationPosition(Vector3 pos, float angle)
    {
        return rotationPosition(pos, angle, false);
    }

    /// <summary>
    /// pos is a copy of the caller's Vector3, so both paths return a new value; the difference is
    /// that createNew zeroes y, while the other path keeps pos.y.
    /// </summary>
    static public Vector3 rotationPosition(Vector3 pos, float angle, bool createNew)
    {
        // Degrees to radians, then a standard 2D rotation in the x–z plane. Example: angle 90 and
        // pos (1, y, 0) give cos 0 and sin 1, so new_x is 0 and new_z is 1.
        float curAngle = angle * (float)Math.PI / 180;
        float new_x = Mathf.Cos(curAngle) * pos.x - Mathf.Sin(curAngle) * pos.z;
        float new_z = Mathf.Cos(curAngle) * pos.z + Mathf.Sin(curAngle) * pos.x;
        if (createNew)
        {
            return new Vector3(new_x, 0, new_z);
        }
        else
        {
            pos.x = new_x;
            pos.z = new_z;
            return pos;
        }
    }


    /**
	 * 检测一个点是否在三角形内
	 * CheckPointInTriangle
	 * @param A,B,C   三角形的三个顶点坐标
	 * @param P	需要检测的点
	 * @return true 在	false 不在
	 */
    static public bool CheckPointInTriangle(Vector3 A, Vector3 B, Vector3 C, Vector3 P)
    {
        // Barycentric test: P - A is written as u·(C - A) + v·(B - A), and the point is inside,
        // edges included, when u and v are both in 0..1 and u + v <= 1. It works on 3D vectors, so
        // the z of all four points takes part.
        Vector3 v0 = C - A;
        Vector3 v1 = B - A;
        Vector3 v2 = P - A;

        float dot00 = Vector3.Dot(v0, v0);
        float dot01 = Vector3.Dot(v0, v1);
        float dot02 = Vector3.Dot(v0, v2);
        float dot11 = Vector3.Dot(v1, v1);
        float dot12 = Vector3.Dot(v1, v2);

        float inverDeno = 1 / (dot00 * dot11 - dot01 * dot01);

        float u = (dot11 * dot02 - dot01 * dot12) * inverDeno;
        if (u < 0 || u > 1) return false;

        float v = (dot00 * dot12 - dot01 * dot02) * inverDeno;
        if (v < 0 || v > 1) return false;

        return u + v <= 1;
    }

    // 转换一个格子的 X与Y 坐标 在哈希表的 KEY 值
    static public int ConvertPointToKey(int xPos, int yPos)
    {
        // Packs x into the high 16 bits and y into the low 16. Example: (3, 5) gives 196608 | 5 =
        // 196613. y must be in 0..65535, because a negative y is sign-extended and its high bits
        // overwrite x.
        return (xPos << 16) | (yPos);
    }

    // 将哈希表的 KEY 值转换为格子的 X与Y 坐标
    static public Vector2 ConvertKeyToPoint(int key)
    {
        // Inverse of ConvertPointToKey: 196613 >> 16 is 3 and 196613 & 65535 is 5.
        return new Vector2(key >> 16, key & 65535);
    }

    // 将 "X:Y" 形式的 KEY 字符串转换为格子的 X与Y 坐标
    static public Vector2 ConvertKeyToPoint(string keyStr)
    {
       // int.Parse throws on non-numeric parts, and a string without ':' leaves strpos with one
       // element, so strpos[1] throws.
       string[] strpos = keyStr.Split(':');
       return new Vector2(int.Parse(strpos[0]), int.Parse(strpos[1]));
    }

    //pixelLen = cameraPixelHeight / (cameraSize * 2) * metersLen
    static public float ConvertPixelLenToMeter(float pixelLen, float cameraSize, float cameraPixelHeight)
    {
        // Solves the formula above for metersLen. Example: cameraSize 5 and cameraPixelHeight 640
        // give 64 pixels per unit, so 128 pixels become 2 units.
        return  pixelLen / (cameraPixelHeight / (cameraSize * 2)); 
    }

    // 获得 一个 SCENE世界坐标 的点 转换 到对应格子的 位置
    static public Vector2 WorldPosToCellPos(float xPos, float yPos, float cellWidth, float cellHeight)
    {

        Vector2 retPt = new Vector2();
        // Cells form a diamond lattice: each cellWidth by cellHeight rectangle is cut by a
        // diagonal into two triangles that belong to different cells. y is negated so that rows
        // grow downward, as cell rows do.
        int xPart = (int)Mathf.Floor(xPos / cellWidth);
        int yPart = (int)Mathf.Floor(-yPos / cellHeight);
        // The parity of xPart + yPart decides which diagonal cuts this rectangle. For a negative
        // odd sum C# gives -1, which still falls to the else branch.
        if ((xPart + yPart) % 2 == 0)
        {
            // Even: the triangle with corners (xPart, yPart), (xPart+1, yPart), (xPart, yPart+1)
            // in cell units belongs to (xPart, yPart), the rest to (xPart+1, yPart+1). Example:
            // cell size 1 by 0.5 and world point (0.2, -0.1) give xPart 0, yPart 0 and a
            // barycentric sum of 0.2 + 0.2 = 0.4, so cell (0, 0).
            if (CheckPointInTriangle(new Vector3(xPart * cellWidth, yPart * cellHeight),
                                                        new Vector3((xPart + 1) * cellWidth, yPart * cellHeight),
                                                        new Vector3(xPart * cellWidth, (yPart + 1) * cellHeight),
                                                        new Vector3(xPos, -yPos)))
            {
                retPt.Set(xPart, yPart);
            }
            else
            {
                retPt.Set(xPart + 1, yPart + 1);
            }
        }
        else
        {
            // Odd: the triangle with corners (xPart, yPart), (xPart+1, yPart), (xPart+1, yPart+1)
            // belongs to (xPart+1, yPart), the rest to (xPart, yPart+1).
            if (CheckPointInTriangle(new Vector3(xPart * cellWidth, yPart * cellHeight),
                                                        new Vector3((xPart + 1) * cellWidth, yPart * cellHeight),
                                                        new Vector3((xPart + 1) * cellWidth, (yPart + 1) * cellHeight),
                                                        new Vector3(xPos, -yPos)))
            {
                retPt.Set(xPart + 1, yPart);
            }
            else
            {
                retPt.Set(xPart, yPart + 1);
            }
        }

        return retPt;
    }

    // 将格子的XY坐标指位转换为世界坐标位置
    static public Vector2 CellPosToWorldPos(int cellX, int cellY, float cellWidth, float cellHeight)
    {
        // Plain scaling of the cell indices; unlike WorldPosToCellPos, it does not negate y.
        return new Vector2() {x = cellX * cellWidth, 
                                        y = cellY * cellHeight};
    }

    // 取得与矩形框相交的线
    static public Vector2[] GetCrossRectangleLinePoint(Vector2 tl, //Top Left
                                                                                Vector2 tr, //Top Right
                                                                                Vector2 br, // Buttom Right
                                                                                Vector2 bl, // Buttom Left
                                                                                Vector2 startPt,
                                                                                Vector2 endPt)
    {
        // 0 means neither end is inside, 1 only the start, 2 only the end, 3 both. The inside test
        // is inclusive and takes tl.y as the top, so it expects y to grow upward.
        int startInRect = 0;
        bool isStartIn = startPt.x >= tl.x && startPt.x <= tr.x && startPt.y <= tl.y && startPt.y >= bl.y;
        bool isEndIn = endPt.x >= tl.x && endPt.x <= tr.x && endPt.y <= tl.y && endPt.y >= bl.y;
        if(isStartIn && isEndIn)
        {
            startInRect = 3;
            return new Vector2[]{startPt, endPt};
        }
        else if(isStartIn)
        {
            startInRect = 1; // start in rect
        }
        else if(isEndIn)
        {
            startInRect = 2; // end in rect
        }
        else
        {
            startInRect = 0; // out rect
        }

        Vector2 intersectPt_tp, 
                intersectPt_tr,
                intersectPt_bl,
                intersectPt_tl;
        int intersectCount = 0;
        ArrayList intersectPoints = new ArrayList();
        // Edges are tested top, right, bottom, left, and hits are kept in that order, so
        // intersectPoints[0] is the first edge hit in this order, not necessarily the nearest.
        if(IsIntersect(startPt, endPt, tl,  tr))
        {
            // 上边框
            intersectPt_tp = GetIntersectPoint(startPt, endPt, tl, tr);
            intersectCount ++ ;
            intersectPoints.Add(intersectPt_tp);
        }
        if(IsIntersect(startPt, endPt, tr,  br))
        {
            // 右边框
            intersectPt_tr = GetIntersectPoint(startPt, endPt, tr, br);
            intersectCount ++ ;
            intersectPoints.Add(intersectPt_tr);
        }
        if(IsIntersect(startPt, endPt, bl,  br))
        {
            // 下边框
            intersectPt_bl = GetIntersectPoint(startPt, endPt, bl, br);
            intersectCount ++ ;
            intersectPoints.Add(intersectPt_bl);
        }
        if(IsIntersect(startPt, endPt, tl,  bl))
        {
            // 左边边框
            intersectPt_tl = GetIntersectPoint(startPt, endPt, tl, bl);
            intersectCount ++ ;
            intersectPoints.Add(intersectPt_tl);
        }
        if(intersectCount == 0)
        {
            // No edge was crossed and the ends are not both inside, so the segment misses the
            // rectangle.
            return null;
        }
        else
        {
            Vector2 outStart, outEnd;
            if(startInRect == 3)
            {
                outStart = startPt;
                outEnd = endPt;
            }
            else if(startInRect == 1)
            {
                // With one end inside there is one edge crossing, so the first hit becomes the
                // other end of the clipped segment.
                outStart = startPt;
                outEnd = (Vector2)intersectPoints[0];
            }
            else if(startInRect == 2)
            {
                outStart = (Vector2)intersectPoints[0];
                outEnd = endPt;
            }
            else
            {
                // Both ends outside: the two hits are ordered by distance from startPt, so the
                // result keeps the input's direction.
                if((Vector2.Distance(startPt, (Vector2)intersectPoints[0])) < (Vector2.Distance(startPt, (Vector2)intersectPoints[1])))
                {
                    outStart = (Vector2)intersectPoints[0];
                    outEnd = (Vector2)intersectPoints[1];
                }
                else
                {
                    outStart = (Vector2)intersectPoints[1];
                    outEnd = (Vector2)intersectPoints[0];   
                }
            }
            return new Vector2[]{outStart, outEnd};
        }
    }
 
    /// <summary>
    /// f1 and f2 give the sides of p1 and p2 relative to line p3-p4, and f3 and f4 the sides of p3
    /// and p4 relative to p1-p2; opposite signs both ways mean a proper crossing. Collinear
    /// segments return false. A single zero together with IsOn counts a touching endpoint as a hit.
    /// </summary>
    static public bool IsIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        float f1 = multiply(p1, p4, p3);
        float f2 = multiply(p2, p4, p3);
        float f3 = multiply(p3, p2, p1);
        float f4 = multiply(p4, p2, p1);
        if ((f1 == 0 && f2 == 0) || (f3 == 0 && f4 == 0))
            return false;
        if (f1 * f2 < 0 && f3 * f4 < 0)
            return true;
        if (f1 == 0 && IsOn(p1, p4, p3))
            return true;
        if (f2 == 0 && IsOn(p2, p4, p3))
            return true;
        if (f3 == 0 && IsOn(p3, p2, p1))
            return true;
        if (f4 == 0 && IsOn(p4, p2, p1))
            return true;
        return false;
    }

    static public Vector2 GetIntersectPoint(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        // nS1 and nS2 are the distances of p3 and p4 from line p1-p2, scaled alike, so the
        // crossing splits p3-p4 in the ratio nS1 : nS2. Example: p1 (0,0), p2 (2,0), p3 (1,1) and
        // p4 (1,-3) give nS1 2, nS2 6, rScale 1/3 and the point (1, 0).
        float nS1 = _fArea(p1, p2, p3);
        float nS2 = _fArea(p1, p2, p4);
        // nS2 of zero means p4 lies on line p1-p2, so p4 itself is the crossing.
        if (nS2 == 0)
            return new Vector2(p4.x, p4.y);

        float rScale = nS1 / nS2;
        return new Vector2((p3.x + rScale * p4.x) / (1 + rScale), (p3.y + rScale * p4.y) / (1 + rScale));
    }

    static private float multiply(Vector2 p1, Vector2 p2, Vector2 p0)
    {
        // z component of (p1 - p0) × (p2 - p0): positive when p2 is counterclockwise of p1 around
        // p0 in y-up axes, zero when the three points are collinear.
        return ((p1.x - p0.x) * (p2.y - p0.y) - (p2.x - p0.x) * (p1.y - p0.y));
    }

    /// <summary>
    /// 返回三角形面积的绝对值
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    static private float _fArea(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        return Mathf.Abs(_area(p1, p2, p3));
    }

    static private float _area(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        // Equals twice the signed triangle area; the factor of two cancels in the ratio
        // GetIntersectPoint uses.
        return multiply(p2, p3, p1);
    }

    // 判断 PT1 Is Between pt2 - pt3 是不是在之间存在
    static bool IsOn(Vector2 checkPt, Vector2 endPt, Vector2 startPt)
    {
        // Checks only the inclusive bounding box of startPt-endPt. Callers use it right after a
        // zero cross product, where the point is already collinear, so box containment means it
        // lies on the segment.
        float maxX = 0f, maxY = 0f, minX = 0f, minY = 0f;

        if (startPt.x < endPt.x)
        {
            minX = startPt.x;
            maxX = endPt.x;
        }
        else
        {
            minX = endPt.x;
            maxX = startPt.x;
        }

        if (startPt.y < endPt.y)
        {
            minY = startPt.y;
            maxY = endPt.y;
        }
        else
        {
            minY = endPt.y;
            maxY = startPt.y;
        }

        if (	checkPt.x < minX || checkPt.x > maxX 
            || checkPt.y < minY || checkPt.y > maxY)
        {
            return false;
        }

        return true;
    }
}
