namespace Branenor.Portable.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    /// <summary>
    /// The Repository层或DAO层的接口
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// 主键查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKey"></param>
        /// <returns></returns>
        T Get<T>(object primaryKey) where T : class, new();

        /// <summary>
        /// 复合条件查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        T Get<T>(Expression<Func<T, bool>> func) where T : class, new();

        /// <summary>
        /// 原生sql，查出第1个T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        T FindWithQuery<T>(string sqlStr, params object[] args) where T : class, new();

        /// <summary>
        /// 全表查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        List<T> GetAll<T>() where T : class, new();

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        List<T> GetList<T>(Expression<Func<T, bool>> func) where T : class, new();

        /// <summary>
        /// 原生sql
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        List<T> GetList<T>(string sqlStr, params object[] args) where T : class, new();

        /// <summary>
        /// Order By查询，降序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="whereExpr"></param>
        /// <param name="orderExpr"></param>
        /// <returns></returns>
        List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr) where T : class, new();

        /// <summary>
        /// Order By Limit OFFSET查询，按int类型的字段降序，跳过skipCount，取takeCount个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="whereExpr"></param>
        /// <param name="orderExpr"></param>
        /// <param name="skipCount">跳过的条数，从零开始</param>
        /// <param name="takeCount">取几条</param>
        /// <returns></returns>
        List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, int>> orderExpr, int skipCount, int takeCount) where T : class, new();

        /// <summary>
        /// Order By Limit OFFSET查询，按DataTime类型的字段降序，跳过skipCount，取takeCount个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="whereExpr"></param>
        /// <param name="orderExpr"></param>
        /// <param name="skipCount">跳过的条数，从零开始</param>
        /// <param name="takeCount">取几条</param>
        /// <returns></returns>
        List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new();

        /// <summary>
        /// Order By Limit OFFSET查询，按DataTime类型的字段升序，跳过skipCount，取takeCount个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="whereExpr"></param>
        /// <param name="orderExpr"></param>
        /// <param name="skipCount">跳过的条数，从零开始</param>
        /// <param name="takeCount">取几条</param>
        /// <returns></returns>
        List<T> GetListOrderBy<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new();

        /// <summary>
        /// Limit OFFSET查询，从begin位置开始取end个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="begin">起始位置[0, 1, 2, 3, 4,...]</param>
        /// <param name="end">从codeFirst开始数，结尾位置</param>
        /// <returns></returns>
        List<T> GetList<T>(int begin, int end) where T : class, new();

        /// <summary>
        /// Limit OFFSET查询逆序，长度為 end - begin。例如：List由codeFirst开始，从begin位置开始取end个，倒序返回
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="begin">非负整数</param>
        /// <param name="end">正整数</param>
        /// <returns></returns>
        List<T> GetListDesc<T>(int begin, int end) where T : class, new();

        /// <summary>
        /// 总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        int GetCount<T>() where T : class, new();

        /// <summary>
        /// 条件查询总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        int GetCount<T>(Expression<Func<T, bool>> func) where T : class, new();

        /// <summary>
        /// 确保主键查询是否存在。
        /// 以消除在回调函数驱动的异步环境下调用Get方法不存在时而产生的日志记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        bool IsExist<T>(Expression<Func<T, bool>> func) where T : class, new();

        /// <summary>
        /// 插入新行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        int Add<T>(T item) where T : class, new();

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        int AddAll<T>(IEnumerable<T> items) where T : class, new();

        /// <summary>
        /// 修改已存在的行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        int Update<T>(T item) where T : class, new();

        /// <summary>
        /// 批量修改已存在的行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        int UpdateAll<T>(IEnumerable<T> items) where T : class, new();

        /// <summary>
        /// 删除已存在的行，主键方式，简单方便但不安全
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKey">主键</param>
        /// <returns></returns>
        int Delete<T>(object primaryKey) where T : class, new();

        /// <summary>
        /// 反射方式，安全，但使用时存在一个字符串常量
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fieldName">属性名称</param>
        /// <param name="value">等于指定值</param>
        /// <returns></returns>
        int Delete<T>(string fieldName, object value) where T : class, new();

        /// <summary>
        /// 清空某个表的所有行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        int DeleteAll<T>() where T : class, new();

        /// <summary>
        /// 执行sql语句，有占位符赋值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <param name="args"></param>
        /// <returns></returns> 
        int Execute<T>(string sqlStr, params object[] args) where T : class, new();

        /// <summary>
        /// 执行sql第1个值的语句，有占位符赋值
        /// </summary>
        /// <typeparam name="T"></typeparam> 
        /// <param name="sqlStr"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        T ExecuteScalar<T>(string sqlStr, params object[] args) where T : class, new();

        /// <summary>
        /// 允许嵌套的事务
        /// </summary>
        /// <param name="action">要执行的sqlite操作</param>
        void RunInTransaction(Action action);
    }
}
