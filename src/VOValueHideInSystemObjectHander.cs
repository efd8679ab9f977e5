/// <summary>
/// vo值隐形装换系统功能object
/// </summary>
/// <param name="obj">值</param>
/// <returns>返回隐形转换后的值</returns>
public delegate object VOValueHideInSystemObjectHander(object obj);
