namespace AldaRix.GameEngine
{
    /// <summary>
    /// Tick receives the frame's deltaTime; Release and the three lifecycle calls take no
    /// arguments.
    /// </summary>
    public interface InterfaceModule
    {
        /// <summary>
        /// 定帧
        /// </summary>
        /// <param name="deltaTime">增量</param>
        void Tick(float deltaTime);

        /// <summary>
        /// 释放
        /// </summary>
        void Release();

		/// <summary>
		/// 生命周期
		/// </summary>
		void OnApplicationPause();
		
		/// <summary>
		/// 生命周期
		/// </summary>
		void OnLevelLoaded();
		
		/// <summary>
		/// 生命周期
		/// </summary>
		void OnApplicationQuit();
    }
}
