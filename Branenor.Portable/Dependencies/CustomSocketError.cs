namespace Branenor.Portable.Dependencies
{
    /// <summary>
    /// System.ComponentModel.Win32Exception 类设置用ErrorCode 提供的本机错误代码.
    /// </summary>
    public enum CustomSocketError
    {
        /// <summary>
        /// 或许arguments 为null; 或 callee 的调用不正确
        /// </summary>
        SocketError = -1,//	-1	表示错误的套接字错误代码
        /// <summary>
        /// Values are the native Winsock error codes, so they match SocketException.ErrorCode and
        /// can be cast directly.
        /// </summary>
        Success = 0,

        // 错误代码	解释
        OperationAborted = 995,//	995	操作已中止。 匿名套接字过程由连接终止。 通常，套接字过程取消后，这是在挂起的 I/O 操作中断，
        /// <summary>
        /// 997 means an overlapped operation started and has not finished, so it is not a failure.
        /// </summary>
        IOPending = 997,//	997	重叠的 I/O 事件对象正在进行中。 操作成功启动。
        Interrupted = 10004,//	10004	使用取消阻止 1 来调用的阻止调用被取消阻止或 WSACancelBlockingCall 函数正在进行的阻止调用取消。
        AccessDenied = 10013,//	10013	访问被拒绝 请尝试使用该套接字以该访问权限类型的权限模式访问它时发生的访问权限问题。 此错误的一个可能的原因是试图连接到广播地址，但无法加载 SYS 和 SO_BROADCAST 没有套接字选项设置。
        Fault = 10014,//	10014	错误地址。 尝试使用内部不有效的指针值的呼叫时出错。
        InvalidArgument = 10022,//	10022	无效的参数。 该错误的常见原因包括;通过地址来接受作为引用其他对象处于不当状态。
        TooManyOpenSockets = 10024,//	10024	打开了太多的文件。 在某种程度上尝试打开套接字超出了系统或套接字服务提供程序实现配置中的最大打开文件数量。
        /// <summary>
        /// 10035 on a non-blocking socket means retry later, not that the connection is lost.
        /// </summary>
        WouldBlock = 10035,//	10035	操作将阻塞
        InProgress = 10036,//	10036	现在操作正在进行中。 使用呼叫非阻塞 WSAStartup 或 WSACancelBlockingCall()方法时的内容将返回此错误。
        AlreadyInProgress = 10037,//	10037	该操作已经在进行中。 不能完成的操作的呼叫被执行，一个操作已经正在进行中，已执行的呼叫使用一个非阻塞套接字时发生此错误。 一种可能的原因是执行调用调用非阻塞 WSAStartup 或 WSACancelBlockingCall()方法。
        NotSocket = 10038,//	10038	一个以非套接字上的套接字执行的操作。 这种错误表示指定的描述符不是套接字。
        DestinationAddressRequired = 10039,//	10039	未指定目标地址。 一个请求与套接字来发送一个数据报的其中地址参数并没有指定目标地址。
        MessageSize = 10040,//	10040	消息过长。 由于该消息被长于内部消息缓冲区或其他网络限制，或套接字广播本质上是一个数据报消息太大以至于无法传输可能使用 MSG_OOB 发送的数据报大于允许的所允许的最大数量第一次出现此错误关于未经处理的发送操作的调用。
        ProtocolType = 10041,//	10041	指定的套接字类型不支持指定的协议
        ProtocolOption = 10042,//	10042	指定的协议是不正确的类型的套接字。 该套接字的操作不支持的 SO_DONTLINGER 套接字选项。
        ProtocolNotSupported = 10043,//	10043	已禁用协议。 此错误为安装时删除协议或禁止指定的协议的指定的套接字类型的其他排除返回。
        SocketNotSupported = 10044,//	10044	未实现指定的套接字类型的支持。 该错误表示传入到套接字函数的类型正确，但已卸载，或未实现的类型值特定 WinSock 实现。
        OperationNotSupported = 10045,//	10045	该套接字上的操作不支持
        ProtocolFamilyNotSupported = 10046,//	10046	未实现指定的协议系列的支持。 这从方法返回时从 socket()要求的协议系列的协议位置中未指定任何受支持的协议。
        AddressFamilyNotSupported = 10047,//	10047	指定的地址系列不兼容使用的协议。 此错误表示特定地址系列协议的一个请求，但未指定系列的地址族。
        AddressAlreadyInUse = 10048,//	10048	地址已被使用。 通常，每个套接字地址（协议 IP 地址端口）允许使用一次。 该错误表示一个请求地址已被使用，需所请求的地址是独占的，传递给方法返回时。 可能的原因可以包括需重新启动，等待从前一个调用到套接字方法返回并且先前一段时间的延迟已结束的时间超时后更新一个应用程序，。
        AddressNotAvailable = 10049,//	10049	无法分配已请求的地址。 从发送到引用本地计算机上不存在远程终结点的远程终结点的地址调用时返回。
        NetworkDown = 10050,//	10050	网络出现故障 按照其 Windows 套接子实现当时检测到网络子系统出现故障的信号时返回一个错误代码。
        NetworkUnreachable = 10051,//	10051	网络不可访问 错误表毫秒尝试连接时通过连接传递目的网络配置为不可访网络。
        NetworkReset = 10052,//	10052	广域网丢弃网络。 由于网络出现故障，必须重置连接时发生此错误。
        /// <summary>
        /// 10053 is an abort on the local side, while 10054 below is a reset by the remote side;
        /// both mean the connection must be reopened.
        /// </summary>
        ConnectionAborted = 10053,//	10053	连接已被本机中止。 例如，种子发送或接收成员这个错误解决与超时或其他故障。
        ConnectionReset = 10054,//	10054	连接被对等方重置。 此错误是相当普遍的和代表一个断开连接没有很好的关闭（套接字「硬关闭」）。 这可以是由于活动存在于超时，应用程序及停止套接字运行请求表单侧，远程主机崩溃或无法访问远程主机造成的。
        NoBufferSpaceAvailable = 10055,//	10055	没有可用的缓冲区空间。 Windows 套接字服务提供程序检测到一个操作无法进行只有。 此错误，Microsoft 的分析和修复的有关方面在 Operating System 的其他版本中已经解决某个时刻出现的 Windows 套接子客户端应用程序必须等到可用的资源。
        IsConnected = 10056,//	10056	已对此套接字进行连接 当应用程序准备连接的是数据的检索在一个特定的套接字已经连接。
        NotConnected = 10057,//	10057	套接字未进行连接 应用程序试图通过数据的读取或发送，但尚未建立对套接字的连接 (pump) 时返回的此错误。
        Shutdown = 10058,//	10058	套接字已经关闭。 尝试在套接字需先关闭 SD_SEND 标志设置简化方法后调用 shutdown()方法时，这个错误的发生。
        /// <summary>
        /// 10060 is a timeout, while 10061 means the host actively refused; a retry may help the
        /// first, but the second usually needs a different host or port.
        /// </summary>
        TimedOut = 10060,//	10060	连接尝试已超时 目标计算机未能在规定的时间范围内成功地响应连接尝试尝试建立错误会返回。
        ConnectionRefused = 10061,//	10061	无法连接 即使尝试连接到远程主机，远程主机不接受连接，或在套接字时返回此错误连接方法的调用。 通常这是由于尝试连接到一个不存在的服务或远程主机防火墙配置为不允许传入的连接。
        HostDown = 10064,//	10064	主机已关闭 错误表示活动尝试建立连接引用一个远程主机没有响应。
        HostUnreachable = 10065,//	10065	没有到主机的路由 错误表示活动尝试建立连接引用要接方直接连接到网络的远程主机。
        /// <summary>
        /// Codes jump between values (10060, 10061, 10064) because the enum lists only defined
        /// Winsock errors; gaps are not missing members.
        /// </summary>
        ProcessLimit = 10067,//	10067	有太多进程 0x2743 与任务数量相关的标题，例如 WSAPROCLIM。
        /// <summary>
        /// 系统未就绪
        /// 报表当或无法今后访问的基础网络系统。
        /// </summary>
        SystemNotReady = 10091,//	10091	网络子系统不可用 此错误指出底层的网络子系统不准备响应，应用程序上调用 socket()方法。
        /// <summary>
        /// Winsock 版本超出范围
        /// 报表当倒出的请求 WinSock 版本
        /// </summary>
        VersionNotSupported = 10092,//	10092	此 Windows 套接字实现不提供的 Winsock 规范的所请求的版本的支持
        /// <summary>
        /// winsock 尚未被初始化
        /// </summary>
        NotInitialized = 10093,
        /// <summary>
        /// 10101 means a graceful shutdown is in progress.
        /// </summary>
        Disconnecting = 10101,
        TypeNotFound = 10109,
        /// <summary>
        /// The 1100x codes are name-resolution errors, not socket errors: host not found, temporary
        /// failure where a retry may succeed, unrecoverable failure, and a name with no address
        /// record.
        /// </summary>
        HostNotFound = 11001,
        TryAgain = 11002,
        NoRecovery = 11003,
        NoData = 11004
    }
}
