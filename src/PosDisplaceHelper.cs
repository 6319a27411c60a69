/*
 * Spreads units around targets so they do not stack. A lazily created shared instance hands out
 * three kinds of offset: square-ring offsets, a hero offset that grows with troop count, and slots
 * on a circle around an enemy. Circle slots are reserved per enemy cell and radius in
 * roundDesiredPosLock, each with an expiry time. Update drops expired reservations and empty sets,
 * and it prunes the square request lists in the same way. All timing uses UIService time.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PosDisplaceHelper
{
    private static PosDisplaceHelper _instance;
    
    public static PosDisplaceHelper getInstance()
    {
        if (_instance == null)
        {
            _instance = new PosDisplaceHelper();
        }

        return _instance;
    }

    private class PosRequestVO
    {
        public float exptime;
        public Vector3 desirePos;
        public Vector2 offsetPos;
    }

    /// Lock需要注意锁的Key不应该依赖于博士的动态位置，位置变化时会很容易发生Key冲突，
    /// 博士周围的小怪的显示的方块，从引用的角度来说，死亡的小怪是应该保持显示的，但由于逻辑简介，不会显示
    private Dictionary<int, List<PosRequestVO>> squareDesiredPosLock = new Dictionary<int, List<PosRequestVO>>();
    private readonly Dictionary<int, Dictionary<int, float>> roundDesiredPosLock = new Dictionary<int, Dictionary<int, float>>();

    private int GetPosKey(int colX, int rowY)
    {
        return colX * 10000 + rowY;
    }
    
    private List<Vector2> preComputedSquareOffsetList = null;

    public Vector2 CalcSquareOffset(int index)
    {
        // 先遍历所有非中间的方框的外边，然后再取模
        if (preComputedSquareOffsetList == null)
        {
            // The list is built once, on first use. Each ring rect (2, 4 … 14) is the border of a
            // square centred on (0, 1) that reaches rect/2 each way. A ring holds 4 × rect points,
            // walked up the left edge, across the top, down the right edge and back along the
            // bottom. The seven rings give 224 offsets in total.
            preComputedSquareOffsetList = new List<Vector2>();

            for (var rect = 2; rect < 16; rect += 2)
            {
                var wideHalf = rect / 2;
                var xmin = -wideHalf;
                var xmax = wideHalf+1;
                var ymax = wideHalf;
                var ymin = -wideHalf+1;

                for (var newY = ymin; newY < xmax; newY++)
                {
                    preComputedSquareOffsetList.Add(new Vector2(xmin, newY));
                }

                for (var newX = xmin; newX < ymax; newX++)
                {
                    preComputedSquareOffsetList.Add(new Vector2(newX, xmax));
                }

                for (var newY = xmax; newY > ymin; newY--)
                {
                    preComputedSquareOffsetList.Add(new Vector2(ymax, newY));
                }

                for (var newX = ymax; newX > xmin; newX--)
                {
                    preComputedSquareOffsetList.Add(new Vector2(newX, ymin));
                }
            }
        }

        // The index wraps modulo 224: index 0 is (-1, 0), index 7 is (0, 0), index 8 starts the
        // second ring at (-2, -1), and index 224 returns to (-1, 0).
        return preComputedSquareOffsetList[index % preComputedSquareOffsetList.Count];
    }

    private const float INTERVAL = 1.5f;
    private float lastUpdateTime = 0;

    public Vector2 CalcHeroOffset(int troopNum)
    {
        // The distance is √n × 0.5 + 1.5, with a minimum of 2, and the returned offset is how far
        // it exceeds 2, pointed along −y. For example, 16 troops give 3.5 and an offset of (0,
        // -1.5), while 0 or 1 troops give (0, 0).
        var hero2TroopDist = Mathf.Clamp(Mathf.Pow(troopNum, 0.5f) *0.5f+1.5f, 2, float.MaxValue);
        return new Vector2(0, -(hero2TroopDist-2));
    }

    public void Update()
    {
        var timeCurr = UIService.getInstance().time;

        if (timeCurr - lastUpdateTime > INTERVAL)
        {
            // 优化，以免destroy数据残留
            foreach (var kv in squareDesiredPosLock)
            {
                var lockList = kv.Value;
                // The walk goes backwards so that RemoveAt does not shift entries that are still
                // to be checked.
                for (var i = lockList.Count-1; i >= 0; i--)
                {
                    var posRequestLkVO = lockList[i];
                    if (posRequestLkVO.exptime < timeCurr)
                    {
                        lockList.RemoveAt(i);
                    }
                }
            }

            var emptyKeys = new List<int>();
            foreach (var kv in roundDesiredPosLock)
            {
                var lockedSet = kv.Value;
                // Keys are gathered first and removed afterwards, because a Dictionary cannot
                // change while it is being enumerated. Emptied sets are dropped in the same two
                // steps.
                var removeKeys = new List<int>();

                foreach (var lockedSetItem in lockedSet)
                {
                    if (lockedSetItem.Value < timeCurr)
                    {
                        removeKeys.Add(lockedSetItem.Key);
                    }
                }

                foreach (var removeKey in removeKeys)
                {
                    lockedSet.Remove(removeKey);
                }

                if (lockedSet.Count == 0)
                {
                    emptyKeys.Add(kv.Key);
                }
            }

            foreach (var emptyKey in emptyKeys)
            {
                roundDesiredPosLock.Remove(emptyKey);
            }
        }
    }

    private int WorldPosToRoundKey(Vector3 worldPos, float attackRadius)
    {
        int x = Mathf.RoundToInt(worldPos.x);
        int z = Mathf.RoundToInt(worldPos.z);
				
        // The radius fills the millions, rounded z the thousands and rounded x the units: radius 2
        // at (3.4, 5.6) gives 2006003.
        return (int) attackRadius * 1000000 + z * 1000 + x;
    }

    public Vector3 RoundToDesireEnemyPos(Vector3 enemyPos, Vector3 myPos, float attackRadius)
    {
        var timeCurr = UIService.getInstance().time;

        var attackRadiusFloor = Mathf.FloorToInt(attackRadius);

        var key = WorldPosToRoundKey(enemyPos, attackRadiusFloor);

        Dictionary<int, float> roundPosLockedSet = null;
        if (!roundDesiredPosLock.ContainsKey(key))
        {
            roundPosLockedSet = roundDesiredPosLock[key] = new Dictionary<int, float>();
        }
        else
        {
            roundPosLockedSet = roundDesiredPosLock[key];
        }
			
        // This is the vector from the enemy to this unit. Its angle in the xz plane, between −π
        // and π, picks the slot that faces this unit.
        var myPosToEnemyPosVec3 = myPos - enemyPos;
        // 以自己为参考，求出怪物的弧度
        var monsterRadAngle = Mathf.Atan2(myPosToEnemyPosVec3.z, myPosToEnemyPosVec3.x);
			
        // 计算过期时间
        float expTime = timeCurr + INTERVAL; 

        // 比如半径为2的圈，应该有13个保留的点
        var roundOffsetList = CalcRoundOffsetCache(attackRadiusFloor);

        var lockNum = roundPosLockedSet.Count;
        // The slot is floor(angle / 2π × count), with negative results wrapped. For radius 2 there
        // are 13 slots: an angle of π/2 gives slot 3, and −π/2 gives −4, which wraps to 9.
        var desireOffsetLockIndex = Mathf.FloorToInt(monsterRadAngle/ (2 * Mathf.PI) * roundOffsetList.Count);
        if (desireOffsetLockIndex<0) desireOffsetLockIndex += roundOffsetList.Count;
			
        var index = desireOffsetLockIndex;
			
        // When the set already holds slots, probing tries d, d+1, d−1, d+2 and so on, keeping the
        // first slot that is not reserved. For example, with d = 3 and slots 3 and 4 taken, slot 2
        // is chosen. If every probed slot is taken, the last one tried, d − (half − 1), is reused.
        if (lockNum > 0)
        {
            var halfCount = roundOffsetList.Count / 2;
            // 伪线性探测，寻找弧度最接近的点，半数以内若未找到则会选取半圈的点位
            for (var halfStep = 0; halfStep < halfCount; halfStep++)
            {
                index = (desireOffsetLockIndex + halfStep) % roundOffsetList.Count;
					
                if (!roundPosLockedSet.ContainsKey(index))
                {
                    break;
                }

                index = desireOffsetLockIndex - halfStep;
                if (index < 0) index += roundOffsetList.Count;
					
                if (!roundPosLockedSet.ContainsKey(index))
                {
                    break;
                }
            }
        }

        var offset = roundOffsetList[index % roundOffsetList.Count];
        // Reserving a slot sets its expiry to now plus INTERVAL (1.5 s), after which Update frees
        // it. The offset moves the position in x and z and keeps the enemy's y.
        roundPosLockedSet[index] = expTime;
        return new Vector3(enemyPos.x+offset.x, enemyPos.y, enemyPos.z+ offset.y);
    }

    private Dictionary<int, List<Vector2>> preComputedRoundOffsetListByR = new Dictionary<int, List<Vector2>>();

    /// <summary>
    /// Returns ceil(2πr) evenly spaced points on a circle of radius r, starting on +x and turning
    /// toward +y; for r = 1 that is 7 points about 51.4° apart. Each list is built once per r, and
    /// the same instance is returned on later calls.
    /// </summary>
    private List<Vector2> CalcRoundOffsetCache(int r)
    {
        List<Vector2> roundOffsetList = null;
        
        if (!preComputedRoundOffsetListByR.ContainsKey(r))
        {
            roundOffsetList = new List<Vector2>();
            preComputedRoundOffsetListByR[r] = roundOffsetList;
            // r=0 yields the one point at the centre, so the caller's indexing by Count holds.
            int roundCount = Mathf.Max(1, Mathf.CeilToInt(2 * Mathf.PI * r));
            float step = Mathf.Deg2Rad * (360f / (roundCount));
            float angle = 0;
            for (var i = 0; i < roundCount; i++)
            {
                float y = Mathf.Sin(angle) * r;
                float x = Mathf.Cos(angle) * r;
                roundOffsetList.Add(new Vector2(x, y));

                angle += step;
            }
        }
        else
        {
            roundOffsetList = preComputedRoundOffsetListByR[r];
        }

        return roundOffsetList;
    }
}
