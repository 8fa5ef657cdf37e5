using System;

namespace GameFrameWork
{
    /// <summary>
    /// 关于object 相关的操作类
    /// </summary>
    public static class ObjectUtil
    {
        /// <summary>
        /// 根据反射获得object里面的属性
        /// </summary>
        /// <param name="obj">object对象</param>
        /// <param name="name">属性名称</param>
        public static object GetFiled(object obj, string name)
        {
            // Reads a public field by name. A null obj, an unknown name or a property name throws
            // NullReferenceException.
            Type objType = obj.GetType();
            return objType.GetField(name).GetValue(obj);
        }
    }
}
