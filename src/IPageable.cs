/// <summary>
/// 物品翻页管理
/// </summary>
public interface IPageable
{
    /// <summary>
    /// 获取队列中第一个。如果为空，为null
    /// </summary>
    /// <returns></returns>
    object GetFirst();

    /// <summary>
    /// 获取最后一个。没有为null
    /// </summary>
    /// <returns></returns>
    object GetLast();

    /// <summary>
    /// 重置。回到队首
    /// </summary>
    void Reset();

    /// <summary>
    /// 获取当前。没有为null
    /// </summary>
    /// <returns></returns>
    object GetCurrent();

    /// <summary>
    /// 偏移指定量。返回中心点
    /// </summary>
    /// <param name="offset">正回退，负前进</param>
    /// <returns></returns>
    object MoveOffset(int offset);

    /// <summary>
	/// 向前移动，移动指定距离，返回Index。
	/// 超出则循环。
	/// </summary>
    /// <returns>目标</returns>
	object MoveNext();

    /// <summary>
	/// 往后移动指定距离，返回Index。
	/// 超出则循环。
	/// </summary>
    /// <returns>目标</returns>
	object MovePrev();
}

/// <summary>
/// CharLength below 2 marks the code as invalid. Check it before using Parse results. SplitChar
/// separates the fields of an encoded code, for example the ';' in the Encode sample.
/// </summary>
public interface ISymbolParamParser
{
    /// <summary>
    /// 解析
    /// </summary>
    SymbolParam Parse(string str);

    /// <summary>
    /// 表情code的长度
    /// </summary>
    /// <returns>小于2时表示无效</returns>
    int CharLength();

    /// <summary>
    /// 编码
    /// </summary>
    /// <param name="str">Objects.</param>
    /// <returns>For example [UEGBStr;1;15;0]超级无敌男子</returns>
    string Encode(params object[] str);

    char SplitChar();
}
