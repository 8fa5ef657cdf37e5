/*
 * Plain data record for one world-map element: its identity, type code, absolute top-left
 * position, footprint size, and a Hashtable of extra details that depend on the type.
 */
using System.Collections;
namespace Assets.Script.Game.Scene.WorldMapScene
{
    public class MapElementVO
    {
        public long elemId; //.. 个体标识
        public int elemType; //.. 元素类型，1、2...（未知类型）、101（城池）、102（堡垒）、103（行宫）、104（要塞）， 如果类型为1，则表示人物类型
        public int x; //.. 元素左上角点的坐标（大地图上的绝对坐标）
        public int y;
        public int width; //.. 元素占用的区块宽高
        public int height;

        public Hashtable content; //.. 其他附属信息，根据不同类型会有不同的展示
    }
}
