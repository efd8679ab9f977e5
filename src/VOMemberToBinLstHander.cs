/// <summary>
/// vo成员序列化委托
/// </summary>
/// <param name="blst">bytelist</param>
/// <param name="nMemberIndex">成员ID</param>
/// <param name="preValue">旧值</param>
/// <param name="curValue">新值</param>
public delegate void VOMemberToBinLstHander(System.Collections.Generic.List<byte> blst, int nMemberIndex, object preValue, object curValue);
