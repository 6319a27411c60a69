/*
 * Finds a grid route by A* search, stepping only between orthogonal neighbours and skipping cells
 * that the supplied obstruction callback rejects. FindNear seeds the start node, then repeatedly
 * pops the lowest-scoring open node and expands its neighbours through getArounds, either opening
 * them or lowering their cost. Node data lives in parallel lists indexed by an id assigned in
 * opening order. m_openList is a binary min-heap of those ids, kept in order by aheadNote and
 * backNote. Per-cell open, closed and id flags sit in dictionaries keyed by calcCoordKey and are
 * reset at the start of every search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

public class PathFinder
{
    /// <summary>
    /// Counts heap pops; once the count goes past this limit, FindNear gives up and returns an
    /// empty list.
    /// </summary>
    private static int TRACKFINDER_MAXTRY = 20000; //查找的最大尝试次数

    private static int TRACKFINDER_COST_STRAIGHT = 10;  //水平垂直的移动代价
	
    private static int TRACKFINDER_COST_DIAGONAL = 14; //斜方向的移动代价
	
    /// <summary>
    /// Binary min-heap of node ids ordered by path score: 1-based heap position p is stored at
    /// index p-1, and its children are at positions 2p and 2p+1.
    /// </summary>
    private List<int> m_openList = new List<int>();
    /// <summary>
    /// m_xList through m_fatherList are parallel lists indexed by node id, so the data for id n
    /// sits at index n in each list; ids are not reused within a search.
    /// </summary>
    private List<int> m_xList = new List<int>();
    private List<int> m_yList = new List<int>();
    private List<int> m_pathScoreList = new List<int>();
    private List<int> m_movementCostList = new List<int>();
    private List<int> m_fatherList = new List<int>();
    /// <summary>
    /// Maps a cell key to the id opened for that cell, so an open node's cost can be updated in
    /// place.
    /// </summary>
    private Dictionary<int,int> m_noteMap_openId = new Dictionary<int, int>();
    private Dictionary<int,bool> m_noteMap_isOpen = new Dictionary<int, bool>();
    private Dictionary<int,bool> m_noteMap_isClose = new Dictionary<int, bool>();
    /// <summary>
    /// Only cells with 0 &lt;= x &lt; cols and 0 &lt;= y &lt; rows get dictionary entries, which is
    /// 40000 keys per map at 200 by 200, rebuilt on every search.
    /// </summary>
    private int m_colsTotal = 200;
    private int m_rowsTotal = 200;
    private int m_openCount;
    private int m_openId;

    /// <summary>
    /// Every caller shares this one instance, and each search overwrites its lists and maps.
    /// </summary>
    private static PathFinder _sharedInstance;

    public static PathFinder GetSharedInstance()
    {
        if (_sharedInstance ==null)
        {
            _sharedInstance = new PathFinder();
        }

        return _sharedInstance;
    }

    private Func<int, int, bool> isObstruct;
    
    /// <summary>
    /// Must be set before any search. The callback returns true for blocked cells and must also
    /// report cells outside the grid as blocked, or getArounds looks them up in the closed map and
    /// the missing key throws.
    /// </summary>
    public void SetObsProvider(Func<int,int,bool> obsProvider)
    {
        this.isObstruct = obsProvider;
    }
    
    public List<Vector2> Find(int sx,int sy,int tox,int toy)
    {
        return FindNear(sx,sy,tox,toy,0);
    }

    /// <summary>
    /// Distance is Manhattan. The search ends at the first popped node within that distance of the
    /// target, and the returned path runs from the step after the start to that node.
    /// </summary>
    public List<Vector2> FindNear(int sx,int sy,int tx,int ty,int distance)
	{
        // 1.声明路径存储器
        List<Vector2> path = new List<Vector2>();
		
		// 2.初始化OPEN和CLOSE列表
        initLists();
		m_openCount = 0;
		m_openId = -1;
		// The start node gets id 0 and father 0, which is its own id, with zero cost and zero
		// score.
		openNote(sx,sy, 0, 0, 0);

        // 5.进入主循环
        int count = 0;
		int currId,currX,currY;
        List<int> adlacents = new List<int>();
		while(m_openCount > 0) 
		{
			if(++count > TRACKFINDER_MAXTRY)
			{
				return path;
			}
            
            // 6.找到open表的第一个点
			currId = m_openList[0];
			/**
             * 7.将其保存到close表
             */
            closeNote(currId);
			currX = m_xList[currId];
			currY = m_yList[currId];
			
			// Example: with target (5,5) and distance 2, the node (4,4) gives 1 + 1 = 2, so the
			// search stops there.
			if(Math.Abs(currX - tx) + Math.Abs(currY - ty) <= distance)
			{
				path = getPath(sx, sy, currId);
                
                // getPath leaves out the start cell, so when the start itself is within distance
                // the list comes back empty and the start is added on its own.
                if (path.Count <=0)
                {
                    path.Add(new Vector2(sx,sy));
                }
				return path;
			}
			
			
			
			int movementCostNew, pathScoreNew, nX, nY;
			// 遍历当前点周围的格子 
			adlacents = getArounds(currX, currY, tx, ty);
			for(int i = 0; i < adlacents.Count; i += 2)
			{
				nX = adlacents[i];
				nY = adlacents[i+1];
				
				// 计算从起点到该格子的代价
				movementCostNew = m_movementCostList[currId];
				movementCostNew += (nX == currX || nY == currY)? TRACKFINDER_COST_STRAIGHT : TRACKFINDER_COST_DIAGONAL;
				
				// 估算从起点通过当前格子到达目的地的代价
				pathScoreNew = movementCostNew + (Math.Abs(tx - nX) + Math.Abs(ty - nY)) * TRACKFINDER_COST_STRAIGHT;
				
				if(isOpen(nX, nY))
				{
					int tileId = m_noteMap_openId[calcCoordKey(nY, nX)];
					//如果新路径比原来的更优，更新该格子的值
					if(movementCostNew < m_movementCostList[tileId])
					{
						m_movementCostList[tileId] = movementCostNew;
						m_pathScoreList[tileId] = pathScoreNew;
						m_fatherList[tileId] = currId;
						// getIndex finds the node's 1-based heap position by a linear scan;
						// because the score only dropped, sifting up is enough to restore heap
						// order.
						aheadNote(getIndex(tileId));
					}
				}
				else 
				{
					// 如果不在OPEN表中
					openNote(nX, nY, pathScoreNew, movementCostNew, currId);
				}
			}
		}
		return path;
	}

    /**
     * 初始化OPEN和CLOSE列表
     */
	private void initLists()
    {
        m_openList.Clear();
		m_xList.Clear();
        m_yList.Clear();
		m_pathScoreList.Clear();
        m_movementCostList.Clear();
        m_fatherList.Clear();
		for (int r = 0; r < this.m_rowsTotal; r ++) 
		{
			for (int c = 0; c < this.m_colsTotal; c ++) 
			{
                 m_noteMap_openId[calcCoordKey(r, c)] = 0;
                 m_noteMap_isOpen[calcCoordKey(r, c)] = false;
                 m_noteMap_isClose[calcCoordKey(r, c)] = false;
			}
		}
	}
	private int calcCoordKey(int y, int x)
	{
		// Column-major key, unique while y is below m_rowsTotal: x=3 and y=5 give 5 + 3*200 = 605.
		return y + x * this.m_rowsTotal;
	}
	private void closeNote(int tileId)
	{
		// Pops the heap root. The last id moves to position 1 and backNote sifts it down; when the
		// heap empties, the list is cleared instead.
		m_openCount --;
		
		int tileX = m_xList[tileId];
		int tileY = m_yList[tileId];
		
		m_noteMap_isOpen[calcCoordKey(tileY, tileX)] = false;
		m_noteMap_isClose[calcCoordKey(tileY, tileX)] = true;
		
		if(m_openCount <= 0)
		{
			m_openCount = 0;
			this.m_openList.Clear();
			return;
		}
		// 将最后一个格子的值拷贝到open表第一个节点，继续处理
        this.m_openList[0] = m_openList[m_openList.Count - 1];
		// 从列表中删除最后一个节点
		this.m_openList.RemoveAt(m_openList.Count - 1);
		backNote();
	}

    /**
     * 将节点添加到OPEN表
     */
	private void openNote(int tileX, int tileY, int score, int cost, int fatherId)
	{
		// Ids rise by one per opened node, so the new id equals the index where its data is
		// appended; the id then enters the heap at the last position and sifts up.
		m_openCount ++;
		++m_openId;
		
		m_noteMap_isOpen[calcCoordKey(tileY, tileX)] = true;
		m_noteMap_openId[calcCoordKey(tileY, tileX)] = m_openId;
		
		this.m_xList.Add(tileX);
		this.m_yList.Add(tileY);
		this.m_pathScoreList.Add(score);
		this.m_movementCostList.Add(cost);
		this.m_fatherList.Add(fatherId);
		this.m_openList.Add(m_openId);
		
		aheadNote(m_openCount);
	}

	private void aheadNote(int tileIndex)
	{
		// Example: a node at position 5 is compared with position 2 and, if still smaller, with
		// position 1; it stops at the root or once it is no longer smaller than its parent.
		while(tileIndex > 1)
		{
			var parentIndex = tileIndex / 2;
			if(getScore(tileIndex) < getScore(parentIndex))
			{
                // 若子节点的代价小于父节点，将其交换
				var tileIdTemp = m_openList[tileIndex-1];
                m_openList[tileIndex-1] = m_openList[parentIndex-1];
                m_openList[parentIndex-1] = tileIdTemp;
			}
            else
            {
                // 若子节点的代价不小于父节点，退出
                break;
            }
            // 调整父结点的位置
            tileIndex = parentIndex; 
		}
	}
	private void backNote()
	{
		// Sift-down from the root: each pass picks the smallest of index and its children 2*index
		// and 2*index+1 within m_openCount, swaps, and continues from the child's position.
		int parent = 1; // 父节点从第一个开始 
		
		// 1.查找子节点，然后交换，递归调整父子节点
		while(true) // 开始查找节点，如果节点大于当前被调换数，则交换 
		{
            int index = parent; // 当前父节点的索引值 

            if((index * 2) <= m_openCount) // 判断有左子树 
			{
				if(getScore(parent) > getScore(index * 2)) // 如果当前父节点大于左子树的值，把左子树给交换上去 
				{
					parent = index * 2;
				}
			}
            if(2 * index + 1 <= m_openCount) // 如果有右子树 
			{
				if(getScore(parent) > getScore(2 * index + 1)) // 如果[当前父节点]和[左子树]比较得出最小值，再和右子树比较 
				{
					parent = 2 * index + 1; // 右子树的值更小，把右子树给交换上去 
				}
			}
			
			// 2.若调整后父节点的位置与调整前不一样，交换位置后继续调整
			if(index != parent) // 判断是否一样，如果一样则退出 
			{
				int tileIdTemp = this.m_openList[index-1]; // 数据交换 
                m_openList[index-1] = m_openList[parent-1];
                m_openList[parent-1] = tileIdTemp;
			}
			else // 当调换数比左右子树都小的时候退出 
			{
				break;
			}
		}
	}

    /**
     * 获取某个节点的代价
     */
	private int getScore(int tileIndex)
	{
        // Takes a 1-based heap position, not a node id.
        return this.m_pathScoreList[this.m_openList[tileIndex - 1]];
	}
	
	// 获取最终结果
	private List<Vector2> getPath(int sx, int sy, int tileId)
	{
        List<Vector2> path = new List<Vector2>();
		// Walks father links back from the found node until the coordinates equal the start, so
		// the start cell is left out, then reverses the list so it runs from start to goal.
		int nextX = m_xList[tileId];
		int nextY = m_yList[tileId];
		while(nextX != sx || nextY != sy)
		{
			path.Add(new Vector2(nextX, nextY));
			tileId = m_fatherList[tileId];
			nextX = m_xList[tileId];
			nextY = m_yList[tileId];
		}
        path.Reverse();
		return path;
	}
	
	private List<int> getArounds(int tileX, int tileY, int tX, int tY)
	{
        List<int> adlacents = new List<int>();
		
		int adlacentX = tileX + 1;
		int adlacentY = tileY;
		// A neighbour is kept if it is neither blocked nor closed, or if it is the target, which
		// is accepted even when blocked. Neighbours are checked in the order +x, +y, -x, -y and
		// returned as flat x,y pairs.
		if(!isObstruct(adlacentX, adlacentY) && !isClosed(adlacentX, adlacentY) || (tX == adlacentX && tY == adlacentY))
		{
			adlacents.Add(adlacentX);
			adlacents.Add(adlacentY);
		}
		
		adlacentX = tileX;
		adlacentY = tileY+1;
		if(!isObstruct(adlacentX, adlacentY) && !isClosed(adlacentX, adlacentY) || (tX == adlacentX && tY == adlacentY))
		{
			adlacents.Add(adlacentX);
			adlacents.Add(adlacentY);
		}
		
		adlacentX = tileX - 1;
		adlacentY = tileY;
		if(!isObstruct(adlacentX, adlacentY) && !isClosed(adlacentX, adlacentY) || (tX == adlacentX && tY == adlacentY))
		{
			adlacents.Add(adlacentX);
			adlacents.Add(adlacentY);
		}
		
		adlacentX = tileX;
		adlacentY = tileY-1;
		if(!isObstruct(adlacentX, adlacentY) && !isClosed(adlacentX, adlacentY) || (tX == adlacentX && tY == adlacentY))
		{
			adlacents.Add(adlacentX);
			adlacents.Add(adlacentY);
		}
		
		return adlacents;
	}
	private bool isOpen(int tileX, int tileY)
    {
        return m_noteMap_isOpen[calcCoordKey(tileY, tileX)];
	}
	private bool isClosed(int tileX, int tileY)
	{
		return m_noteMap_isClose[calcCoordKey(tileY, tileX)];
	}
	private int getIndex(int tileId)
	{
		// Returns the 1-based heap position of tileId, or -1 if the id is not in the heap.
		int result = 1;
        
        foreach (var id in this.m_openList)
        {
            if (tileId == id)
            {
                return result;
            }
            result++;
        }
		return -1;
	}
}
