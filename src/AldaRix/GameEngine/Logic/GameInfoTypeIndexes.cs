/*
 * Defines three info message categories with a trailing count, plus a separate limit of 100.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum GameInfoTypeIndexes
    {
        Normal = 0,     //正常
        Error,          //错误
        Hot,            //热点
        /// <summary>
        /// Equals the category count, 3, as long as it stays last.
        /// </summary>
        Max,
    }

    public enum GameInfoBoxItemMax
    {
        Max = 100,   //消息盒子
    };
}
