///<summary>
///抽取奖励接口
///</summary>
public interface IDrawReward
{
    ///<summary>
    ///开始计时
    ///</summary>
    ///<param name="initSpeed">初始速度</param>
    ///<param name="acc">加/减速度，正加速，负减速</param>
    ///<param name="accTime">加/减速时间</param>
    ///<param name="decTime">减速时间</param>
    ///<param name="startIdx">起始目标</param>
    ///<param name="endIdx">结束目标</param>
    ///<param name="displayTime">持续时间</param>
    void Draw(float initSpeed, float acc, float accTime, float decTime, int startIdx, int endIdx, float displayTime);
    ///<summary>
    ///开始
    ///</summary>
    void Start();
    ///<summary>
    ///触发更新
    ///</summary>
    ///<param name="deltaTime">每帧间隔时间</param>
    void Update(float deltaTime);
    ///<summary>
    ///重置
    ///</summary>
    void Reset();
}
