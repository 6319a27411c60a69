/*
 * Static 2D geometry helpers for moving along lines and curves, rotating offsets and converting
 * between angles and points. They also test whether a target lies within range, and
 * calcPointInLine and IsInRadiusRange build on the helpers beside them.
 */
using System;
using UnityEngine;


public class PointUtil
{
    /// <summary>
    /// Linear easing in (time, start, change, duration) form: t = 0 gives b and t = d gives b + c.
    /// </summary>
    public static float easeNone(float t, float b, float c, float d)
    {
        return c*t/d + b;
    }

    public static Vector2 calcPointInLine(float p1x, float p1y, float p2x, float p2y, float time, float duration, Func<float,float,float,float,float> func = null)
    {
        // Each axis is eased separately with the same function; for example, time 1 of duration 2
        // from (0,0) to (4,2) gives (2,1).
        if(func == null) func = easeNone;
        float xd = p2x - p1x;
        float yd = p2y - p1y;

        float x = func(time,p1x,xd,duration);
        float y = func(time,p1y,yd,duration);

        return new Vector2(x,y);
    }

    // 二次贝塞尔
    public static Vector2 Lerp(Vector2 p0, Vector2 p1, Vector2 p2, float t)
    {
        // Two linear blends followed by a blend of their results; with p0 (0,0), p1 (2,2), p2
        // (4,0) and t 0.5, r0 is (1,1), r1 is (3,1) and the result is (2,1).
        Vector2 r0 = (1 - t) * p0 + t * p1;
        Vector2 r1 = (1 - t) * p1 + t * p2;

        return (1 - t) * r0 + t * r1;
    }

    public static float rotateOffsetX2(float x1,float y1,float angle)
    {
        return Mathf.Cos(angle) * x1 - y1 * Mathf.Sin(angle);
    }

    public static float rotateOffsetY2(float x1,float y1,float angle){

        return -(Mathf.Cos(angle) * y1 + x1*Mathf.Sin(angle));
    }

    public static void RotatePoint(float x1, float y1, float angle, out float x2, out float y2)
    {
        x2 = rotateOffsetX2(x1, y1, angle);
        y2 = rotateOffsetY2(x1, y1, angle);
    }


    public static Vector2 CalcPointByDegree(float distance, float degree)
    {
        // For example, distance 2 at 90 degrees gives (0,2).
        float angle = Mathf.Deg2Rad * degree;
        return new Vector2(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance);
    }

    public static float CalcAngleDeg(Vector2 p0, Vector2 p1)
    {
        return Mathf.Atan2(p1.y - p0.y, p1.x - p0.x) * 57.29578f;
    }

    public static float CalcAngleDeg(float x0, float y0, float x1, float y1)
    {
        return Mathf.Atan2(y1 - y0, x1 - x0) * 57.29578f;
    }

    //求两点的直线距离
    public static float DistanceOf2Points(float p1x, float p1y, float p2x, float p2y)
    {
        float xd = p2x - p1x;
        float yd = p2y - p1y;

        return Mathf.Sqrt((xd * xd) + (yd * yd));
    }

    // 与形状无关，计算点是否在攻击距离范围内
    public static bool IsInAttackRange(float srcX, float srcY, float targetX, float targetY,float srcAttackRange)
    {
        // Each axis is checked on its own, so the covered area is a square: a target offset by
        // (3,3) with range 3 counts as in range although its distance is about 4.24.
        float ax = Mathf.Abs(targetX - srcX);
        float ay = Mathf.Abs(targetY - srcY);

        if (ax > srcAttackRange)
            return false;
        if (ay > srcAttackRange)
            return false;
        return true;
    }

    // 与形状无关，计算点是否在半径距离范围内
    public static bool IsInRadiusRange(float srcX, float srcY, float targetX, float targetY, float srcAttackRange)
    {
        // A target exactly at the range distance counts as in range.
        float dis = DistanceOf2Points(srcX, srcY, targetX, targetY);
        if (dis > srcAttackRange)
            return false;
        return true;
    }

}
