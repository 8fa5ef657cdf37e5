/*
 * A node of a tree with up to a fixed number of children; it holds one value and a child array
 * sized once by the constructor, with every slot starting null.
 */
namespace GameFrameWork
{
    /// <summary>
    /// 单节点
    /// </summary>
    class MLNode<T> //多叉树的节点 的数据结构
    {
        T data; //数据
        MLNode<T>[] childs; //孩子节点

        public MLNode(int max)
        {
            this.childs = new MLNode<T>[max];
            for (int i = 0; i < this.childs.Length; i++)
            {
                this.childs[i] = null;
            }
        }

        public T Data
        {
            get { return data; }
            set { data = value; }
        }

        public MLNode<T>[] Childs
        {
            get { return childs; }
            set { childs = value; }
        }
    }
}
