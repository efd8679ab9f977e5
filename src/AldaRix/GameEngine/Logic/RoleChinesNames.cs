/*
 * Holds two arrays of localized display strings. Each array is built once, by calling
 * Localization.Get for every key, when the class's static fields are first initialized, and
 * ChineseNames is built before ChineseDunPaiNames.
 */
namespace AldaRix.GameEngine.Logic
{
	public class RoleChinesNames
	{
		/// <summary>
		/// Thirty-one entries whose text is fixed at initialization, so a later language change
		/// does not alter them. Each entry's position is its index, so inserting or reordering a
		/// key shifts every later index.
		/// </summary>
		public static readonly string[] ChineseNames = new string[]
		{
			Localization.Get("STR_CHENGJIUDIAN1894"),
			Localization.Get("STR_QIHUNZHI1895"),
			Localization.Get("STR_LIESHAZHI1896"),
			Localization.Get("STR_WUXINGZHI1897"),
			Localization.Get("STR_ZHENQIZHI1898"),
			Localization.Get("STR_MOTIE1899"),
			Localization.Get("STR_TONGTIANLINGZHI1900"),
			Localization.Get("STR_JINGMAIDENGJI1901"),
			Localization.Get("STR_WUXUEDENGJI1902"),
			Localization.Get("STR_ZUANHUANGDENGJI1903"),
			Localization.Get("STR_XITONGJIHUOXIANG70"),
			Localization.Get("STR_JUNGONGZHI1905"),
			Localization.Get("STR_KAIFUZAIXIAN1906"),
			Localization.Get("STR_DADAOJIJIYI1907"),
			Localization.Get("STR_ZHANHUNZHI1908"),
			Localization.Get("STR_RONGYAOZHI1909"),
			Localization.Get("STR_ZHANHUNDENGJI1910"),
			Localization.Get("STR_RONGYAODENGJI1911"),
			Localization.Get("STR_SHENGWANGZHI1912"),
			Localization.Get("STR_JUNXIANDENGJI1913"),
			Localization.Get("STR_WANMOTATONGGUANCENG1914"),
			Localization.Get("STR_BAOSHISUIPIAN1915"),
			Localization.Get("STR_ZUIXINXUNZHANG1916"),
			Localization.Get("STR_YUANSUFENMO1917"),
			Localization.Get("STR_ZHAOHUANJIFEN1918"),
			Localization.Get("STR_LINGJING1919"),
			Localization.Get("STR_SHIZHUANGYUYI1920"),
			Localization.Get("STR_ZAIZAODIANSHU1921"),
			Localization.Get("STR_JUEWEI1922"),
			Localization.Get("STR_RENWUXINGSHU1923"),
            Localization.Get("STR_CHENGHAO1504")
		};

		/// <summary>
		/// Ten localized names, indexed from zero in the listed order; the same one-time lookup
		/// applies.
		/// </summary>
		public static readonly string[] ChineseDunPaiNames = new string[]
		{
			Localization.Get("STR_WUXUNZHANG1924"),
			Localization.Get("STR_HUAIMUXUNZHANG1925"),
			Localization.Get("STR_LIMUXUNZHANG1926"),
			Localization.Get("STR_QINGTONGXUNZHANG1927"),
			Localization.Get("STR_BINTIEXUNZHANG1928"),
			Localization.Get("STR_BAIGANGXUNZHANG1929"),
			Localization.Get("STR_YINJIAOXUNZHANG1930"),
			Localization.Get("STR_HUANGTONGXUNZHANG1931"),
			Localization.Get("STR_HUANGJINXUNZHANG1932"),
			Localization.Get("STR_FEICUIXUNZHANG1933")
		};
	}
}
