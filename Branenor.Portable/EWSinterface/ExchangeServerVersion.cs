namespace Branenor.Portable.EWSinterface
{
    /// <summary>
    /// 确保此枚举的顺序已按版本排序。
    /// </summary>
    public enum ExchangeServerVersion
    {
        /// <summary>
        /// Microsoft Exchange 2007
        /// </summary>
        Exchange2007,

        /// <summary>
        /// Microsoft Exchange 2007 Service Pack 1
        /// </summary>
        Exchange2007_SP1,

        /// <summary>
        /// Microsoft Exchange 2009
        /// </summary>
        Exchange2009,

        /// <summary>
        /// Microsoft Exchange 2010
        /// </summary>
        Exchange2010,

        /// <summary>
        /// Microsoft Exchange 2010 Service Pack 1
        /// </summary>
        Exchange2010_SP1,

        /// <summary>
        /// Microsoft Exchange 2010 Service Pack 2
        /// </summary>
        Exchange2010_SP2,

        /// <summary>
        /// Microsoft Exchange 2012
        /// </summary>
        Exchange2012,

        /// <summary>
        /// Microsoft Exchange 2013
        /// </summary>
        Exchange2013,

        /// <summary>
        /// Microsoft Exchange 2013 Service Pack 1.
        /// </summary>
        Exchange2013_SP1,

        /// <summary>
        /// Microsoft Exchange 2015
        /// </summary>
        Exchange2015,

        /// <summary>
        /// Microsoft Exchange 2016
        /// </summary>
        Exchange2016,

        /// <summary>
        /// 2015.10.5 发布的更新
        /// </summary>
        V2015_10_05,

        /// <summary>
        /// 2016.1.6 发布的更新（UR11）
        /// </summary>
        V2016_01_06,

        /// <summary>
        /// 2016.4.13 发布的更新（UR12） 2017.06.02
        /// </summary>
        V2016_04_13,

        /// <summary>
        /// 2016.7.13 发布的更新（UR13）
        /// </summary>
        V2016_07_13,

        /// <summary>
        /// 2016.10.10 发布的更新（UR14）
        /// </summary>
        V2016_10_10,

        /// <summary>
        /// 2017.01.07 发布的更新（UR15）
        /// </summary>
        V2017_01_07,

        /// <summary>
        /// 2017.04.14 发布的更新（UR16）
        /// </summary>
        V2017_04_14,

        /// <summary>
        /// 2017.7.11 发布的更新（UR17） EWS 不支持
        /// </summary>
        V2017_07_11,

        /// <summary>
        /// Members are ordered by release, so later versions compare greater and "version &gt;= X"
        /// checks depend on this order; new entries must be appended at the end.
        /// </summary>
        V2017_10_09,

        V2018_01_08
    }
}
