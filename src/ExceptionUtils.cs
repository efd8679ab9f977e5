/*
 * Maps integer error and return codes from a live-streaming service, its SDK and a login flow to
 * message text shown to the user. A single static Hashtable holds the mapping. getErroMessage
 * fills it on first use by calling initValues, then answers each lookup from it and returns an
 * empty string for any code it does not hold. Most values come from Localization.Get at the moment
 * the table is filled, so each message stays in the language active then. Several codes share one
 * message key, so different codes can yield the same text.
 */
using System.Collections;

public class ExceptionUtils
{
    /// <summary>
    /// Keys are boxed int codes and values are strings, shared by every caller for the life of the
    /// process. The capacity of 128 only sizes the initial buckets and does not limit how many
    /// entries can be added.
    /// </summary>
    private static Hashtable hashTable = new Hashtable(128);

    /// <summary>
    /// Hashtable.Add throws ArgumentException when a key is already present, so this must only run
    /// against an empty table. getErroMessage calls it only when Keys.Count is 0; a second direct
    /// call would throw on the first code, 361001.
    /// </summary>
    public static void initValues()
    {
        UnityEngine.Debug.Log("initValues()...");

        // 网络中心
        hashTable.Add(361001, Localization.Get("STR_XITONGNEIBUCUOWU7106"));// 系统内部错误
        hashTable.Add(361002, Localization.Get("STR_TUILIUDIZHISHENQING7107"));// 获取推流地址失败
        hashTable.Add(361003, Localization.Get("STR_TUILIUDIZHIXUQI7108"));// 获取推流地址续期失败
        hashTable.Add(361004, Localization.Get("STR_JIEMUKAIBOSHIBAI7109"));// 节目开播失败
        hashTable.Add(361005, Localization.Get("STR_JIEMUJIESHUSHIBAI7110"));// 节目结束失败
        hashTable.Add(361006, Localization.Get("STR_BUHEFA7111"));// 不合法的请求，非法字段格式
        hashTable.Add(361007, Localization.Get("STR_BUHEFA7112"));// 不合法的请求，缺少必要字段
        hashTable.Add(361008, Localization.Get("STR_HUOQUDANGQIANJIEMU7113"));// 获取当前节目管理者失败
        hashTable.Add(361009, Localization.Get("STR_GAIJIEMUBUSHIDAI7114"));// 该节目不是您直播的
        hashTable.Add(361010, Localization.Get("STR_GAIJIEMUBUSHIZHENG7115"));// 该节目不是正在直播的节目
        hashTable.Add(361011, Localization.Get("STR_CHAXUNYONGHUJIAOSE7116"));// 查询用户角色失败
        hashTable.Add(361012, Localization.Get("STR_BUHEFA7117"));// 不合法的请求，非法的房间编号
        hashTable.Add(361013, Localization.Get("STR_PINGTAITONGSHIZAIXIAN7118"));// 平台“同时在线量”超过当前账户“同时在线人数”
        // This entry is keyed by the negative value, so getErroMessage(-361014) finds it while
        // getErroMessage(361014) returns an empty string.
        hashTable.Add(-361014, Localization.Get("STR_QINGQIUCHAOSHI7119"));// 请求超时
        hashTable.Add(361015, Localization.Get("STR_CANSHUWUXIAO7120"));// 参数无效，余额解析失败
        hashTable.Add(361016, Localization.Get("STR_LAQUPEIZHISHIBAI7121"));// 拉取配置失败
        hashTable.Add(361017, Localization.Get("STR_WUXIAODEDENGLUTAI7122"));// 无效的登录态
        hashTable.Add(361018, Localization.Get("STR_YONGHUQUANXIANBUZU7123"));// 用户权限不足
        hashTable.Add(361019, Localization.Get("STR_BUZAIBAIMINGDAN7124"));// 不在白名单内

        // 网络错误到QGameKit.Error定义开始
        hashTable.Add(1101, Localization.Get("STR_WANGLUOZHUANGKUANGBUJIA7125"));// 网络状态不佳
        hashTable.Add(1102, Localization.Get("STR_WANGLUODUANLIANYIQI7126"));
        hashTable.Add(1103, Localization.Get("STR_YINGBIANMAQIDONGSHI7127"));

        // 直播错误只针对腾讯SDK部分
        hashTable.Add(3001, Localization.Get("STR_JIEXISHIBAIHUICHU7128"));
        hashTable.Add(3002, Localization.Get("STR_FUWUQILIANJIESHI7129"));// 服务器连接失败
        hashTable.Add(3003, Localization.Get("STR_FUWUQIWOSHOUSHI7130"));// 服务器握手失败
        // Entries -1301 to -1307 are keyed by negative values, so a caller must pass the signed
        // code; passing 1301 returns an empty string.
        hashTable.Add(-1301, Localization.Get("STR_DAKAISHEXIANGTOUSHI7131"));// 打开摄像头失败
        hashTable.Add(-1302, Localization.Get("STR_DAKAIMAIKEFENGSHI7132"));// 打开麦克风失败
        hashTable.Add(-1303, Localization.Get("STR_SHIPINBIANMASHIBAI7133"));// 视频编码失败
        hashTable.Add(-1304, Localization.Get("STR_YINPINBIANMASHIBAI7134"));// 音频编码失败
        hashTable.Add(-1305, Localization.Get("STR_BUZHICHIDESHIPIN7135"));// 不支持的视频格式
        hashTable.Add(-1306, Localization.Get("STR_BUZHICHIDEYINPIN484"));// 不支持的音频格式
        hashTable.Add(-1307, Localization.Get("STR_WANGLUODUANLIANQIEJING7137"));// 网络断开且经过重连依然不能恢复
        // 网络错误到QGameKit.Error定义结束

        // 登录返回码
        hashTable.Add(1, Localization.Get("STR_MIMACUOWU7138"));// 密码错误，请重新输入。
        hashTable.Add(2, Localization.Get("STR_RoleManager_InputYanZhengMa"));// 输入验证码。
        hashTable.Add(3, Localization.Get("STR_CHANGSHIJIANWEICAOZUO7139"));// 长时间没有操作登录过程超时，请关闭重新登录
        hashTable.Add(4, Localization.Get("STR_QINGSHURUZHENGQUEYAN7140"));
        // Codes 5, 6, 12, 18, 43, 44, 130, 131 and 264 all resolve the same message key, so they
        // return identical text.
        hashTable.Add(5, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add(6, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add(7, Localization.Get("STR_ZHANGHAOYICHANGQINGDENG7142"));// 账号异常，请稍等。

        hashTable.Add(8, Localization.Get("STR_WUFASHIBIEDEDI7143"));// 无法识别的地理位置信息。
        hashTable.Add(9, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add(10, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add(11, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add(12, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));

        // Codes in this block are not contiguous: 13 and 17 have no entry, so getErroMessage(13)
        // returns an empty string even though 12 and 14 are mapped.
        hashTable.Add(14, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add(15, Localization.Get("STR_MIMAYIGUOQIQING7145"));// 密码已过期，请重新输入密码。

        hashTable.Add(16, Localization.Get("STR_CHANGSHIJIANWEICAOZUO7139"));// 长时间没有操作登录过程超时，请关闭重新登录

        // The (int) casts do not change the key; (int)18 boxes to the same Int32 value as an
        // uncast literal, so these entries match plain int lookups.
        hashTable.Add((int)18, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)32, Localization.Get("STR_NINDEZHANGHAOCHANGQI485"));// 您的账号长期不使用，为了确保账号安全，需要在安全中心重新绑定安全手机。请登录安全中心完成绑定。 
        hashTable.Add((int)33, Localization.Get("STR_NINDEZHANGHAOYOUYU486"));// 您的账号存在安全问题，为了您的帐号安全，保护您的财产安全，请您登录手机安全中心进一步确认帐号信息。 
        hashTable.Add((int)40, Localization.Get("STR_NINDEZHANGHAOZANBEI487"));// 您的账号暂被冻结。
        hashTable.Add((int)41, Localization.Get("STR_NINDEHAOMAFUWU7149"));// 您的号码服务未开通，请运营商短信提示开通 
        hashTable.Add((int)42, Localization.Get("STR_NINDEZHANGHAOYISUO488"));// 您的账号已被锁
        hashTable.Add((int)43, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)44, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)48, Localization.Get("STR_ZHANGHAOYICHANGQINGDENG7142"));// 账号异常，请稍等。
        hashTable.Add((int)113, Localization.Get("STR_ZHANGHAOYICHANGQINGDENG7142"));// 账号异常，请稍等。
        hashTable.Add((int)128, Localization.Get("STR_ZHANGHAOYICHANGQINGDENG7142"));// 账号异常，请稍等。
        hashTable.Add((int)129, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)154, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。

        hashTable.Add((int)130, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)131, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)132, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)133, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)134, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。

        hashTable.Add((int)160, Localization.Get("STR_QINGSHURUDUANXINYAN7151"));// 请输入短信验证码。
        hashTable.Add((int)161, Localization.Get("STR_QINGSHURUDUANXINYAN7151"));// 请输入短信验证码。
        hashTable.Add((int)162, Localization.Get("STR_QINGSHURUDUANXINYAN7151"));// 请输入短信验证码。
        hashTable.Add((int)163, Localization.Get("STR_QINGSHURUDUANXINYAN7151"));// 请输入短信验证码。

        // This value is a fixed English string, not a Localization.Get result, so it does not
        // follow the active language.
        hashTable.Add(901, "Quick verification mode does not support the operation");

        hashTable.Add((int)256, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。

        hashTable.Add((int)263, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)264, Localization.Get("STR_QINGSHURUZHENGQUEYONG7141"));
        hashTable.Add((int)272, Localization.Get("STR_MIMAPIAOJUDIUSHI7152"));

        hashTable.Add((int)513, Localization.Get("STR_DANGQIANWANGLUOBUKE7153"));// 当前网络不可用
        hashTable.Add((int)514, Localization.Get("STR_WANGLUOCHAOSHIQINGSHAO7154"));// 网络超时请稍等
        hashTable.Add((int)515, Localization.Get("STR_WANGLUOCHAOSHIQINGSHAO7154"));// 网络超时请稍等
        hashTable.Add((int)516, Localization.Get("STR_DANGQIANWANGLUOBUKE7153"));// 当前网络不可用
        hashTable.Add((int)517, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)518, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)519, Localization.Get("STR_DANGQIANWANGLUOBUKE7153"));// 当前网络不可用

        hashTable.Add((int)521, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)522, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。

        hashTable.Add((int)526, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。
        hashTable.Add((int)527, Localization.Get("STR_WANGLUOFANMANGQINGSHAO7144"));// 网络繁忙，请稍等。

        hashTable.Add((int)528, Localization.Get("STR_CAOZUOCHAOSHIQINGSHAO7155"));// 操作超时请稍等
        hashTable.Add((int)532, Localization.Get("STR_WANGLUOLIANJIEBUKE7156"));// 网络连接不可用
        hashTable.Add((int)1907, Localization.Get("STR_MIMAYIXIUGAIQING7157"));// 密码已修改，请重新登录


        hashTable.Add((int)4001, Localization.Get("STR_GAIHAOMAYICHANGCUN7158"));
        hashTable.Add((int)4011, Localization.Get("STR_GAIWANGLUOYICHANGQING7159"));// 该网络异常，请稍后
        hashTable.Add((int)4021, Localization.Get("STR_GAIBANBENYICHANGQING7160"));// 该版本异常，请稍后
        hashTable.Add((int)4031, Localization.Get("STR_GAICAOZUOYIGUOQI7161"));// 该操作已过期，请重试

        // Code 583 maps to an empty string, so getErroMessage returns the same value for it as for
        // a code that is not in the table.
        hashTable.Add((int)583, string.Empty);
        hashTable.Add((int)585, Localization.Get("STR_DENGLUTAIYICHANGQING7162"));// 登录态异常
        hashTable.Add((int)601, Localization.Get("STR_JIEBAOSHIBAI7163"));// 接包失败
    }

    /// <summary>
    /// Fills the table lazily on the first call, then returns the stored text for errorCode and
    /// logs it to the Unity console on each hit; unknown codes return string.Empty without logging.
    /// Example: getErroMessage(9) and getErroMessage(10) both return the text stored from
    /// STR_WANGLUOFANMANGQINGSHAO7144, while getErroMessage(13) returns an empty string.
    /// </summary>
    public static string getErroMessage(int errorCode)
    {
        // A key count of 0 marks the table as not yet filled; once any entry exists, initValues is
        // not called again from here.
        if (hashTable.Keys.Count == 0)
        {
            initValues();
        }

        // The int argument is boxed for the lookup, and Hashtable compares boxed Int32 keys by
        // value, so equal codes match. ToString on the stored string returns that same string.
        if (hashTable.ContainsKey(errorCode))
        {
            UnityEngine.Debug.Log(hashTable[errorCode].ToString());
            return hashTable[errorCode].ToString();
        }
        else
        {
            return string.Empty;
        }
    }
}
