
/*
 * Checks text against a word filter and reports the outcome to a callback. Outside the "TengXun"
 * platform the check runs locally with Global's replace helpers; on that platform a
 * TengXunWordsFilter request is sent and its reply is forwarded.
 */
namespace AldaRix.GameFramework.Logic
{
	public class WordsFilterMgr
	{
		public static void ExecWordsFilter(string content,CheckWordsResultEventHandler func)
		{
			if(GameEngine.Logic.Context.PingTaiName!="TengXun")
			{
				if(func!=null)
				{
					// is_dirty is 1 only when replaceable words were found, and msg then holds the
					// replaced text. The callback still receives the unaltered content as its
					// first argument.
					int isReplace = GameEngine.Logic.Global.IncludeReplaceFilterFileds(content)?1:0;
					string StrRet = content;
					if(isReplace>0)
					{
						StrRet = GameEngine.Logic.Global.ReplaceFilterFileds(content);
					}

					ExecWordsFilterEventArgs e = new ExecWordsFilterEventArgs()
					{
						ret = 0,
						is_lost = 0,
						is_dirty = isReplace,
						msg = StrRet
					};
					
					func(content, e);
				}
			}
			else
			{
				TengXunWordsFilter filter = new TengXunWordsFilter();
				filter.TengXunReturn = (object s, ExecWordsFilterEventArgs e) => {
					if (func != null)
					{
						func(content, e);
					}
				};
				filter.SendRequest(content, string.Empty, string.Empty);
			}
		}
	}
}
