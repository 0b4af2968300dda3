/*
 * Holds process-wide static runtime state: a debug flag, the chosen PKI address, device data, the
 * server signing key details, and a pool of single-use request tokens. Tokens enter the pool
 * through AddRequestRandom and leave it through GetRequestRandom. GetRequestRandom also records
 * each token it hands out in a used list capped at 10000 entries, so a token that has already been
 * issued is skipped if it reaches the pool again. RemoveRequestRandom empties both lists. Every
 * read and write of the two lists happens under RequestRandomLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Branenor.Portable.Common;
using Branenor.Portable.PKI;
using System.Net.Http;
using System.Net.Http.Headers;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Model;
using Newtonsoft.Json;
using Branenor.Server.PKI;
using Branenor.Server.KM;
using Branenor.Server.Service;

namespace Branenor.Server.Common
{
    /// <summary>
    /// 运行时环境对象
    /// </summary>
    public class Runtime
    {
        /// <summary>
        /// 是否调试模式
        /// </summary>
        public static bool IsDebugMode = false;
        /// <summary>
        /// 默认pki地址
        /// </summary>
        public static int UsePkiAddress { get; set; } = 1;

        /// <summary>
        /// 获取pki底层地址服务器
        /// </summary>
        /// <returns></returns>    
        public static List<RandomModel> randoms { get; set; } = new List<RandomModel>();
        /// <summary>
        /// 获取设备信息
        /// </summary>
        public static DeviceModel Device { get; set; }
        /// <summary>
        /// 服务器签名公钥
        /// </summary>
        public static string ServerSignPublicKey = string.Empty;
        /// <summary>
        /// 服务器签名公钥序列号
        /// </summary>
        public static string ServerSignPublicSerailNo = string.Empty;
        /// <summary>
        /// 公钥过期时间
        /// </summary>
        public static DateTime ServerSignPublicExpiryDate;
        /// <summary>
        /// 唯一码已使用最大数量
        /// </summary>
        private const int RequestUsedRandomLimit = 10000;
        /// <summary>
        /// 已使用过的唯一码集合
        /// </summary>
        private static List<string> RequestUsedRandoms = new List<string>();
        /// <summary>
        /// 唯一码集合锁对象
        /// </summary>
        private static object RequestRandomLock = new object();

        /// <summary>
        /// 唯一码集合
        /// </summary>
        private static List<string> RequestRandoms = new List<string>();
        /// <summary>
        /// 获取一个最新的唯一码
        /// </summary>
        /// <returns></returns>
        public static string GetRequestRandom()
        {
            // The token is taken and removed under the lock, and the used-token checks below run
            // under it as well.
            string result = null;
            int count = 0;
            lock (RequestRandomLock)
            {
                result = RequestRandoms.FirstOrDefault();
                RequestRandoms.Remove(result);
                count = RequestRandoms.Count;
            }
            // A null taken while entries remain means a null value was stored in the pool, so the
            // next entry is tried. An empty pool returns null.
            if (result == null && count > 0)
            {
                return GetRequestRandom();
            }
            lock (RequestRandomLock)
            {
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // A token that has already been issued is discarded, and the method recurses
                    // to take the next one from the pool.
                    if (RequestUsedRandoms.Contains(result))
                    {
                        return GetRequestRandom();
                    }
                    RequestUsedRandoms.Insert(0, result);
                    // Rebuilding the list through a HashSet removes duplicates. The list is then
                    // cut to its first 10000 entries; for example, 10001 entries become 10000.
                    RequestUsedRandoms = new HashSet<string>(RequestUsedRandoms).ToList();
                    if (RequestUsedRandoms.Count > RequestUsedRandomLimit)
                    {
                        RequestUsedRandoms = RequestUsedRandoms.Take(RequestUsedRandomLimit).ToList();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 添加唯一码
        /// </summary>
        /// <param name="randoms"></param>
        public static void AddRequestRandom(IList<string> randoms)
        {
            lock (RequestRandomLock)
            {
                if (randoms == null || randoms.Count == 0)
                {
                    return;
                }
                foreach (var random in randoms)
                {
                    // Tokens already in the pool are skipped. Tokens that are only in the used
                    // list are still accepted here, but GetRequestRandom will reject them later.
                    if (!RequestRandoms.Contains(random))
                    {
                        RequestRandoms.Add(random);
                    }
                }
                RequestRandoms = new HashSet<string>(RequestRandoms).ToList();
            }
        }
        /// <summary>
        /// 添加唯一码
        /// </summary>
        /// <param name="random"></param>
        public static void AddRequestRandom(string random)
        {
            // Wraps the single token in a list so that it goes through the same locking and
            // duplicate checks as a batch.
            List<string> randoms = new List<string>();
            randoms.Add(random);
            AddRequestRandom(randoms);
        }

        /// <summary>
        /// 删除唯一码
        /// </summary>
        public static void RemoveRequestRandom()
        {
            lock (RequestRandomLock)
            {
                // Both lists are cleared together under the lock, so tokens issued before the
                // clear can be accepted and issued again afterwards.
                RequestRandoms.Clear();
                RequestUsedRandoms.Clear();
            }
        }
    }
}
