/*
 * A spatial index over entities stored as T and cast to GameEntity, keyed by a rectangle taken
 * from their position. Insert descends into the quadrants GetIndexes picks and keeps an item in
 * the node when none fits. A node holding more than MAX_OBJECTS items below MAX_LEVELS splits into
 * four and pushes its items down. An item that straddles a midline is copied into every quadrant
 * it touches. Retrieve gathers candidates from the nodes the query reaches, and Retrieve2 keeps
 * only those whose x/z position lies inside the query rectangle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace utils
{
    public class QuadTree<T>
    {
        /// <summary>
        /// With one object per node and splitting allowed at levels 0 to 2, a tree built at level 0
        /// ends with at most 64 leaf cells.
        /// </summary>
        private int MAX_OBJECTS = 1;
        private int MAX_LEVELS = 3;

        private int level;
        private List<T> objects; 
        private Rect bounds; 
        private QuadTree<T>[] nodes;

        public QuadTree(int pLevel, Rect pBounds)
        {
            level = pLevel;
            objects = new List<T>();
            bounds = pBounds;
            nodes = new QuadTree<T>[4];
        }

        public void Clear() //清除节点
        {
            objects.Clear();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i] != null)
                {
                    nodes[i].Clear();
                    nodes[i] = null;
                }
            }
        }

        private void Split() //把当前的节点分割成四个子节点
        {
            // Child sizes and origin are truncated to integers. Example: a 101×101 root at (0,0)
            // gives 50×50 children with x and y at 0 or 50.
            int subWidth = (int)(bounds.width / 2);
            int subHeight = (int)(bounds.height / 2);
            int x = (int)bounds.x;
            int y = (int)bounds.y;
            // Quadrant order: 0 is higher-x and lower-y, 1 is lower-x and lower-y, 2 is lower-x
            // and higher-y, and 3 is higher-x and higher-y.
            nodes[0] = new QuadTree<T>(level + 1, new Rect(x + subWidth, y, subWidth, subHeight));
            nodes[1] = new QuadTree<T>(level + 1, new Rect(x, y, subWidth, subHeight));
            nodes[2] = new QuadTree<T>(level + 1, new Rect(x, y + subHeight, subWidth, subHeight));
            nodes[3] = new QuadTree<T>(level + 1, new Rect(x + subWidth, y + subHeight, subWidth, subHeight));
        }

        private List<int> GetIndexes(Rect pRect) //把指定的物体所在的象限返回
        {
            List<int> indexes = new List<int>();
            double verticalMidPoint = bounds.x + (bounds.width / 2);
            double horizontalMidPoint = bounds.y + (bounds.height / 2);
            // A rect whose y..y+height range comes within one unit of the horizontal midline
            // counts as touching it and goes to both halves. Otherwise, y at or above the midline
            // picks the higher-y pair, and y − height at or below it picks the lower-y pair.
            bool topQuadrant = (pRect.y >= horizontalMidPoint);
            bool bottomQuadrant = (pRect.y - pRect.height <= horizontalMidPoint);
            bool touchMidLine = (pRect.y + pRect.height + 1 >= horizontalMidPoint && pRect.y + 1 <= horizontalMidPoint );
            if (touchMidLine)
            {
                topQuadrant = false;
                bottomQuadrant = false;
            }
            // Example in a node at (0,0,100,100): rect (10,10,5,5) lies left of x 50 and below y
            // 50, which gives [1]. Rect (60,45,10,10) touches y 50 on the right side, which gives
            // [3, 0].
            if (pRect.x + pRect.width + 1 >= verticalMidPoint && pRect.x - 1<= verticalMidPoint) //超过中线或压在中线；

            {
                //横跨两边 直接复制 以防压线
                if (topQuadrant)
                {//2,3
                    indexes.Add(2);
                    indexes.Add(3);
                }
                else if (bottomQuadrant)
                {//0,1
                    indexes.Add(0);
                    indexes.Add(1);
                }
                else if (touchMidLine)
                {
                    indexes.Add(0);
                    indexes.Add(1);
                    indexes.Add(2);
                    indexes.Add(3);
                }
            }
            else if (pRect.x + 1 >= verticalMidPoint)//打到右侧
            {
                if (topQuadrant)
                {
                    indexes.Add(3);
                }
                else if (bottomQuadrant)
                {
                    indexes.Add(0);
                }
                else if (touchMidLine)
                {
                    indexes.Add(3);
                    indexes.Add(0);
                }
            }
            else if (pRect.x - pRect.width <= verticalMidPoint)//打到左侧
            {
                if (topQuadrant)
                {
                    indexes.Add(2);
                }
                else if (bottomQuadrant)
                {
                    indexes.Add(1);
                }
                else if (touchMidLine)
                {

                    indexes.Add(2);
                    indexes.Add(1);
                }
            }
            else
            {
                // A -1 entry tells callers that no child fits, and Insert then keeps the item in
                // this node.
                indexes.Add(-1);
            }
            return indexes;
        }

        public void Insert(T entity)//插入物
        {
            // T has to be a GameEntity. The cast through object compiles for any T but throws
            // InvalidCastException at run time otherwise.
            Rect quadBounds = ((GameEntity)(object) entity).position.GetQuadBounds();
            if (nodes[0] != null)//检测 pRect 是否能放入子节点
            {
                // Every listed child receives the item, as when a split hands its objects down.
                List<int> indexes = GetIndexes(quadBounds);
                bool inserted = false;
                for (int i = 0; i < indexes.Count; i++)
                {
                    int index = indexes[i];
                    if (index != -1)
                    {
                        nodes[index].Insert(entity);
                        inserted = true;
                    }
                }
                if (inserted)
                {
                    return;
                }
            }
            objects.Add(entity);
            if (objects.Count > MAX_OBJECTS && level < MAX_LEVELS)
            {
                if (nodes[0] == null)
                {
                    Split();
                }
                // An item that moves down is removed from this list, so index j then holds the
                // next item and j stays put. j moves past an item only on a -1 entry, which keeps
                // that item here.
                int j = 0;
                while (j < objects.Count)
                {
                    var one = objects[j];
                    Rect quadBoundsJ = ((GameEntity)(object) one).position.GetQuadBounds();
                    List<int> indexes = GetIndexes(quadBoundsJ);
                    for (int i = 0; i < indexes.Count; i++)
                    {
                        int index = indexes[i];
                        if (index != -1)
                        {
                            nodes[index].Insert(one);
                            objects.Remove(one);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
            }

        }

        public List<T> Retrieve(List<T> fSpriteList, Rect pRect)
        {
            // Returns candidates, not exact hits: everything stored in this node plus whatever the
            // chosen quadrants hold. An entity copied into several quadrants can therefore appear
            // more than once.
            List<int> indexes = GetIndexes(pRect);
            for (int i = 0; i < indexes.Count; i++)
            {
                int index = indexes[i];
                // nodes[0] stands in for whether this node is split, because Split fills all four
                // slots together.
                if (index != -1 && nodes[0] != null)
                {
                    nodes[index].Retrieve(fSpriteList, pRect);
                }
            }
            fSpriteList.AddRange(objects);
            return fSpriteList;
        }
        // 简单点查找                                         
        public List<T> Retrieve2(List<T> fSpriteList, Rect pRect)
        {
            List<int> indexes = GetIndexes(pRect);
            for (int i = 0; i < indexes.Count; i++)
            {
                int index = indexes[i];
                if (index != -1 && nodes[0] != null)
                {
                    nodes[index].Retrieve2(fSpriteList, pRect);
                }
            }
            Vector2 temp = new Vector2();
            foreach (T gameEntity in objects)
            {
                var one = ((GameEntity)(object)gameEntity);
                // Only x and z of the world position are tested against the rect's x and y, so a
                // point at (3, 9, 7) is checked as (3, 7).
                Vector3 position = one.position.value;
                temp.x = position.x;
                temp.y = position.z;
                if (pRect.Contains(temp))
                {
                    fSpriteList.Add(gameEntity);
                }
            }

            return fSpriteList;
        }

    }
}
