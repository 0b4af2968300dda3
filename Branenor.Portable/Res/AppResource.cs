/*
 * Exposes a set of static, read-only string properties, each of which passes one fixed key literal
 * to LanHelper.GetLanguage and returns whatever that call yields. Nothing is cached or stored.
 * Every read of a property runs a fresh lookup, so the text is decided at the moment of the read,
 * and a value copied into a field or control keeps the text from that moment. The key is the
 * literal inside each getter, not the property name. As the pairs here show, a name is its key
 * with characters that C# identifiers cannot hold turned into underscores: commas, colons, dots,
 * braces, parentheses, slashes, quotes, question marks and similar. Some keys carry {0}-style
 * placeholders, and this class never fills them.
 */
using Branenor.Portable.Helper;

namespace Branenor.Portable.Res {

    /// <summary>
    /// Has no fields and no constructor, and every member is an expression-bodied getter. The class
    /// therefore holds no state to set up or reset. Reading its members in any order, from any
    /// place, gives the same result as calling GetLanguage directly with the same key.
    /// </summary>
    public static class AppResource {

        /// <summary>
        /// The leading underscore belongs to the key itself rather than standing in for a
        /// character, so the property name and the lookup key are identical here. Renaming the
        /// property would leave the lookup unchanged, but editing the literal would not.
        /// </summary>
        public static string _年 => LanHelper.GetLanguage("_年");

        /// <summary>
        /// Parentheses are not legal in identifiers, so "(" and ")" each become one underscore in
        /// the name while the key keeps them. This key differs from the one behind 无主题 further
        /// down, so the two properties can return different text.
        /// </summary>
        public static string _无主题_ => LanHelper.GetLanguage("(无主题)");

        /// <summary>
        /// Uses the same mapping as the property above: each parenthesis in the key becomes one
        /// underscore, which gives _默认_ for the parenthesised key.
        /// </summary>
        public static string _默认_ => LanHelper.GetLanguage("(默认)");

        public static string Exchange组 => LanHelper.GetLanguage("Exchange组");

        /// <summary>
        /// Passes the two-letter key "FW" through unchanged. This getter does nothing else with it.
        /// </summary>
        public static string FW => LanHelper.GetLanguage("FW");

        public static string Oppo开启后台权限提示 => LanHelper.GetLanguage("Oppo开启后台权限提示");

        /// <summary>
        /// Like FW, a two-letter key that is sent to GetLanguage exactly as written.
        /// </summary>
        public static string RE => LanHelper.GetLanguage("RE");

        public static string Vivo开启后台权限提示 => LanHelper.GetLanguage("Vivo开启后台权限提示");

        /// <summary>
        /// This and the other duration-named properties nearby return text only. No count of
        /// minutes, hours, days or years is attached to them, so any link from a chosen entry to an
        /// actual interval has to live in the code that uses them.
        /// </summary>
        public static string 一个月 => LanHelper.GetLanguage("一个月");

        public static string 一分钟 => LanHelper.GetLanguage("一分钟");

        public static string 一天 => LanHelper.GetLanguage("一天");

        public static string 一小时 => LanHelper.GetLanguage("一小时");

        public static string 一年 => LanHelper.GetLanguage("一年");

        public static string 七天 => LanHelper.GetLanguage("七天");

        /// <summary>
        /// This key already joins its parts with underscores, so nothing was replaced and the name
        /// equals the key. Compare 删除数据失败_请重试 further down, whose key has a comma where its name
        /// has an underscore.
        /// </summary>
        public static string 上传资料_失败_请重试 => LanHelper.GetLanguage("上传资料_失败_请重试");

        public static string 上传高管职位证明书 => LanHelper.GetLanguage("上传高管职位证明书");

        public static string 下一步 => LanHelper.GetLanguage("下一步");

        public static string 下载失败 => LanHelper.GetLanguage("下载失败");

        public static string 下载完成 => LanHelper.GetLanguage("下载完成");

        public static string 不能导入证书 => LanHelper.GetLanguage("不能导入证书");

        public static string 个人名片 => LanHelper.GetLanguage("个人名片");

        public static string 个人已取消认证 => LanHelper.GetLanguage("个人已取消认证");

        public static string 个人网址 => LanHelper.GetLanguage("个人网址");

        public static string 个人网址包含违规内容 => LanHelper.GetLanguage("个人网址包含违规内容");

        public static string 个人认证 => LanHelper.GetLanguage("个人认证");

        /// <summary>
        /// The N here is ordinary key text, not a {0}-style placeholder. Nothing in this getter
        /// substitutes a number for it.
        /// </summary>
        public static string 个人认证_N年 => LanHelper.GetLanguage("个人认证_N年");

        public static string 个人认证申请状态 => LanHelper.GetLanguage("个人认证申请状态");

        public static string 个人证件 => LanHelper.GetLanguage("个人证件");

        public static string 个性化 => LanHelper.GetLanguage("个性化");

        /// <summary>
        /// The whole sentence, underscores included, is the key. Changing any single character in
        /// the literal changes the key that GetLanguage receives.
        /// </summary>
        public static string 为了加强证书私钥安全_强烈建议您设置保护密码_确保即使您的邮箱被黑您的加密邮件还是安全的 => LanHelper.GetLanguage("为了加强证书私钥安全_强烈建议您设置保护密码_确保即使您的邮箱被黑您的加密邮件还是安全的");

        public static string 为了提升您的使用体验和邮件安全_建议您首先设置以下配置 => LanHelper.GetLanguage("为了提升您的使用体验和邮件安全_建议您首先设置以下配置");

        public static string 主题 => LanHelper.GetLanguage("主题");

        public static string 了解密信身份认证 => LanHelper.GetLanguage("了解密信身份认证");

        public static string 了解详情 => LanHelper.GetLanguage("了解详情");

        public static string 云端黑名单 => LanHelper.GetLanguage("云端黑名单");

        public static string 五分钟 => LanHelper.GetLanguage("五分钟");

        public static string 人民币 => LanHelper.GetLanguage("人民币");

        public static string 仍要更新 => LanHelper.GetLanguage("仍要更新");

        public static string 付款 => LanHelper.GetLanguage("付款");

        public static string 价格出错 => LanHelper.GetLanguage("价格出错");

        public static string 作为附件转发 => LanHelper.GetLanguage("作为附件转发");

        public static string 你收到一封密信发出的邮件 => LanHelper.GetLanguage("你收到一封密信发出的邮件");

        public static string 使用移动网络下载大邮件 => LanHelper.GetLanguage("使用移动网络下载大邮件");

        public static string 保存 => LanHelper.GetLanguage("保存");

        public static string 保存修改 => LanHelper.GetLanguage("保存修改");

        public static string 保存图片 => LanHelper.GetLanguage("保存图片");

        public static string 保存图片失败 => LanHelper.GetLanguage("保存图片失败");

        public static string 保存失败 => LanHelper.GetLanguage("保存失败");

        public static string 保存路径为 => LanHelper.GetLanguage("保存路径为");

        public static string 保存邮件服务器配置失败 => LanHelper.GetLanguage("保存邮件服务器配置失败");

        public static string 全选 => LanHelper.GetLanguage("全选");

        public static string 全部 => LanHelper.GetLanguage("全部");

        public static string 全部回复 => LanHelper.GetLanguage("全部回复");

        public static string 全部已读 => LanHelper.GetLanguage("全部已读");

        public static string 公司营业执照或其它证件 => LanHelper.GetLanguage("公司营业执照或其它证件");

        public static string 关于 => LanHelper.GetLanguage("关于");

        public static string 关键字 => LanHelper.GetLanguage("关键字");

        public static string 关闭 => LanHelper.GetLanguage("关闭");

        /// <summary>
        /// One of five keys that end in 开启后台权限提示; the other four carry a name prefix before that
        /// shared suffix. Each is an independent property, and nothing in this class chooses among
        /// them.
        /// </summary>
        public static string 其他手机开启后台权限提示 => LanHelper.GetLanguage("其他手机开启后台权限提示");

        public static string 其他身份证明材料 => LanHelper.GetLanguage("其他身份证明材料");

        /// <summary>
        /// Differs from the key of the property above by one character (其它 against 其他). They are
        /// two separate keys, and GetLanguage receives whichever one the chosen property holds.
        /// </summary>
        public static string 其它身份证明材料 => LanHelper.GetLanguage("其它身份证明材料");

        public static string 内容 => LanHelper.GetLanguage("内容");

        public static string 再按一次将会退出 => LanHelper.GetLanguage("再按一次将会退出");

        public static string 写邮件 => LanHelper.GetLanguage("写邮件");

        public static string 删除 => LanHelper.GetLanguage("删除");

        public static string 删除失败 => LanHelper.GetLanguage("删除失败");

        public static string 删除成功 => LanHelper.GetLanguage("删除成功");

        /// <summary>
        /// Worked example of the name mapping. The key 删除数据失败,请重试 contains a comma, which cannot
        /// appear in an identifier, so the name has an underscore in its place. The key is still
        /// sent with the comma.
        /// </summary>
        public static string 删除数据失败_请重试 => LanHelper.GetLanguage("删除数据失败,请重试");

        public static string 删除此邮件 => LanHelper.GetLanguage("删除此邮件");

        public static string 删除群 => LanHelper.GetLanguage("删除群");

        public static string 删除联系人 => LanHelper.GetLanguage("删除联系人");

        public static string 删除草稿 => LanHelper.GetLanguage("删除草稿");

        public static string 删除证书 => LanHelper.GetLanguage("删除证书");

        /// <summary>
        /// Both the comma and the closing question mark in the key become underscores. That is why
        /// the name ends in an underscore although the key does not.
        /// </summary>
        public static string 删除证书后无法解密相关邮件_确定删除吗_ => LanHelper.GetLanguage("删除证书后无法解密相关邮件,确定删除吗?");

        public static string 删除邮箱 => LanHelper.GetLanguage("删除邮箱");

        public static string 到期日 => LanHelper.GetLanguage("到期日");

        public static string 到期时间 => LanHelper.GetLanguage("到期时间");

        public static string 刷脸认证 => LanHelper.GetLanguage("刷脸认证");

        public static string 刷脸认证失败_请重试 => LanHelper.GetLanguage("刷脸认证失败_请重试");

        public static string 前往开启 => LanHelper.GetLanguage("前往开启");

        public static string 加上我的二维码 => LanHelper.GetLanguage("加上我的二维码");

        public static string 加密 => LanHelper.GetLanguage("加密");

        /// <summary>
        /// The comma in the key becomes the underscore between 失败 and 将稍后重试 in the name.
        /// </summary>
        public static string 加密初始化失败_将稍后重试 => LanHelper.GetLanguage("加密初始化失败,将稍后重试");

        public static string 加密算法 => LanHelper.GetLanguage("加密算法");

        public static string 加密组件初始化成功 => LanHelper.GetLanguage("加密组件初始化成功");

        public static string 加密证书 => LanHelper.GetLanguage("加密证书");

        public static string 加密证书不可信 => LanHelper.GetLanguage("加密证书不可信");

        public static string 加密证书已吊销 => LanHelper.GetLanguage("加密证书已吊销");

        public static string 加密证书已过期 => LanHelper.GetLanguage("加密证书已过期");

        public static string 加载中 => LanHelper.GetLanguage("加载中");

        public static string 十分钟 => LanHelper.GetLanguage("十分钟");

        public static string 半年 => LanHelper.GetLanguage("半年");

        public static string 华为开启后台权限提示 => LanHelper.GetLanguage("华为开启后台权限提示");

        public static string 单位 => LanHelper.GetLanguage("单位");

        public static string 单位取消认证中 => LanHelper.GetLanguage("单位取消认证中");

        /// <summary>
        /// The key holds a colon and a {0} placeholder. ":" and "{" become two underscores, "0"
        /// stays, and "}" becomes one, which gives 单位名称__0_. The getter returns the looked-up text
        /// without filling {0}.
        /// </summary>
        public static string 单位名称__0_ => LanHelper.GetLanguage("单位名称:{0}");

        public static string 单位名称包含违规内容 => LanHelper.GetLanguage("单位名称包含违规内容");

        public static string 单位员工认证 => LanHelper.GetLanguage("单位员工认证");

        public static string 单位基本信息 => LanHelper.GetLanguage("单位基本信息");

        public static string 单位已取消认证 => LanHelper.GetLanguage("单位已取消认证");

        public static string 单位授权书 => LanHelper.GetLanguage("单位授权书");

        public static string 单位网址 => LanHelper.GetLanguage("单位网址");

        public static string 单位网址包含违规内容 => LanHelper.GetLanguage("单位网址包含违规内容");

        public static string 单位认证 => LanHelper.GetLanguage("单位认证");

        public static string 单位认证_员工 => LanHelper.GetLanguage("单位认证_员工");

        public static string 单位认证_高管 => LanHelper.GetLanguage("单位认证_高管");

        public static string 单位认证申请状态 => LanHelper.GetLanguage("单位认证申请状态");

        public static string 单位长度超过限制 => LanHelper.GetLanguage("单位长度超过限制");

        public static string 卡号 => LanHelper.GetLanguage("卡号");

        public static string 卸载APP => LanHelper.GetLanguage("卸载APP");

        public static string 压缩 => LanHelper.GetLanguage("压缩");

        public static string 原因 => LanHelper.GetLanguage("原因");

        public static string 原邮件信息 => LanHelper.GetLanguage("原邮件信息");

        public static string 去支付 => LanHelper.GetLanguage("去支付");

        public static string 友情提示 => LanHelper.GetLanguage("友情提示");

        public static string 发件人 => LanHelper.GetLanguage("发件人");

        public static string 发件人为个人认证_身份真实可信 => LanHelper.GetLanguage("发件人为个人认证_身份真实可信");

        public static string 发件人为单位认证_身份真实可信 => LanHelper.GetLanguage("发件人为单位认证_身份真实可信");

        public static string 发件人没有申请身份认证_请谨慎处理 => LanHelper.GetLanguage("发件人没有申请身份认证_请谨慎处理");

        public static string 发件箱 => LanHelper.GetLanguage("发件箱");

        public static string 发送 => LanHelper.GetLanguage("发送");

        /// <summary>
        /// Each of the three dots in the key becomes an underscore, so 发送中... maps to 发送中___. The
        /// dots remain in the key that is looked up.
        /// </summary>
        public static string 发送中___ => LanHelper.GetLanguage("发送中...");

        /// <summary>
        /// This key joins its parts with underscores and holds the digits 30 as plain text. The
        /// next property's key joins similar words with a comma, so similar-looking names do not
        /// mean the keys follow one pattern.
        /// </summary>
        public static string 发送失败_等待30秒重发 => LanHelper.GetLanguage("发送失败_等待30秒重发");

        public static string 发送失败_等待重发 => LanHelper.GetLanguage("发送失败,等待重发");

        /// <summary>
        /// The trailing colon of the key becomes the trailing underscore of the name. The key is
        /// sent with the colon.
        /// </summary>
        public static string 发送日期_ => LanHelper.GetLanguage("发送日期:");

        public static string 发送时间 => LanHelper.GetLanguage("发送时间");

        public static string 发送给 => LanHelper.GetLanguage("发送给");

        public static string 发送邮件 => LanHelper.GetLanguage("发送邮件");

        public static string 取消 => LanHelper.GetLanguage("取消");

        public static string 取消中 => LanHelper.GetLanguage("取消中");

        public static string 取消星标邮件 => LanHelper.GetLanguage("取消星标邮件");

        public static string 取消申请 => LanHelper.GetLanguage("取消申请");

        public static string 取消申请失败_请重试 => LanHelper.GetLanguage("取消申请失败_请重试");

        public static string 取消申请成功_如已支付_退款将在确认无误后退还 => LanHelper.GetLanguage("取消申请成功_如已支付_退款将在确认无误后退还");

        public static string 可选择压缩本次添加至附件中的图片 => LanHelper.GetLanguage("可选择压缩本次添加至附件中的图片");

        public static string 同意 => LanHelper.GetLanguage("同意");

        public static string 同步邮件天数 => LanHelper.GetLanguage("同步邮件天数");

        public static string 同步邮件频率 => LanHelper.GetLanguage("同步邮件频率");

        public static string 名 => LanHelper.GetLanguage("名");

        public static string 名不能为空 => LanHelper.GetLanguage("名不能为空");

        public static string 名长度超过 => LanHelper.GetLanguage("名长度超过");

        public static string 后台刷新 => LanHelper.GetLanguage("后台刷新");

        public static string 后台刷新提示 => LanHelper.GetLanguage("后台刷新提示");

        public static string 后台刷新耗电提示 => LanHelper.GetLanguage("后台刷新耗电提示");

        public static string 否 => LanHelper.GetLanguage("否");

        public static string 商品 => LanHelper.GetLanguage("商品");

        public static string 回复 => LanHelper.GetLanguage("回复");

        public static string 回复或转发邮件头使用英语 => LanHelper.GetLanguage("回复或转发邮件头使用英语");

        public static string 国家 => LanHelper.GetLanguage("国家");

        public static string 国密合规 => LanHelper.GetLanguage("国密合规");

        public static string 国际选项 => LanHelper.GetLanguage("国际选项");

        public static string 在浏览器打开邮件提示 => LanHelper.GetLanguage("在浏览器打开邮件提示");

        public static string 地址 => LanHelper.GetLanguage("地址");

        public static string 垃圾邮件 => LanHelper.GetLanguage("垃圾邮件");

        public static string 垃圾邮件选项 => LanHelper.GetLanguage("垃圾邮件选项");

        public static string 城市 => LanHelper.GetLanguage("城市");

        public static string 域 => LanHelper.GetLanguage("域");

        /// <summary>
        /// The comma in the key maps to the single underscore in the name. The three properties
        /// below extend the same opening text with placeholders and are separate keys.
        /// </summary>
        public static string 域名已验证_服务器真实身份未验证 => LanHelper.GetLanguage("域名已验证,服务器真实身份未验证");

        /// <summary>
        /// Worked mapping: after 服务器身份已验证, ":{" gives "__", then 0, then "}({" gives "___", then 1,
        /// then "})," gives "___", then 注册号, ":{" gives "__", then 2, and "}" gives "_". If the
        /// returned text keeps all three placeholders, string.Format needs at least three arguments
        /// or it throws FormatException.
        /// </summary>
        public static string 域名已验证_服务器身份已验证__0___1___注册号__2_ => LanHelper.GetLanguage("域名已验证,服务器身份已验证:{0}({1}),注册号:{2}");

        /// <summary>
        /// Here "(" gives one underscore, then 个人, then "):{" gives three, then 0, then "}" gives
        /// one, so the name ends in ___0_. This getter leaves the single {0} placeholder unfilled.
        /// </summary>
        public static string 域名已验证_服务器身份已验证_个人___0_ => LanHelper.GetLanguage("域名已验证,服务器身份已验证(个人):{0}");

        /// <summary>
        /// Has the same shape as the property above, with 单位 in the parentheses instead. The two
        /// keys differ only in that word, and each is looked up on its own.
        /// </summary>
        public static string 域名已验证_服务器身份已验证_单位___0_ => LanHelper.GetLanguage("域名已验证,服务器身份已验证(单位):{0}");

        public static string 声音 => LanHelper.GetLanguage("声音");

        public static string 处理材料_出错_请重试 => LanHelper.GetLanguage("处理材料_出错_请重试");

        public static string 备注 => LanHelper.GetLanguage("备注");

        public static string 备注包含违规内容 => LanHelper.GetLanguage("备注包含违规内容");

        public static string 备注长度超过限制 => LanHelper.GetLanguage("备注长度超过限制");

        public static string 多语言 => LanHelper.GetLanguage("多语言");

        public static string 大小 => LanHelper.GetLanguage("大小");

        public static string 如何开启 => LanHelper.GetLanguage("如何开启");

        /// <summary>
        /// The slash between IMAP and POP3 becomes an underscore in the name only. The protocol
        /// names are part of the key text and are sent as written.
        /// </summary>
        public static string 如何开启IMAP_POP3协议 => LanHelper.GetLanguage("如何开启IMAP/POP3协议");

        public static string 如果您还没有申请v2个人身份认证_请使用您的个人邮箱申请 => LanHelper.GetLanguage("如果您还没有申请v2个人身份认证_请使用您的个人邮箱申请");

        public static string 姓 => LanHelper.GetLanguage("姓");

        public static string 姓不能为空 => LanHelper.GetLanguage("姓不能为空");

        public static string 姓名 => LanHelper.GetLanguage("姓名");

        /// <summary>
        /// Same mapping as 单位名称__0_: ":{" becomes two underscores and "}" becomes one. The {0} is
        /// left in place.
        /// </summary>
        public static string 姓名__0_ => LanHelper.GetLanguage("姓名:{0}");

        public static string 姓名包含违规内容 => LanHelper.GetLanguage("姓名包含违规内容");

        public static string 姓名长度超过限制 => LanHelper.GetLanguage("姓名长度超过限制");

        public static string 姓长度超过 => LanHelper.GetLanguage("姓长度超过");

        public static string 存储草稿 => LanHelper.GetLanguage("存储草稿");

        public static string 安全码 => LanHelper.GetLanguage("安全码");

        public static string 安装 => LanHelper.GetLanguage("安装");

        public static string 安装失败 => LanHelper.GetLanguage("安装失败");

        public static string 安装成功 => LanHelper.GetLanguage("安装成功");

        public static string 安装证书 => LanHelper.GetLanguage("安装证书");

        public static string 完成 => LanHelper.GetLanguage("完成");

        public static string 官网 => LanHelper.GetLanguage("官网");

        public static string 实时 => LanHelper.GetLanguage("实时");

        /// <summary>
        /// "({" becomes two underscores and "})" two more, so 实际大小({0}) maps to 实际大小__0__. In the
        /// key, the placeholder sits inside parentheses.
        /// </summary>
        public static string 实际大小__0__ => LanHelper.GetLanguage("实际大小({0})");

        public static string 审核中 => LanHelper.GetLanguage("审核中");

        public static string 密信 => LanHelper.GetLanguage("密信");

        public static string 密信使用电话权限确定本机设备ID_以保障账户的安全性_密信不会拨打其他号码或终止通话 => LanHelper.GetLanguage("密信使用电话权限确定本机设备ID_以保障账户的安全性_密信不会拨打其他号码或终止通话");

        public static string 密信服务团队 => LanHelper.GetLanguage("密信服务团队");

        public static string 密信身份认证级别如下 => LanHelper.GetLanguage("密信身份认证级别如下");

        public static string 密信身份认证隐私策略 => LanHelper.GetLanguage("密信身份认证隐私策略");

        public static string 密码 => LanHelper.GetLanguage("密码");

        public static string 密码不能为空 => LanHelper.GetLanguage("密码不能为空");

        public static string 密码错误 => LanHelper.GetLanguage("密码错误");

        public static string 密送 => LanHelper.GetLanguage("密送");

        public static string 密送人 => LanHelper.GetLanguage("密送人");

        /// <summary>
        /// The comma after 对不起 becomes the underscore in the name. The same holds for the next
        /// property's key.
        /// </summary>
        public static string 对不起_无法发送短信 => LanHelper.GetLanguage("对不起,无法发送短信");

        public static string 对不起_无法拨号 => LanHelper.GetLanguage("对不起,无法拨号");

        public static string 导出证书 => LanHelper.GetLanguage("导出证书");

        public static string 导出证书失败 => LanHelper.GetLanguage("导出证书失败");

        public static string 将二维码放入框内_即可自动扫描 => LanHelper.GetLanguage("将二维码放入框内,即可自动扫描");

        /// <summary>
        /// The comma and the final question mark become underscores. The key of 将删除该群_是否继续_ two
        /// lines below already contains underscores, so nothing was replaced there.
        /// </summary>
        public static string 将删除当前帐号及所有数据_确定继续_ => LanHelper.GetLanguage("将删除当前帐号及所有数据,确定继续?");

        public static string 将删除该群_是否继续_ => LanHelper.GetLanguage("将删除该群_是否继续_");

        public static string 尊敬的密信用户 => LanHelper.GetLanguage("尊敬的密信用户");

        public static string 小米开启后台权限提示 => LanHelper.GetLanguage("小米开启后台权限提示");

        public static string 展开 => LanHelper.GetLanguage("展开");

        public static string 已删除 => LanHelper.GetLanguage("已删除");

        public static string 已加密 => LanHelper.GetLanguage("已加密");

        public static string 已加载全部数据 => LanHelper.GetLanguage("已加载全部数据");

        public static string 已发送 => LanHelper.GetLanguage("已发送");

        public static string 已取消认证 => LanHelper.GetLanguage("已取消认证");

        public static string 已在列表中 => LanHelper.GetLanguage("已在列表中");

        public static string 已审核 => LanHelper.GetLanguage("已审核");

        public static string 已支付 => LanHelper.GetLanguage("已支付");

        public static string 已申请V4签名证书_请提交个人身份证明材料 => LanHelper.GetLanguage("已申请V4签名证书_请提交个人身份证明材料");

        public static string 已申请单位员工认证_请提交个人身份证明材料 => LanHelper.GetLanguage("已申请单位员工认证_请提交个人身份证明材料");

        public static string 已禁用 => LanHelper.GetLanguage("已禁用");

        public static string 已签名 => LanHelper.GetLanguage("已签名");

        /// <summary>
        /// The comma in the key is the only character mapped here.
        /// </summary>
        public static string 已经是最新版本_无需升级 => LanHelper.GetLanguage("已经是最新版本,无需升级");

        public static string 已经添加该附件 => LanHelper.GetLanguage("已经添加该附件");

        public static string 已读 => LanHelper.GetLanguage("已读");

        public static string 已读回执 => LanHelper.GetLanguage("已读回执");

        public static string 已读回执开关 => LanHelper.GetLanguage("已读回执开关");

        public static string 已过期 => LanHelper.GetLanguage("已过期");

        public static string 已选择 => LanHelper.GetLanguage("已选择");

        public static string 已驳回 => LanHelper.GetLanguage("已驳回");

        public static string 帐号数量超出上限 => LanHelper.GetLanguage("帐号数量超出上限");

        /// <summary>
        /// This key uses underscores and the repeated 年 as plain text and holds no brace
        /// placeholder. The getter returns the looked-up text as it is; the same applies to the
        /// next key.
        /// </summary>
        public static string 年限_年_免费_年_总计 => LanHelper.GetLanguage("年限_年_免费_年_总计");

        public static string 年限_年_总计 => LanHelper.GetLanguage("年限_年_总计");

        public static string 并请明确同意以下几点 => LanHelper.GetLanguage("并请明确同意以下几点");

        /// <summary>
        /// A comma followed by a space in the key becomes two underscores in the name, one for each
        /// character. That is why the name has __ between 此邮件 and 以保护.
        /// </summary>
        public static string 建议您马上彻底删除此邮件__以保护Vp邮件证书安全_ => LanHelper.GetLanguage("建议您马上彻底删除此邮件, 以保护Vp邮件证书安全_");

        public static string 开启后台运行 => LanHelper.GetLanguage("开启后台运行");

        /// <summary>
        /// The comma before 建议 becomes the underscore. WiFi is plain key text.
        /// </summary>
        public static string 当前网络为非WiFi状态_建议切换到WiFi环境进行更新 => LanHelper.GetLanguage("当前网络为非WiFi状态,建议切换到WiFi环境进行更新");

        public static string 当前连接不是安全连接 => LanHelper.GetLanguage("当前连接不是安全连接");

        public static string 录制语音留言 => LanHelper.GetLanguage("录制语音留言");

        /// <summary>
        /// Three dots become three underscores, as in 发送中___ above.
        /// </summary>
        public static string 录音中___ => LanHelper.GetLanguage("录音中...");

        public static string 录音失败 => LanHelper.GetLanguage("录音失败");

        public static string 录音播放失败 => LanHelper.GetLanguage("录音播放失败");

        /// <summary>
        /// The comma in the key maps to the underscore before 请在系统设置中开启.
        /// </summary>
        public static string 录音权限被禁止_请在系统设置中开启 => LanHelper.GetLanguage("录音权限被禁止,请在系统设置中开启");

        public static string 待上传个人证件 => LanHelper.GetLanguage("待上传个人证件");

        public static string 待上传证明材料 => LanHelper.GetLanguage("待上传证明材料");

        public static string 待上传高管职位证明书 => LanHelper.GetLanguage("待上传高管职位证明书");

        public static string 待支付 => LanHelper.GetLanguage("待支付");

        public static string 待补充 => LanHelper.GetLanguage("待补充");

        public static string 待补充认证资料 => LanHelper.GetLanguage("待补充认证资料");

        public static string 待重新上传个人证件 => LanHelper.GetLanguage("待重新上传个人证件");

        public static string 很遗憾_您不能用此域名邮箱使用密信_此邮箱将从密信APP中移除 => LanHelper.GetLanguage("很遗憾_您不能用此域名邮箱使用密信_此邮箱将从密信APP中移除");

        public static string 很遗憾_您不能用这个域名邮箱使用密信_请更换其他邮箱登录 => LanHelper.GetLanguage("很遗憾_您不能用这个域名邮箱使用密信_请更换其他邮箱登录");

        public static string 很遗憾_您已删除此账户_此邮箱将从密信APP中移除_请确认 => LanHelper.GetLanguage("很遗憾_您已删除此账户_此邮箱将从密信APP中移除_请确认");

        public static string 很遗憾_您已删除此账户_请更换其他邮箱登录 => LanHelper.GetLanguage("很遗憾_您已删除此账户_请更换其他邮箱登录");

        public static string 很遗憾_此设备已被禁用密信_请卸载APP => LanHelper.GetLanguage("很遗憾_此设备已被禁用密信_请卸载APP");

        public static string 很遗憾_此邮箱已被禁用密信_将从密信APP中移除_请确认 => LanHelper.GetLanguage("很遗憾_此邮箱已被禁用密信_将从密信APP中移除_请确认");

        public static string 很遗憾_此邮箱已被禁用密信服务_请更换其他邮箱登录 => LanHelper.GetLanguage("很遗憾_此邮箱已被禁用密信服务_请更换其他邮箱登录");

        public static string 微信支付 => LanHelper.GetLanguage("微信支付");

        public static string 必填 => LanHelper.GetLanguage("必填");

        public static string 忘记密码 => LanHelper.GetLanguage("忘记密码");

        public static string 您_已在密信官网申请_单位认证_请拍照上传相关证明材料提交审核 => LanHelper.GetLanguage("您_已在密信官网申请_单位认证_请拍照上传相关证明材料提交审核");

        /// <summary>
        /// This key has a comma before 请重新上传, while the next property's key has an underscore at
        /// the same spot. The names look parallel, but each getter must keep its own literal.
        /// </summary>
        public static string 您_申请的个人_认证材料审核不通过_请重新上传 => LanHelper.GetLanguage("您_申请的个人_认证材料审核不通过,请重新上传");

        public static string 您_申请的单位_认证材料审核不通过_请重新上传 => LanHelper.GetLanguage("您_申请的单位_认证材料审核不通过_请重新上传");

        public static string 您不能用这个邮箱申请免费证书_请换一个邮箱账户名或申请密信身份认证 => LanHelper.GetLanguage("您不能用这个邮箱申请免费证书_请换一个邮箱账户名或申请密信身份认证");

        public static string 您单位_已在密信申请_单位认证_您只需拍照上传个人手持证件照片 => LanHelper.GetLanguage("您单位_已在密信申请_单位认证_您只需拍照上传个人手持证件照片");

        public static string 您单位_已在密信申请V_单位认证_您只需拍照上传个人手持证件照片_通过审核后即可免费领取V4高管签名证书 => LanHelper.GetLanguage("您单位_已在密信申请V_单位认证_您只需拍照上传个人手持证件照片_通过审核后即可免费领取V4高管签名证书");

        public static string 您可以安装此全球信任的邮件证书到其他邮件客户端中使用_ => LanHelper.GetLanguage("您可以安装此全球信任的邮件证书到其他邮件客户端中使用_");

        public static string 您可以申请个人认证或单位认证 => LanHelper.GetLanguage("您可以申请个人认证或单位认证");

        /// <summary>
        /// The slash in S/MIME becomes an underscore (S_MIME) in the name only; the key is sent
        /// with the slash.
        /// </summary>
        public static string 您在电脑或手机上安装此证书后就可以使用其他支持S_MIME的邮件客户端软件密信邮件 => LanHelper.GetLanguage("您在电脑或手机上安装此证书后就可以使用其他支持S/MIME的邮件客户端软件密信邮件");

        public static string 您将收到一封加密邮件 => LanHelper.GetLanguage("您将收到一封加密邮件");

        /// <summary>
        /// The comma before 请确认登录 maps to the underscore.
        /// </summary>
        public static string 您将登录密信官网_请确认登录 => LanHelper.GetLanguage("您将登录密信官网,请确认登录");

        public static string 您已支付_请不要重复支付 => LanHelper.GetLanguage("您已支付_请不要重复支付");

        public static string 您已申请个人认证_请拍照上传相关证明材料 => LanHelper.GetLanguage("您已申请个人认证_请拍照上传相关证明材料");

        public static string 您已经成功导出全球信任的密信Vp邮件证书_请下载此附件并保存在安全地方_ => LanHelper.GetLanguage("您已经成功导出全球信任的密信Vp邮件证书_请下载此附件并保存在安全地方_");

        public static string 您已经支付了该订单 => LanHelper.GetLanguage("您已经支付了该订单");

        public static string 您已经申请过v2个人认证了 => LanHelper.GetLanguage("您已经申请过v2个人认证了");

        public static string 您已获得免费领取密信_认证资格_年_补充信息即可领取 => LanHelper.GetLanguage("您已获得免费领取密信_认证资格_年_补充信息即可领取");

        /// <summary>
        /// The trailing colon in the key becomes the trailing underscore in the name.
        /// </summary>
        public static string 您当前账户的认证状态为_ => LanHelper.GetLanguage("您当前账户的认证状态为:");

        public static string 您当前还没有登录 => LanHelper.GetLanguage("您当前还没有登录");

        public static string 您提交的身份信息可以而且仅用于密信身份认证 => LanHelper.GetLanguage("您提交的身份信息可以而且仅用于密信身份认证");

        public static string 您提交的身份证明材料可以而且仅用于密信身份认证 => LanHelper.GetLanguage("您提交的身份证明材料可以而且仅用于密信身份认证");

        /// <summary>
        /// The two commas in the key become the two underscores around 见附件.
        /// </summary>
        public static string 您操作了导出密信证书_见附件_请下载后妥善保管证书 => LanHelper.GetLanguage("您操作了导出密信证书,见附件,请下载后妥善保管证书");

        public static string 您收到一个加密语音留言 => LanHelper.GetLanguage("您收到一个加密语音留言");

        public static string 您申请的_员工单位认证_审核不通过_请重新拍照上传 => LanHelper.GetLanguage("您申请的_员工单位认证_审核不通过_请重新拍照上传");

        public static string 您的姓名 => LanHelper.GetLanguage("您的姓名");

        public static string 您的设备未设置指纹或密码 => LanHelper.GetLanguage("您的设备未设置指纹或密码");

        public static string 您的身份证正面照_有姓名和照片的一面 => LanHelper.GetLanguage("您的身份证正面照_有姓名和照片的一面");

        public static string 您的邮件 => LanHelper.GetLanguage("您的邮件");

        public static string 您还可使用其他账户申请单位认证 => LanHelper.GetLanguage("您还可使用其他账户申请单位认证");

        public static string 您还未拍照上传个人证件原件 => LanHelper.GetLanguage("您还未拍照上传个人证件原件");

        public static string 您还未拍照上传公司营业执照 => LanHelper.GetLanguage("您还未拍照上传公司营业执照");

        public static string 您还未拍照上传其他身份证明材料 => LanHelper.GetLanguage("您还未拍照上传其他身份证明材料");

        public static string 您还未拍照上传单位授权书 => LanHelper.GetLanguage("您还未拍照上传单位授权书");

        public static string 您还未拍照上传手持身份证件反面材料 => LanHelper.GetLanguage("您还未拍照上传手持身份证件反面材料");

        public static string 您还未拍照上传手持身份证件正面材料 => LanHelper.GetLanguage("您还未拍照上传手持身份证件正面材料");

        public static string 您还未拍照上传身份证件反面材料 => LanHelper.GetLanguage("您还未拍照上传身份证件反面材料");

        public static string 您还未拍照上传身份证件正面材料 => LanHelper.GetLanguage("您还未拍照上传身份证件正面材料");

        public static string 您还没有安装微信_请选择其他支付方式 => LanHelper.GetLanguage("您还没有安装微信_请选择其他支付方式");

        public static string 意见反馈 => LanHelper.GetLanguage("意见反馈");

        public static string 成功 => LanHelper.GetLanguage("成功");

        public static string 我 => LanHelper.GetLanguage("我");

        public static string 我不同意以上几点_退出申请 => LanHelper.GetLanguage("我不同意以上几点_退出申请");

        public static string 我们可以电话或邮件联系单位认证授权人核实授权书信息 => LanHelper.GetLanguage("我们可以电话或邮件联系单位认证授权人核实授权书信息");

        /// <summary>
        /// Both the comma and the final full stop map to underscores, which gives the trailing
        /// underscore in the name.
        /// </summary>
        public static string 我们建议您下载到电脑或其他安全设备后马上彻底删除本邮件_以免加密证书外泄_ => LanHelper.GetLanguage("我们建议您下载到电脑或其他安全设备后马上彻底删除本邮件,以免加密证书外泄.");

        public static string 我同意以上几点_申请密信身份认证 => LanHelper.GetLanguage("我同意以上几点_申请密信身份认证");

        public static string 我已阅读但是不同意所有或部分法律条款_停止使用加密服务 => LanHelper.GetLanguage("我已阅读但是不同意所有或部分法律条款_停止使用加密服务");

        public static string 我已阅读并同意所有法律条款_开启加密通信新时代 => LanHelper.GetLanguage("我已阅读并同意所有法律条款_开启加密通信新时代");

        public static string 我的消息 => LanHelper.GetLanguage("我的消息");

        public static string 我的群 => LanHelper.GetLanguage("我的群");

        /// <summary>
        /// Begins a run of four keys that start with 或. Only this one contains a slash (IMAP/POP3),
        /// mapped to an underscore; the next three keys equal their names.
        /// </summary>
        public static string 或IMAP_POP3服务未开通 => LanHelper.GetLanguage("或IMAP/POP3服务未开通");

        public static string 或IMAP服务未开通 => LanHelper.GetLanguage("或IMAP服务未开通");

        public static string 或POP3服务未开通 => LanHelper.GetLanguage("或POP3服务未开通");

        public static string 或SMTP服务未开通 => LanHelper.GetLanguage("或SMTP服务未开通");

        public static string 所填信息必须与身份证件一致 => LanHelper.GetLanguage("所填信息必须与身份证件一致");

        public static string 手动 => LanHelper.GetLanguage("手动");

        public static string 手持证件反面照片 => LanHelper.GetLanguage("手持证件反面照片");

        public static string 手持证件正面照片 => LanHelper.GetLanguage("手持证件正面照片");

        public static string 打开浏览器失败 => LanHelper.GetLanguage("打开浏览器失败");

        public static string 打开附件失败 => LanHelper.GetLanguage("打开附件失败");

        public static string 扫一扫 => LanHelper.GetLanguage("扫一扫");

        public static string 扫码登录 => LanHelper.GetLanguage("扫码登录");

        public static string 扫码登录官网 => LanHelper.GetLanguage("扫码登录官网");

        public static string 扫码登录官网重新申请 => LanHelper.GetLanguage("扫码登录官网重新申请");

        public static string 找回密码提示 => LanHelper.GetLanguage("找回密码提示");

        public static string 抄送 => LanHelper.GetLanguage("抄送");

        public static string 抄送人 => LanHelper.GetLanguage("抄送人");

        public static string 拍摄 => LanHelper.GetLanguage("拍摄");

        public static string 拍照 => LanHelper.GetLanguage("拍照");

        public static string 拍照上传材料 => LanHelper.GetLanguage("拍照上传材料");

        public static string 拒绝 => LanHelper.GetLanguage("拒绝");

        public static string 指纹 => LanHelper.GetLanguage("指纹");

        public static string 振动 => LanHelper.GetLanguage("振动");

        public static string 提交 => LanHelper.GetLanguage("提交");

        public static string 提交个人认证资料 => LanHelper.GetLanguage("提交个人认证资料");

        public static string 提交单位认证材料 => LanHelper.GetLanguage("提交单位认证材料");

        public static string 提交取消申请成功 => LanHelper.GetLanguage("提交取消申请成功");

        public static string 提交失败_请重试 => LanHelper.GetLanguage("提交失败_请重试");

        public static string 提交成功 => LanHelper.GetLanguage("提交成功");

        public static string 提交申请失败_请重试 => LanHelper.GetLanguage("提交申请失败_请重试");

        public static string 提示 => LanHelper.GetLanguage("提示");

        public static string 搜索 => LanHelper.GetLanguage("搜索");

        /// <summary>
        /// Two dots in the key become the two trailing underscores.
        /// </summary>
        public static string 播放中__ => LanHelper.GetLanguage("播放中..");

        public static string 操作 => LanHelper.GetLanguage("操作");

        public static string 操作失败 => LanHelper.GetLanguage("操作失败");

        public static string 操作成功 => LanHelper.GetLanguage("操作成功");

        public static string 操作系统信任_没有申请密信认证 => LanHelper.GetLanguage("操作系统信任_没有申请密信认证");

        public static string 支付 => LanHelper.GetLanguage("支付");

        public static string 支付失败 => LanHelper.GetLanguage("支付失败");

        public static string 支付宝支付 => LanHelper.GetLanguage("支付宝支付");

        public static string 支付成功_谢谢 => LanHelper.GetLanguage("支付成功_谢谢");

        public static string 支付被取消_请重试 => LanHelper.GetLanguage("支付被取消_请重试");

        public static string 支付金额 => LanHelper.GetLanguage("支付金额");

        public static string 收件人 => LanHelper.GetLanguage("收件人");

        public static string 收件人不能为空 => LanHelper.GetLanguage("收件人不能为空");

        public static string 收件箱 => LanHelper.GetLanguage("收件箱");

        public static string 收缩 => LanHelper.GetLanguage("收缩");

        public static string 放弃修改 => LanHelper.GetLanguage("放弃修改");

        public static string 数字签名全球信任 => LanHelper.GetLanguage("数字签名全球信任");

        public static string 数据处理失败_请重试 => LanHelper.GetLanguage("数据处理失败_请重试");

        public static string 文件大小 => LanHelper.GetLanguage("文件大小");

        public static string 文件夹 => LanHelper.GetLanguage("文件夹");

        public static string 新增 => LanHelper.GetLanguage("新增");

        public static string 新建群 => LanHelper.GetLanguage("新建群");

        public static string 新建联系人 => LanHelper.GetLanguage("新建联系人");

        public static string 新建账户设置 => LanHelper.GetLanguage("新建账户设置");

        public static string 新版本正在下载 => LanHelper.GetLanguage("新版本正在下载");

        public static string 新群 => LanHelper.GetLanguage("新群");

        public static string 新邮件 => LanHelper.GetLanguage("新邮件");

        public static string 新邮件提醒 => LanHelper.GetLanguage("新邮件提醒");

        /// <summary>
        /// This key has no parentheses, so it is distinct from the parenthesised key behind _无主题_
        /// at the top. The two properties may return different text.
        /// </summary>
        public static string 无主题 => LanHelper.GetLanguage("无主题");

        public static string 无加密证书_不是安全的连接方式 => LanHelper.GetLanguage("无加密证书_不是安全的连接方式");

        public static string 无法识别 => LanHelper.GetLanguage("无法识别");

        public static string 无法验证证书状态 => LanHelper.GetLanguage("无法验证证书状态");

        public static string 无法验证邮件服务器部署的SSL证书是否可信 => LanHelper.GetLanguage("无法验证邮件服务器部署的SSL证书是否可信");

        public static string 无限制 => LanHelper.GetLanguage("无限制");

        public static string 星标邮件 => LanHelper.GetLanguage("星标邮件");

        public static string 是 => LanHelper.GetLanguage("是");

        public static string 是否取消当前申请 => LanHelper.GetLanguage("是否取消当前申请");

        public static string 是否支付 => LanHelper.GetLanguage("是否支付");

        public static string 是否更新到最新版本 => LanHelper.GetLanguage("是否更新到最新版本");

        public static string 是否继续连接服务器 => LanHelper.GetLanguage("是否继续连接服务器");

        public static string 是否重新设置 => LanHelper.GetLanguage("是否重新设置");

        public static string 暂无数据 => LanHelper.GetLanguage("暂无数据");

        public static string 更换账号 => LanHelper.GetLanguage("更换账号");

        public static string 更新 => LanHelper.GetLanguage("更新");

        public static string 更新中___ => LanHelper.GetLanguage("更新中...");

        public static string 更新高管职位证明书 => LanHelper.GetLanguage("更新高管职位证明书");

        /// <summary>
        /// The 3 is literal key text, not a placeholder. This getter passes in or substitutes no
        /// count.
        /// </summary>
        public static string 最少有3个群成员 => LanHelper.GetLanguage("最少有3个群成员");

        public static string 最长时间 => LanHelper.GetLanguage("最长时间");

        public static string 月_年 => LanHelper.GetLanguage("月_年");

        public static string 有效 => LanHelper.GetLanguage("有效");

        public static string 有新版本需要更新 => LanHelper.GetLanguage("有新版本需要更新");

        public static string 服务器 => LanHelper.GetLanguage("服务器");

        public static string 服务器删除邮件后本地保留 => LanHelper.GetLanguage("服务器删除邮件后本地保留");

        public static string 服务器端口有误 => LanHelper.GetLanguage("服务器端口有误");

        public static string 服务器设置 => LanHelper.GetLanguage("服务器设置");

        public static string 服务器设置验证成功 => LanHelper.GetLanguage("服务器设置验证成功");

        public static string 服务器设置验证超时 => LanHelper.GetLanguage("服务器设置验证超时");

        public static string 服务器配置验证出错 => LanHelper.GetLanguage("服务器配置验证出错");

        public static string 未安装默认证书 => LanHelper.GetLanguage("未安装默认证书");

        public static string 未支付 => LanHelper.GetLanguage("未支付");

        public static string 未读 => LanHelper.GetLanguage("未读");

        public static string 本地备份 => LanHelper.GetLanguage("本地备份");

        public static string 本地机器无法找到有效证书文件 => LanHelper.GetLanguage("本地机器无法找到有效证书文件");

        /// <summary>
        /// The comma before 无法进行此操作 becomes the underscore.
        /// </summary>
        public static string 权限未开启_无法进行此操作 => LanHelper.GetLanguage("权限未开启,无法进行此操作");

        public static string 材料上传成功_请等待审核 => LanHelper.GetLanguage("材料上传成功_请等待审核");

        public static string 材料上传成功_请等待审核_审核通过后将发送邮件到邮箱 => LanHelper.GetLanguage("材料上传成功_请等待审核_审核通过后将发送邮件到邮箱");

        public static string 查看 => LanHelper.GetLanguage("查看");

        public static string 查看原图 => LanHelper.GetLanguage("查看原图");

        public static string 查看所属邮件 => LanHelper.GetLanguage("查看所属邮件");

        public static string 查看证书 => LanHelper.GetLanguage("查看证书");

        public static string 查看详情 => LanHelper.GetLanguage("查看详情");

        public static string 查看附件 => LanHelper.GetLanguage("查看附件");

        public static string 查询失败 => LanHelper.GetLanguage("查询失败");

        public static string 标记 => LanHelper.GetLanguage("标记");

        public static string 标记为已读 => LanHelper.GetLanguage("标记为已读");

        public static string 标记为未读 => LanHelper.GetLanguage("标记为未读");

        public static string 标记星标邮件 => LanHelper.GetLanguage("标记星标邮件");

        public static string 标题 => LanHelper.GetLanguage("标题");

        public static string 格式不正确 => LanHelper.GetLanguage("格式不正确");

        public static string 检查更新 => LanHelper.GetLanguage("检查更新");

        public static string 检测证书状态 => LanHelper.GetLanguage("检测证书状态");

        public static string 欢迎您使用密信 => LanHelper.GetLanguage("欢迎您使用密信");

        public static string 正在下载 => LanHelper.GetLanguage("正在下载");

        /// <summary>
        /// The comma before 请稍后 becomes the underscore.
        /// </summary>
        public static string 正在为您打开附件_请稍后 => LanHelper.GetLanguage("正在为您打开附件,请稍后");

        public static string 正在为您扫描附件的安全性 => LanHelper.GetLanguage("正在为您扫描附件的安全性");

        public static string 正在保存 => LanHelper.GetLanguage("正在保存");

        /// <summary>
        /// Three dots become three underscores, as with the other in-progress keys ending in "...".
        /// </summary>
        public static string 正在删除数据___ => LanHelper.GetLanguage("正在删除数据...");

        public static string 正在加载数据 => LanHelper.GetLanguage("正在加载数据");

        public static string 正在加载证书列表 => LanHelper.GetLanguage("正在加载证书列表");

        public static string 正在取消申请 => LanHelper.GetLanguage("正在取消申请");

        public static string 正在处理图片 => LanHelper.GetLanguage("正在处理图片");

        public static string 正在导入证书 => LanHelper.GetLanguage("正在导入证书");

        public static string 正在扫描网址 => LanHelper.GetLanguage("正在扫描网址");

        public static string 正在提交申请 => LanHelper.GetLanguage("正在提交申请");

        public static string 正在校验二维码 => LanHelper.GetLanguage("正在校验二维码");

        public static string 正在检查更新 => LanHelper.GetLanguage("正在检查更新");

        public static string 正在添加 => LanHelper.GetLanguage("正在添加");

        public static string 正在登录 => LanHelper.GetLanguage("正在登录");

        public static string 正在自动获取证书中_请稍后 => LanHelper.GetLanguage("正在自动获取证书中_请稍后");

        public static string 正在获取公钥 => LanHelper.GetLanguage("正在获取公钥");

        public static string 正在获取邮件服务器配置 => LanHelper.GetLanguage("正在获取邮件服务器配置");

        public static string 正在访问 => LanHelper.GetLanguage("正在访问");

        public static string 正在请求支付 => LanHelper.GetLanguage("正在请求支付");

        public static string 正在重新上传材料 => LanHelper.GetLanguage("正在重新上传材料");

        public static string 正在验证邮件服务器配置 => LanHelper.GetLanguage("正在验证邮件服务器配置");

        public static string 此格式文件无法打开 => LanHelper.GetLanguage("此格式文件无法打开");

        /// <summary>
        /// The comma after 1MB becomes the underscore. The size appears only as key text, and no
        /// size check happens here.
        /// </summary>
        public static string 此邮件大于1MB_点击下载 => LanHelper.GetLanguage("此邮件大于1MB,点击下载");

        public static string 此邮件已加密_仅限于通知以前安装过密信的设备了解此账号在新设备上登陆 => LanHelper.GetLanguage("此邮件已加密_仅限于通知以前安装过密信的设备了解此账号在新设备上登陆");

        /// <summary>
        /// The comma before 请安装 maps to the underscore.
        /// </summary>
        public static string 此邮件已加密_请安装相应的证书解密此邮件 => LanHelper.GetLanguage("此邮件已加密,请安装相应的证书解密此邮件");

        public static string 此邮件没有文字内容 => LanHelper.GetLanguage("此邮件没有文字内容");

        public static string 没有搜索结果 => LanHelper.GetLanguage("没有搜索结果");

        /// <summary>
        /// The comma and the final exclamation mark both map to underscores.
        /// </summary>
        public static string 没有检测到摄像头设备_请您检查手机是否有摄像头_ => LanHelper.GetLanguage("没有检测到摄像头设备,请您检查手机是否有摄像头!");

        public static string 没有邮件_休息一下 => LanHelper.GetLanguage("没有邮件_休息一下");

        public static string 法律条款 => LanHelper.GetLanguage("法律条款");

        public static string 添加文件 => LanHelper.GetLanguage("添加文件");

        public static string 添加照片 => LanHelper.GetLanguage("添加照片");

        public static string 添加电子邮箱 => LanHelper.GetLanguage("添加电子邮箱");

        public static string 添加群成员 => LanHelper.GetLanguage("添加群成员");

        public static string 添加视频 => LanHelper.GetLanguage("添加视频");

        public static string 添加附件 => LanHelper.GetLanguage("添加附件");

        public static string 清空历史记录 => LanHelper.GetLanguage("清空历史记录");

        public static string 清空消息 => LanHelper.GetLanguage("清空消息");

        /// <summary>
        /// The percent sign after 100 becomes an underscore, so the name reads 100_退款 while the key
        /// reads with %. The key's other separators were underscores already.
        /// </summary>
        public static string 温馨提示_您可以无条件取消订单100_退款_一旦完成后台身份审核_则不能取消订单退款 => LanHelper.GetLanguage("温馨提示_您可以无条件取消订单100%退款_一旦完成后台身份审核_则不能取消订单退款");

        public static string 点击_用户登录_会显示二维码 => LanHelper.GetLanguage("点击_用户登录_会显示二维码");

        public static string 点击拍照 => LanHelper.GetLanguage("点击拍照");

        public static string 点击这里在浏览器中查看完整邮件密信禁止自动下载某些图片已确保邮件安全 => LanHelper.GetLanguage("点击这里在浏览器中查看完整邮件密信禁止自动下载某些图片已确保邮件安全");

        public static string 现在续费 => LanHelper.GetLanguage("现在续费");

        public static string 用PC浏览器访问_ => LanHelper.GetLanguage("用PC浏览器访问_");

        public static string 用户协议与隐私政策 => LanHelper.GetLanguage("用户协议与隐私政策");

        public static string 用户名 => LanHelper.GetLanguage("用户名");

        /// <summary>
        /// Each parenthesis in the key becomes an underscore, and those four give the name's
        /// underscores around the two bracketed parts. The next property follows the same mapping
        /// with a different final bracketed part.
        /// </summary>
        public static string 由密信_TelneLia_发送_iOS版_ => LanHelper.GetLanguage("由密信(TelneLia)发送(iOS版)");

        public static string 由密信_TelneLia_发送_安卓版_ => LanHelper.GetLanguage("由密信(TelneLia)发送(安卓版)");

        public static string 由密信iOSHtml发送 => LanHelper.GetLanguage("由密信iOSHtml发送");

        public static string 由密信安卓Html发送 => LanHelper.GetLanguage("由密信安卓Html发送");

        public static string 申请V4签名证书 => LanHelper.GetLanguage("申请V4签名证书");

        public static string 申请人 => LanHelper.GetLanguage("申请人");

        public static string 申请人邮箱 => LanHelper.GetLanguage("申请人邮箱");

        public static string 申请提交成功 => LanHelper.GetLanguage("申请提交成功");

        public static string 申请时间 => LanHelper.GetLanguage("申请时间");

        public static string 申请步骤 => LanHelper.GetLanguage("申请步骤");

        public static string 申请认证 => LanHelper.GetLanguage("申请认证");

        public static string 电子邮箱 => LanHelper.GetLanguage("电子邮箱");
        
        public static string 电话 => LanHelper.GetLanguage("电话");

        public static string 电话号码格式不正确 => LanHelper.GetLanguage("电话号码格式不正确");

        public static string 电话号码长度超过限制 => LanHelper.GetLanguage("电话号码长度超过限制");

        public static string 留在发件箱 => LanHelper.GetLanguage("留在发件箱");
        
        public static string 登录 => LanHelper.GetLanguage("登录");

        public static string 登录失败 => LanHelper.GetLanguage("登录失败");

        public static string 登录密信官网 => LanHelper.GetLanguage("登录密信官网");

        public static string 登录成功 => LanHelper.GetLanguage("登录成功");

        /// <summary>
        /// The comma before 请检查 becomes the underscore.
        /// </summary>
        public static string 登录服务器失败_请检查账号密码是否正确 => LanHelper.GetLanguage("登录服务器失败,请检查账号密码是否正确");

        public static string 登录超时 => LanHelper.GetLanguage("登录超时");

        public static string 白名单 => LanHelper.GetLanguage("白名单");

        public static string 相册 => LanHelper.GetLanguage("相册");

        /// <summary>
        /// The comma before 请设置 maps to the underscore.
        /// </summary>
        public static string 相机不可用_请设置允许密信使用相机 => LanHelper.GetLanguage("相机不可用,请设置允许密信使用相机");

        public static string 相机不支持拍照和录像 => LanHelper.GetLanguage("相机不支持拍照和录像");

        public static string 省份 => LanHelper.GetLanguage("省份");

        public static string 确定 => LanHelper.GetLanguage("确定");

        /// <summary>
        /// The trailing question mark becomes the trailing underscore. The same holds for the key
        /// two lines down.
        /// </summary>
        public static string 确定删除吗_ => LanHelper.GetLanguage("确定删除吗?");

        public static string 确定要删除该联系人_ => LanHelper.GetLanguage("确定要删除该联系人?");
        
        public static string 确认支付 => LanHelper.GetLanguage("确认支付");

        public static string 确认登录 => LanHelper.GetLanguage("确认登录");

        public static string 确认设置 => LanHelper.GetLanguage("确认设置");

        /// <summary>
        /// The colon, both at signs and both dots of the key each become an underscore in the name.
        /// The key is sent with its original punctuation.
        /// </summary>
        public static string 示例_welcome_telnelia_com或_telnelia_com => LanHelper.GetLanguage("示例:welcome@telnelia.com或@telnelia.com");

        public static string 禁用远程内容 => LanHelper.GetLanguage("禁用远程内容");

        public static string 移动 => LanHelper.GetLanguage("移动");

        public static string 立即拍照上传 => LanHelper.GetLanguage("立即拍照上传");

        public static string 立即申请 => LanHelper.GetLanguage("立即申请");

        public static string 立即补充 => LanHelper.GetLanguage("立即补充");

        public static string 端口 => LanHelper.GetLanguage("端口");

        public static string 签名 => LanHelper.GetLanguage("签名");

        public static string 签名包含违规内容 => LanHelper.GetLanguage("签名包含违规内容");

        public static string 签名和加密邮件测试主题 => LanHelper.GetLanguage("签名和加密邮件测试主题");

        public static string 签名和加密邮件测试主题_老版本 => LanHelper.GetLanguage("签名和加密邮件测试主题_老版本");

        public static string 签名和加密邮件测试内容 => LanHelper.GetLanguage("签名和加密邮件测试内容");

        /// <summary>
        /// The comma in the key maps to the underscore before 但邮件未被篡改.
        /// </summary>
        public static string 签名无效_但邮件未被篡改 => LanHelper.GetLanguage("签名无效,但邮件未被篡改");

        public static string 签名证书不可信 => LanHelper.GetLanguage("签名证书不可信");

        public static string 签名证书已吊销 => LanHelper.GetLanguage("签名证书已吊销");

        public static string 签名证书已过期 => LanHelper.GetLanguage("签名证书已过期");

        public static string 签名证书绑定邮箱不匹配 => LanHelper.GetLanguage("签名证书绑定邮箱不匹配");
        
        /// <summary>
        /// The trailing colon becomes the trailing underscore.
        /// </summary>
        public static string 类型_ => LanHelper.GetLanguage("类型:");

        /// <summary>
        /// The comma and the final question mark both become underscores.
        /// </summary>
        public static string 经扫描该链接地址可能不安全_是否继续访问_ => LanHelper.GetLanguage("经扫描该链接地址可能不安全,是否继续访问?");

        public static string 继续上传身份材料 => LanHelper.GetLanguage("继续上传身份材料");

        public static string 编辑 => LanHelper.GetLanguage("编辑");

        public static string 网址有非法字符 => LanHelper.GetLanguage("网址有非法字符");

        public static string 网址长度超过限制 => LanHelper.GetLanguage("网址长度超过限制");

        /// <summary>
        /// The commas in this key and the next two map to the underscores in their names.
        /// </summary>
        public static string 网络连接失败_请在网络恢复后重试 => LanHelper.GetLanguage("网络连接失败,请在网络恢复后重试");

        public static string 网络连接失败_邮件发送失败 => LanHelper.GetLanguage("网络连接失败,邮件发送失败");

        public static string 网络连接异常_请检查网络是否正常 => LanHelper.GetLanguage("网络连接异常,请检查网络是否正常");

        public static string 美元 => LanHelper.GetLanguage("美元");

        public static string 群主 => LanHelper.GetLanguage("群主");

        public static string 群名称 => LanHelper.GetLanguage("群名称");

        public static string 群名称不能为空 => LanHelper.GetLanguage("群名称不能为空");

        public static string 群名称不能包含 => LanHelper.GetLanguage("群名称不能包含");

        public static string 群名称长度超过限制 => LanHelper.GetLanguage("群名称长度超过限制");

        /// <summary>
        /// Same mapping as the other colon-and-placeholder keys: ":{" gives "__" and "}" gives "_",
        /// so the name is 职位__0_.
        /// </summary>
        public static string 职位__0_ => LanHelper.GetLanguage("职位:{0}");

        public static string 职务 => LanHelper.GetLanguage("职务");

        public static string 职务名称包含违规内容 => LanHelper.GetLanguage("职务名称包含违规内容");

        public static string 职务长度超过限制 => LanHelper.GetLanguage("职务长度超过限制");

        public static string 自动发送明文邮件通知收件人如何解密已加密邮件 => LanHelper.GetLanguage("自动发送明文邮件通知收件人如何解密已加密邮件");

        public static string 自动跳转到应用程序权限管理失败_请手动设置 => LanHelper.GetLanguage("自动跳转到应用程序权限管理失败_请手动设置");

        public static string 草稿箱 => LanHelper.GetLanguage("草稿箱");

        public static string 获取新版本失败 => LanHelper.GetLanguage("获取新版本失败");

        public static string 获取最新版本 => LanHelper.GetLanguage("获取最新版本");

        public static string 获取最新邮件失败 => LanHelper.GetLanguage("获取最新邮件失败");

        public static string 营业执照号 => LanHelper.GetLanguage("营业执照号");

        public static string 补充材料 => LanHelper.GetLanguage("补充材料");

        public static string 解密邮件失败 => LanHelper.GetLanguage("解密邮件失败");

        public static string 订单支付失败 => LanHelper.GetLanguage("订单支付失败");

        public static string 设为默认加密证书 => LanHelper.GetLanguage("设为默认加密证书");

        public static string 设为默认签名证书 => LanHelper.GetLanguage("设为默认签名证书");

        public static string 设为默认身份证书 => LanHelper.GetLanguage("设为默认身份证书");

        public static string 设备锁 => LanHelper.GetLanguage("设备锁");

        public static string 设备锁提示 => LanHelper.GetLanguage("设备锁提示");

        public static string 设置 => LanHelper.GetLanguage("设置");

        public static string 设置失败 => LanHelper.GetLanguage("设置失败");

        public static string 设置证书保护密码 => LanHelper.GetLanguage("设置证书保护密码");

        public static string 访问照片权限被禁止_请在系统设置中开启 => LanHelper.GetLanguage("访问照片权限被禁止,请在系统设置中开启");

        public static string 访问相机失败 => LanHelper.GetLanguage("访问相机失败");

        public static string 访问相机权限被禁止_请在系统设置中开启 => LanHelper.GetLanguage("访问相机权限被禁止,请在系统设置中开启");

        public static string 证书 => LanHelper.GetLanguage("证书");

        /// <summary>
        /// Here the braces around 0 have no neighbouring punctuation, so each becomes a single
        /// underscore: 证书{0}安装失败 maps to 证书_0_安装失败.
        /// </summary>
        public static string 证书_0_安装失败 => LanHelper.GetLanguage("证书{0}安装失败");

        public static string 证书不可信 => LanHelper.GetLanguage("证书不可信");

        /// <summary>
        /// The comma and the closing exclamation mark both become underscores.
        /// </summary>
        public static string 证书以邮件附件形式发送到本邮箱_注意查收_ => LanHelper.GetLanguage("证书以邮件附件形式发送到本邮箱,注意查收!");

        public static string 证书保护密码 => LanHelper.GetLanguage("证书保护密码");

        public static string 证书保护密码不正确 => LanHelper.GetLanguage("证书保护密码不正确");

        public static string 证书保护密码不能为空 => LanHelper.GetLanguage("证书保护密码不能为空");

        /// <summary>
        /// The comma becomes the underscore, and 3 and 30 are fixed key text. This class does no
        /// attempt counting or waiting.
        /// </summary>
        public static string 证书保护密码错误次数超过3次_请30分钟后重试 => LanHelper.GetLanguage("证书保护密码错误次数超过3次,请30分钟后重试");

        public static string 证书已吊销 => LanHelper.GetLanguage("证书已吊销");

        public static string 证书已过期 => LanHelper.GetLanguage("证书已过期");

        /// <summary>
        /// The comma and the exclamation mark become underscores, and the next property's key has
        /// the same shape.
        /// </summary>
        public static string 证书已过期_不能再用来加密邮件_ => LanHelper.GetLanguage("证书已过期,不能再用来加密邮件!");

        public static string 证书已过期_不能再用来签名邮件_ => LanHelper.GetLanguage("证书已过期,不能再用来签名邮件!");

        /// <summary>
        /// The key ends in 证书 after a comma, so the name ends with _证书. The next property's key has
        /// the same shape.
        /// </summary>
        public static string 证书文件不存在_证书 => LanHelper.GetLanguage("证书文件不存在,证书");

        public static string 证书格式不正确或者密码不对_证书 => LanHelper.GetLanguage("证书格式不正确或者密码不对,证书");

        public static string 证书管理 => LanHelper.GetLanguage("证书管理");

        /// <summary>
        /// The colon after 证书错误 maps to the underscore.
        /// </summary>
        public static string 证书错误_非电子邮件加密证书 => LanHelper.GetLanguage("证书错误:非电子邮件加密证书");

        public static string 证明材料 => LanHelper.GetLanguage("证明材料");

        public static string 该邮件已移动到MaMail文件夹 => LanHelper.GetLanguage("该邮件已移动到MaMail文件夹");

        public static string 详情 => LanHelper.GetLanguage("详情");

        public static string 语音留言必须加密发送 => LanHelper.GetLanguage("语音留言必须加密发送");

        public static string 请上传个人证件 => LanHelper.GetLanguage("请上传个人证件");

        public static string 请上传证明材料 => LanHelper.GetLanguage("请上传证明材料");

        public static string 请上传高管职位证明书 => LanHelper.GetLanguage("请上传高管职位证明书");

        public static string 请仔细阅读密信隐私信息保护条款 => LanHelper.GetLanguage("请仔细阅读密信隐私信息保护条款");

        public static string 请仔细阅读并同意密信使用条款 => LanHelper.GetLanguage("请仔细阅读并同意密信使用条款");

        public static string 请勿重复提交支付 => LanHelper.GetLanguage("请勿重复提交支付");

        /// <summary>
        /// The key literal holds escaped double quotes (\"), hyphens and a comma. Each of these
        /// maps to an underscore in the name, while the key sent to GetLanguage contains the quote
        /// characters themselves.
        /// </summary>
        public static string 请在iPhone的_设置_隐私_相机_选项中_允许访问相机 => LanHelper.GetLanguage("请在iPhone的\"设置-隐私-相机\"选项中,允许访问相机");

        public static string 请在设置_应用_权限中开启存储空间权限以正常使用密信 => LanHelper.GetLanguage("请在设置_应用_权限中开启存储空间权限以正常使用密信");

        public static string 请在设置_应用_权限中开启电话权限以正常使用密信 => LanHelper.GetLanguage("请在设置_应用_权限中开启电话权限以正常使用密信");

        public static string 请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能 => LanHelper.GetLanguage("请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能");

        public static string 请在设置_应用_权限中开启麦克风权限以正常使用密信的语音附件功能 => LanHelper.GetLanguage("请在设置_应用_权限中开启麦克风权限以正常使用密信的语音附件功能");

        public static string 请填写内容 => LanHelper.GetLanguage("请填写内容");

        public static string 请填写邮箱 => LanHelper.GetLanguage("请填写邮箱");

        public static string 请手动设置 => LanHelper.GetLanguage("请手动设置");

        public static string 请手持个人证件正面拍照_有姓名和照片的一面 => LanHelper.GetLanguage("请手持个人证件正面拍照_有姓名和照片的一面");

        public static string 请手持身份证件反面拍照 => LanHelper.GetLanguage("请手持身份证件反面拍照");

        public static string 请手持身份证件正面拍照_有姓名和照片的一面 => LanHelper.GetLanguage("请手持身份证件正面拍照_有姓名和照片的一面");

        public static string 请拍摄证件的原件_照片必须为彩色图片_不支持扫描件 => LanHelper.GetLanguage("请拍摄证件的原件_照片必须为彩色图片_不支持扫描件");

        public static string 请拍照上传个人证件原件_有姓名和照片的一面 => LanHelper.GetLanguage("请拍照上传个人证件原件_有姓名和照片的一面");

        public static string 请拍照上传带有授权人签名和单位盖章的授权书原件 => LanHelper.GetLanguage("请拍照上传带有授权人签名和单位盖章的授权书原件");

        public static string 请拍照上传您单位_的已签字盖章的最新高管职位证明书原件管职位证明书原件 => LanHelper.GetLanguage("请拍照上传您单位_的已签字盖章的最新高管职位证明书原件管职位证明书原件");

        public static string 请拍照上传护照_社保卡_驾驶执照或其他由政府颁发的带有本人姓名的证件 => LanHelper.GetLanguage("请拍照上传护照_社保卡_驾驶执照或其他由政府颁发的带有本人姓名的证件");

        public static string 请拍照上传由单位盖章的高管职位证明书 => LanHelper.GetLanguage("请拍照上传由单位盖章的高管职位证明书");

        public static string 请拍照上传第二份证明材料 => LanHelper.GetLanguage("请拍照上传第二份证明材料");

        public static string 请拍照上传银行开户许可证_有单位名称的银行对账单_电信_水电费账单_租赁合同等 => LanHelper.GetLanguage("请拍照上传银行开户许可证_有单位名称的银行对账单_电信_水电费账单_租赁合同等");

        public static string 请支付 => LanHelper.GetLanguage("请支付");

        public static string 请求已读回执 => LanHelper.GetLanguage("请求已读回执");

        public static string 请求支付失败_请重试 => LanHelper.GetLanguage("请求支付失败_请重试");

        public static string 请注意查收 => LanHelper.GetLanguage("请注意查收");

        public static string 请确保照片内的图像和文字清晰 => LanHelper.GetLanguage("请确保照片内的图像和文字清晰");

        public static string 请确保能够清晰看清身份证件的文字 => LanHelper.GetLanguage("请确保能够清晰看清身份证件的文字");

        public static string 请确保脸要全部在照片内_身份证件也在里面_并能够清晰看清身份证件的文字 => LanHelper.GetLanguage("请确保脸要全部在照片内_身份证件也在里面_并能够清晰看清身份证件的文字");

        public static string 请确认您的申请行为经过单位授权_否则审核将无法通过 => LanHelper.GetLanguage("请确认您的申请行为经过单位授权_否则审核将无法通过");

        public static string 请联系您的邮件服务提供商开通 => LanHelper.GetLanguage("请联系您的邮件服务提供商开通");

        public static string 请补充认证资料 => LanHelper.GetLanguage("请补充认证资料");

        public static string 请触摸指纹传感器 => LanHelper.GetLanguage("请触摸指纹传感器");

        public static string 请设置证书保护密码 => LanHelper.GetLanguage("请设置证书保护密码");

        public static string 请访问密信官网_了解身份认证详情 => LanHelper.GetLanguage("请访问密信官网_了解身份认证详情");

        public static string 请输入名 => LanHelper.GetLanguage("请输入名");

        public static string 请输入姓 => LanHelper.GetLanguage("请输入姓");

        public static string 请输入正确的信用卡信息 => LanHelper.GetLanguage("请输入正确的信用卡信息");

        public static string 请输入正确的单位 => LanHelper.GetLanguage("请输入正确的单位");

        public static string 请输入正确的备注 => LanHelper.GetLanguage("请输入正确的备注");

        public static string 请输入正确的姓名 => LanHelper.GetLanguage("请输入正确的姓名");

        public static string 请输入正确的职务 => LanHelper.GetLanguage("请输入正确的职务");

        public static string 请输入正确的部门 => LanHelper.GetLanguage("请输入正确的部门");

        public static string 请输入证书保护密码 => LanHelper.GetLanguage("请输入证书保护密码");

        public static string 请输入身份证件号 => LanHelper.GetLanguage("请输入身份证件号");

        public static string 请输入邮箱_的_证书保护密码 => LanHelper.GetLanguage("请输入邮箱_的_证书保护密码");

        public static string 请选择 => LanHelper.GetLanguage("请选择");

        public static string 请选择一条记录 => LanHelper.GetLanguage("请选择一条记录");

        public static string 请选择所在国家_地区 => LanHelper.GetLanguage("请选择所在国家_地区");

        public static string 请选择支付方式 => LanHelper.GetLanguage("请选择支付方式");

        public static string 请选择消息 => LanHelper.GetLanguage("请选择消息");

        public static string 请选择认证年限 => LanHelper.GetLanguage("请选择认证年限");

        public static string 请选择身份认证类别 => LanHelper.GetLanguage("请选择身份认证类别");

        public static string 请选择附件 => LanHelper.GetLanguage("请选择附件");

        public static string 请通知本单位申请人 => LanHelper.GetLanguage("请通知本单位申请人");

        public static string 请重新上传个人证件 => LanHelper.GetLanguage("请重新上传个人证件");

        public static string 请重新上传证明材料 => LanHelper.GetLanguage("请重新上传证明材料");

        public static string 请重新上传高管职位证明书 => LanHelper.GetLanguage("请重新上传高管职位证明书");

        /// <summary>
        /// The comma before 邮件发送失败 becomes the underscore.
        /// </summary>
        public static string 账号或者密码错误_邮件发送失败 => LanHelper.GetLanguage("账号或者密码错误,邮件发送失败");

        public static string 账户 => LanHelper.GetLanguage("账户");

        public static string 购买服务 => LanHelper.GetLanguage("购买服务");

        public static string 跳过 => LanHelper.GetLanguage("跳过");

        public static string 身份未认证 => LanHelper.GetLanguage("身份未认证");

        public static string 身份真实可信 => LanHelper.GetLanguage("身份真实可信");

        public static string 身份真实可信_数字签名全球信任 => LanHelper.GetLanguage("身份真实可信_数字签名全球信任");

        public static string 身份认证 => LanHelper.GetLanguage("身份认证");

        public static string 身份认证通过 => LanHelper.GetLanguage("身份认证通过");

        public static string 身份认证通过_系统将自动为您安装签名证书 => LanHelper.GetLanguage("身份认证通过_系统将自动为您安装签名证书");

        public static string 身份证件不能为空 => LanHelper.GetLanguage("身份证件不能为空");

        public static string 身份证件反面照 => LanHelper.GetLanguage("身份证件反面照");

        public static string 身份证件号 => LanHelper.GetLanguage("身份证件号");

        public static string 身份证件长度超过 => LanHelper.GetLanguage("身份证件长度超过");

        public static string 转发 => LanHelper.GetLanguage("转发");

        public static string 软件更新 => LanHelper.GetLanguage("软件更新");
        
        public static string 返回 => LanHelper.GetLanguage("返回");

        public static string 还没有证书_请手动切换到本账号自动申请_ => LanHelper.GetLanguage("还没有证书_请手动切换到本账号自动申请_");

        public static string 连接服务器失败 => LanHelper.GetLanguage("连接服务器失败");

        /// <summary>
        /// The comma in the key maps to the underscore before 邮件发送失败.
        /// </summary>
        public static string 连接邮件服务器失败_邮件发送失败 => LanHelper.GetLanguage("连接邮件服务器失败,邮件发送失败");

        public static string 连接邮箱服务器失败 => LanHelper.GetLanguage("连接邮箱服务器失败");

        public static string 退出群 => LanHelper.GetLanguage("退出群");

        public static string 选择一张照片 => LanHelper.GetLanguage("选择一张照片");

        public static string 选择发件人邮箱 => LanHelper.GetLanguage("选择发件人邮箱");

        public static string 选择多张照片 => LanHelper.GetLanguage("选择多张照片");

        public static string 选择导入证书 => LanHelper.GetLanguage("选择导入证书");

        public static string 选择文件夹 => LanHelper.GetLanguage("选择文件夹");

        public static string 选择消息 => LanHelper.GetLanguage("选择消息");

        public static string 选择附件 => LanHelper.GetLanguage("选择附件");

        public static string 通知邮件内容 => LanHelper.GetLanguage("通知邮件内容");

        public static string 通知邮件标题 => LanHelper.GetLanguage("通知邮件标题");

        public static string 通知邮件结尾 => LanHelper.GetLanguage("通知邮件结尾");

        public static string 通讯地址 => LanHelper.GetLanguage("通讯地址");

        public static string 通讯地址包含违规内容 => LanHelper.GetLanguage("通讯地址包含违规内容");

        public static string 通讯地址有非法字符 => LanHelper.GetLanguage("通讯地址有非法字符");

        public static string 通讯地址长度超过限制 => LanHelper.GetLanguage("通讯地址长度超过限制");

        public static string 通讯录 => LanHelper.GetLanguage("通讯录");

        public static string 邮件 => LanHelper.GetLanguage("邮件");

        public static string 邮件内容已加密 => LanHelper.GetLanguage("邮件内容已加密");

        /// <summary>
        /// The _SM2 suffix makes this a separate key from the property above. Which of the two is
        /// read is decided by the code using them.
        /// </summary>
        public static string 邮件内容已加密_SM2 => LanHelper.GetLanguage("邮件内容已加密_SM2");

        public static string 邮件列表加载失败 => LanHelper.GetLanguage("邮件列表加载失败");

        public static string 邮件加密解密 => LanHelper.GetLanguage("邮件加密解密");

        /// <summary>
        /// ":{" becomes "__" and "}," becomes "__", which gives 邮件发件时间__0__ followed by the rest.
        /// The {0} stays in the key and is not filled here.
        /// </summary>
        public static string 邮件发件时间__0__此时间来自密信时间戳 => LanHelper.GetLanguage("邮件发件时间:{0},此时间来自密信时间戳");

        public static string 邮件发送失败 => LanHelper.GetLanguage("邮件发送失败");

        /// <summary>
        /// The comma before 请重试 becomes the underscore.
        /// </summary>
        public static string 邮件发送失败_请重试 => LanHelper.GetLanguage("邮件发送失败,请重试");

        public static string 邮件发送成功 => LanHelper.GetLanguage("邮件发送成功");

        public static string 邮件将永久删除_是否继续 => LanHelper.GetLanguage("邮件将永久删除_是否继续");

        /// <summary>
        /// The comma in the key maps to the underscore before 邮件发送失败.
        /// </summary>
        public static string 邮件服务器出错_邮件发送失败 => LanHelper.GetLanguage("邮件服务器出错,邮件发送失败");

        public static string 邮件服务器部署的SSL证书不可信 => LanHelper.GetLanguage("邮件服务器部署的SSL证书不可信");

        public static string 邮件服务器部署的SSL证书域名不匹配 => LanHelper.GetLanguage("邮件服务器部署的SSL证书域名不匹配");

        public static string 邮件服务器部署的SSL证书已被吊销 => LanHelper.GetLanguage("邮件服务器部署的SSL证书已被吊销");

        public static string 邮件服务器部署的SSL证书已过期 => LanHelper.GetLanguage("邮件服务器部署的SSL证书已过期");

        public static string 邮件未加密 => LanHelper.GetLanguage("邮件未加密");

        public static string 邮件标志标签使用英语 => LanHelper.GetLanguage("邮件标志标签使用英语");

        public static string 邮件格式解析失败 => LanHelper.GetLanguage("邮件格式解析失败");

        public static string 邮件签名 => LanHelper.GetLanguage("邮件签名");

        /// <summary>
        /// The key has a comma where the name has an underscore. The key of the _SM2 property two
        /// lines down joins the same words with an underscore, so the two keys differ in more than
        /// the suffix.
        /// </summary>
        public static string 邮件签名有效_邮件未被篡改 => LanHelper.GetLanguage("邮件签名有效,邮件未被篡改");

        public static string 邮件签名有效_邮件未被篡改_SM2 => LanHelper.GetLanguage("邮件签名有效_邮件未被篡改_SM2");

        public static string 邮件解密失败 => LanHelper.GetLanguage("邮件解密失败");

        public static string 邮件里的链接地址可能不安全 => LanHelper.GetLanguage("邮件里的链接地址可能不安全");

        public static string 邮箱 => LanHelper.GetLanguage("邮箱");

        /// <summary>
        /// The slash between 邮箱 and 域名 becomes the underscore in the name.
        /// </summary>
        public static string 邮箱_域名 => LanHelper.GetLanguage("邮箱/域名");

        public static string 邮箱不正确或密码错误 => LanHelper.GetLanguage("邮箱不正确或密码错误");

        public static string 邮箱切换失败 => LanHelper.GetLanguage("邮箱切换失败");

        public static string 邮箱包含违规内容 => LanHelper.GetLanguage("邮箱包含违规内容");

        public static string 邮箱名或密码不能为空 => LanHelper.GetLanguage("邮箱名或密码不能为空");

        public static string 邮箱密码 => LanHelper.GetLanguage("邮箱密码");

        public static string 邮箱已设置 => LanHelper.GetLanguage("邮箱已设置");

        public static string 邮箱已验证 => LanHelper.GetLanguage("邮箱已验证");

        public static string 邮箱服务器参数不能为空 => LanHelper.GetLanguage("邮箱服务器参数不能为空");

        public static string 邮箱格式不正确 => LanHelper.GetLanguage("邮箱格式不正确");

        public static string 邮箱长度超过限制 => LanHelper.GetLanguage("邮箱长度超过限制");

        public static string 邮编 => LanHelper.GetLanguage("邮编");

        public static string 邮编包含违规内容 => LanHelper.GetLanguage("邮编包含违规内容");

        public static string 邮编有非法字符 => LanHelper.GetLanguage("邮编有非法字符");

        public static string 邮编长度超过限制 => LanHelper.GetLanguage("邮编长度超过限制");

        public static string 部门 => LanHelper.GetLanguage("部门");

        public static string 部门名称包含违规内容 => LanHelper.GetLanguage("部门名称包含违规内容");

        public static string 部门长度超过限制 => LanHelper.GetLanguage("部门长度超过限制");

        public static string 重新上传 => LanHelper.GetLanguage("重新上传");

        public static string 重新拍照 => LanHelper.GetLanguage("重新拍照");

        public static string 重新支付 => LanHelper.GetLanguage("重新支付");

        public static string 重新申请 => LanHelper.GetLanguage("重新申请");

        public static string 金额 => LanHelper.GetLanguage("金额");

        public static string 锁屏密码 => LanHelper.GetLanguage("锁屏密码");

        public static string 错误原因 => LanHelper.GetLanguage("错误原因");

        public static string 阅读时间 => LanHelper.GetLanguage("阅读时间");

        public static string 附件 => LanHelper.GetLanguage("附件");

        /// <summary>
        /// The comma and the final exclamation mark both map to underscores.
        /// </summary>
        public static string 附件可能是恶意代码_建议删除此邮件_ => LanHelper.GetLanguage("附件可能是恶意代码,建议删除此邮件!");

        public static string 附件大小不能超过 => LanHelper.GetLanguage("附件大小不能超过");

        /// <summary>
        /// The comma before 请安装相关软件 becomes the underscore.
        /// </summary>
        public static string 附件无法打开_请安装相关软件 => LanHelper.GetLanguage("附件无法打开,请安装相关软件");

        public static string 隐藏 => LanHelper.GetLanguage("隐藏");

        public static string 隐藏详情 => LanHelper.GetLanguage("隐藏详情");

        public static string 面向个人用户_认证个人身份_显示v2认证标识 => LanHelper.GetLanguage("面向个人用户_认证个人身份_显示v2认证标识");

        public static string 面向单位用户_认证单位员工身份_所有员工显示v3认证标识所有员工_单位高管人员显示v4认证标识 => LanHelper.GetLanguage("面向单位用户_认证单位员工身份_所有员工显示v3认证标识所有员工_单位高管人员显示v4认证标识");

        public static string 页脚设置 => LanHelper.GetLanguage("页脚设置");

        public static string 颁发给 => LanHelper.GetLanguage("颁发给");

        public static string 颁发者 => LanHelper.GetLanguage("颁发者");

        /// <summary>
        /// The comma before 邮件内容可能已被篡改 maps to the underscore.
        /// </summary>
        public static string 验签失败_邮件内容可能已被篡改 => LanHelper.GetLanguage("验签失败,邮件内容可能已被篡改");

        public static string 验证SMTP服务器超时 => LanHelper.GetLanguage("验证SMTP服务器超时");

        public static string 验证您的身份 => LanHelper.GetLanguage("验证您的身份");

        public static string 验证邮件服务器部署的SSL证书失败 => LanHelper.GetLanguage("验证邮件服务器部署的SSL证书失败");

        public static string 高管职位证明书 => LanHelper.GetLanguage("高管职位证明书");
        
        public static string 黑名单 => LanHelper.GetLanguage("黑名单");

        /// <summary>
        /// The last three properties hold keys with no punctuation, so each name equals its key.
        /// </summary>
        public static string 密信App是一个加密邮件客户端可用于您正在使用的所有邮箱 => LanHelper.GetLanguage("密信App是一个加密邮件客户端可用于您正在使用的所有邮箱");

        public static string 密信不在云端服务器保存您的邮件和邮箱口令 => LanHelper.GetLanguage("密信不在云端服务器保存您的邮件和邮箱口令");

        public static string 我已阅读和同意密信法律条款 => LanHelper.GetLanguage("我已阅读和同意密信法律条款");
    }
}
